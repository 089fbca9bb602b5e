/*
 * Fires when the enemy, once seen firing during a source sequence, stops firing. attackStarted
 * latches the first time firing is observed, either at Start or in any later check.
 */
using UnityEngine;

public class MoveEventDoneAttack : MoveEvent {
	bool attackStarted;
	
	public void Start() {
		base.Start();
		attackStarted = enemy.IsFiring();
	}
	
	public override bool Triggered() {
		bool done = false;
		
		if (!base.Triggered()) {
			// Check if previous structure is triggered
			return false;
		}
		
		if (attackStarted) {
			if (!enemy.IsFiring()) {
				done = true;
			}
		}
		else {
			attackStarted = enemy.IsFiring();
		}
		
		return done;
	}
}
