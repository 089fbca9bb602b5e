/*
 * Fires once the source-sequence condition has held for at least time seconds, counted in
 * FixedUpdate.
 */
using UnityEngine;

public class MoveEventTimer : MoveEvent {
	public float time;
	
	protected float curTime;
	public bool persistTimer;
	
	public virtual void CopyFrom(MoveEventTimer src) {
		base.CopyFrom(src);
		time = src.time;
	}
	
	public void FixedUpdate() {
		base.FixedUpdate();
		
		if (base.Triggered()) {
			curTime += Time.deltaTime;
		} else if (!persistTimer) {
			curTime = 0;
		}
	}
	
	public override bool Triggered () {
		bool triggered = false;
		if (!base.Triggered()) {
			// Check if previous structure is triggered
			return false;
		}
		
		if (curTime >= time) {
			triggered = true;
		}
		
		return triggered;
	}
}
