/*
 * Tests where the player stands relative to this object. In Enter mode the result is true only
 * when every enabled limit holds. In the other mode it is true when any enabled limit is exceeded.
 * A limit of zero or less is disabled.
 */
using UnityEngine;

public class MoveEventProximity : MoveEvent {
	public PlayerProximity proximitySense;
	public float side;
	public float front;
	public float behind;
	
	protected GameObject player;
	
	public virtual void CopyFrom(MoveEventProximity src) {
		base.CopyFrom(src);
		proximitySense = src.proximitySense;
		side = src.side;
		front = src.front;
		behind = src.behind;
	}
	
	public void Start() {
		base.Start();
		player = PlayerController.instance.gameObject;
	}
	
	public override bool Triggered () {
		if (!base.Triggered()) {
			// Check if previous structure is triggered
			return false;
		}
		
		Vector3 p = player.transform.position;
		Vector3 s = transform.position;
		
		bool inProximity = false;
		
		if (proximitySense == PlayerProximity.Enter) {
			inProximity = true;
			// Side is measured on x and scaled by 10, so side 2 allows 20 units either way. Front
			// limits how far the player's z may fall below this object's z. Behind limits how far
			// it may rise above.
			if (side > 0 && Mathf.Abs(p.x - s.x) > side * 10f) {
				inProximity = false;
			}
			if (front > 0 && s.z - p.z > front) {
				inProximity = false;
			}
			if (behind > 0 && p.z - s.z > behind) {
				inProximity = false;
			}
		}
		else {
			inProximity = false;
			if (side > 0 && Mathf.Abs(p.x - s.x) > side * 10f) {
				inProximity = true;
			}
			if (front > 0 && s.z - p.z > front) {
				inProximity = true;
			}
			if (behind > 0 && p.z - s.z > behind) {
				inProximity = true;
			}
		}
		
		return inProximity;
	}
}
