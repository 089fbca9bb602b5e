using UnityEngine;

public class MoveEventDefeat : MoveEvent {
	
	public override bool Triggered() {
		if (!base.Triggered()) {
			// Check if prereq structure is triggered
			return false;
		}
		
		// Zero or negative HP counts as defeated.
		if (enemy.GetCurrentHP() <= 0) {
			return true;
		}
		
		return false;
	}
}
