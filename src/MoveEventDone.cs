using UnityEngine;

public class MoveEventDone : MoveEvent {
	
	public override bool Triggered () {
		bool triggered = false;
		if (!base.Triggered()) {
			// Check if previous structure is triggered
			return false;
		}
		
		// Fires once the Mover's current sequence has finished.
		if (mover.IsDone()) {
			triggered = true;
		}
		
		return triggered;
	}
}
