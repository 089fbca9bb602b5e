/*
 * A timer that accumulates only while the player is in the trigger form; any frame in the other
 * form zeroes it.
 */
using UnityEngine;

public class MoveEventPlayerForm : MoveEventTimer {
	
	PlayerStateMachine stateMachine;
	public CharacterForm triggerForm;
	
	public void Awake() {
		stateMachine = PlayerController.instance.GetComponent<PlayerStateMachine>();
	}
	
	public virtual void CopyFrom(MoveEventPlayerForm src) {
		base.CopyFrom(src);
		triggerForm = src.triggerForm;
	}
	
	public void FixedUpdate() {
		base.FixedUpdate();
		
		// The form is 1 in CarForm and 0 otherwise, so only the CharacterForm values cast from 0
		// and 1 can match triggerForm.
		CharacterForm curForm = (CharacterForm)(stateMachine.InState(PlayerActionState.CarForm) ? 1 : 0);
		if (curForm != triggerForm) {
			curTime = 0;
		}
	}
}
