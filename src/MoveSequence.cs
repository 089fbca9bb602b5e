/*
 * A named, serializable list of move actions run one after another on a game object toward a
 * target. Go resets to the first action and starts it. Step advances the current action each tick
 * and starts the next one when it reports finished. After the last action, Loop restarts from the
 * first, while any other behavior marks the sequence done. Stop halts the current action and parks
 * the index at -1. That makes the query methods return defaults and makes the next Step mark the
 * sequence done.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MoveSequence {
	public string name;
	public List<MoveAction> moveActions;
	
	private GameObject gameObject, targetObject;
	public BoundryBehavior boundryBehavior;
	
	private int curMoveActionIndex_;
	private int curMoveActionIndex {
		get {
			return curMoveActionIndex_;
		}
		set {
			curMoveActionIndex_ = value;
		}
	}
	
	private bool isDone;
	
	/// <summary>
	/// Actions are copied through MoveAction.DeepCopy; the game object, target and progress fields
	/// stay at their defaults.
	/// </summary>
	public static MoveSequence DeepCopy(MoveSequence sequence) {
		MoveSequence copy = new MoveSequence();
		
		copy.name = sequence.name;
		copy.boundryBehavior = sequence.boundryBehavior;
		copy.moveActions = new List<MoveAction>();
		
		foreach (MoveAction curAction in sequence.moveActions) {
			copy.moveActions.Add(MoveAction.DeepCopy(curAction));
		}
		
		return copy;
	}
	
	public void Go(GameObject gameObjectIn = null, GameObject targetObjectIn = null){
		// A call with no game object keeps the earlier pair, which lets the Loop restart in Step
		// reuse them.
		if (gameObjectIn != null) {
			gameObject = gameObjectIn;
			targetObject = targetObjectIn;
		}
		
		isDone = false;
		curMoveActionIndex = 0;
		
		// With an empty action list nothing starts, and the first Step marks the sequence done.
		if (curMoveActionIndex < moveActions.Count) {
			moveActions[curMoveActionIndex].Go(gameObject, targetObject);
		}
	}
	
	public void Step(float dt) {
		if (curMoveActionIndex >= 0 && curMoveActionIndex < moveActions.Count) {
			if (moveActions[curMoveActionIndex].Step(dt)) {
				curMoveActionIndex ++;
				if (curMoveActionIndex >= moveActions.Count) {
					// Go() restarts at action 0 without setting isDone, so a looping sequence
					// reports done only when it has been stopped or is empty.
					if (boundryBehavior == BoundryBehavior.Loop) {
						Go();
					} else {
						isDone = true;
					}
				} else {
					moveActions[curMoveActionIndex].Go(gameObject, targetObject);
				}
			}
		} else {
			isDone = true;
		}
	}
	
	public void Stop() {
		if (curMoveActionIndex >= 0 && curMoveActionIndex < moveActions.Count) {
			moveActions[curMoveActionIndex].Stop();
		}
		curMoveActionIndex = -1;
	}

	public WeaponChoice ActiveWeapon() {
		if (curMoveActionIndex >= 0 && curMoveActionIndex < moveActions.Count) {
			return moveActions[curMoveActionIndex].ActiveWeapon();
		}
		return WeaponChoice.NoFire;
	}
	
	public bool IsDone() {
		return isDone;
	}
	
	public bool IsMovementUnbounded() {
		if (curMoveActionIndex >= 0 && curMoveActionIndex < moveActions.Count) {
			return moveActions[curMoveActionIndex].unbounded;
		}
		return false;
	}
	
	public void SetNavigationInfo(int navigationInfo, float groundDistance) {
		if (curMoveActionIndex >= 0 && curMoveActionIndex < moveActions.Count) {
			moveActions[curMoveActionIndex].SetNavigationInfo(navigationInfo, groundDistance);
		}
	}

	public void RotateTowards(float angle) {
		if (curMoveActionIndex >= 0 && curMoveActionIndex < moveActions.Count) {
			moveActions[curMoveActionIndex].RotateTowards(angle);
		}		
	}
}
