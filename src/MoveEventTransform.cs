/*
 * Uses this object's Transform as the source and the player's Transform as the target.
 */
using UnityEngine;

public class MoveEventTransform : MoveEventFloat<Transform> {
	
	public void Start() {
		base.Start();
		source = gameObject.transform;
		target = targetGameObject.transform;
	}
}
