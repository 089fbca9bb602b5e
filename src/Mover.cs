/*
 * Drives an enemy through its move sequences. Go starts a sequence by index or directly, stopping
 * whatever ran before and defaulting the target to the player. While moverEnabled is set,
 * FixedUpdate steps the current sequence at the fixed timestep. When the sequence is done, it
 * picks the next one by the sequence's boundary behavior. It then passes the sequence's active
 * weapon to the enemy. Sequences added at runtime are appended after the built-in ones counted in
 * Awake, and ClearMoveSequences removes them again.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mover : MonoBehaviour {
	public bool moverEnabled;
	
	private Enemy enemy;
	
	public MoveSequence curMoveSequence;

	private GameObject targetGameObject;
	
	private bool inhibitTransform = false;
	
	/// <summary>
	/// Set on the first done frame of a Stop sequence. On the next done frame the mover restarts
	/// from sequence 0, so a stopped sequence holds for one extra FixedUpdate first.
	/// </summary>
	private bool resetNextFrame;
	
	private int numBuiltInMoveSequences;
	
	public List<MoveSequence> moveSequences;
	
	private System.Random randomMove;
	
	public void Awake() {
		enemy = GetComponent<Enemy>();
		randomMove = new System.Random();
		
		// The count at Awake marks where runtime-added sequences begin.
		numBuiltInMoveSequences = moveSequences.Count;
	}
	
	/// <summary>
	/// An out-of-range index, such as -1 for an unknown name, stops the current sequence, leaves
	/// curMoveSequence null and returns null.
	/// </summary>
	public MoveSequence Go(int moveSequenceIndex, GameObject target) {
		MoveSequence sequence = null;
		
		if (curMoveSequence != null) {
			curMoveSequence.Stop();
		}
		curMoveSequence = null;
		
		if (moveSequenceIndex >= 0 && moveSequenceIndex < moveSequences.Count) {
			sequence = Go(moveSequences[moveSequenceIndex], target);
		}
		return sequence;
	}
	
	/// <summary>
	/// Lets a caller run a sequence that is not in moveSequences; if that sequence uses Next, the
	/// mover then continues from index 0.
	/// </summary>
	public MoveSequence Go(MoveSequence moveSequence, GameObject target = null) {
		if (target == null) {
			target = PlayerController.instance.gameObject;
		}
		
		targetGameObject = target;
		
		MoveSequence sequence  = null;
		if (curMoveSequence != null) {
			curMoveSequence.Stop();
		}
		curMoveSequence = moveSequence;

    	if (curMoveSequence != null) {
    		curMoveSequence.Go(gameObject, targetGameObject);
    		sequence = curMoveSequence;
			resetNextFrame = false;
		}
		
		return sequence;
	}
	
	public MoveSequence Go(int moveSequenceIndex) {
		return Go(moveSequenceIndex, null);
	}
	
	public void StartOver() {
		// Restarts from the first sequence, keeping the last target.
		Go (0, targetGameObject);
	}
	
	public int GetMoveSequenceIndex(string moveSequenceName) {
		for (int i = 0; i < moveSequences.Count; i++) {
			if (moveSequences[i].name == moveSequenceName) {
				return i;
			}
		}
		return -1;
	}
	
	public string GetCurrentMoveSequenceName() {
		if (curMoveSequence != null) {
			return curMoveSequence.name;
		}
		
		return null;
	}

    /// <summary>
    /// Unknown names are ignored here, whereas Go with index -1 would stop the current sequence.
    /// </summary>
    public void TryToRunSequence(string moveSequenceName)
    {
        int index = GetMoveSequenceIndex(moveSequenceName);
        if (index != -1) {
            Go(moveSequences[index]);
        }
    }

	public void FixedUpdate() {
		if (!moverEnabled) {
			return;
		}
		
		if (curMoveSequence != null) {
			if (!curMoveSequence.IsDone()) {
				curMoveSequence.Step (Time.fixedDeltaTime);
			}
			
			// Checked again after stepping, so a sequence that finishes this tick is replaced in
			// the same tick.
			if (curMoveSequence.IsDone()) {
				int nextMoveSequenceIndex = -1;

				switch (curMoveSequence.boundryBehavior) {
				case BoundryBehavior.Loop:
					// Loop sequences restart inside MoveSequence.Step, so this case is reached
					// only when such a sequence was stopped or has no actions.
					nextMoveSequenceIndex = GetMoveSequenceIndex(curMoveSequence.name);
					break;
				case BoundryBehavior.Stop:
					if (resetNextFrame) {
						nextMoveSequenceIndex = 0;
					}
					resetNextFrame = true;
					break;
				case BoundryBehavior.NextRandom:
					string curBaseName = curMoveSequence.name;
					// For "attack2" the base becomes "attack". The candidates are other sequences
					// whose names start with the base, such as "attack1", and also "attackBig". A
					// name made only of digits leaves an empty base, which every name starts with.
					while (curBaseName.Length > 0) { // Strip off digits at the end of the name
						if (curBaseName[curBaseName.Length - 1] >= '0' && curBaseName[curBaseName.Length - 1] <= '9') {
							curBaseName = curBaseName.Remove(curBaseName.Length - 1);
						} else {
							break;
						}
					}
					List<string> randomSequences = new List<string>();
					foreach (MoveSequence seq in moveSequences) {
						if (seq.name != curMoveSequence.name && seq.name.IndexOf(curBaseName) == 0) {
							randomSequences.Add(seq.name);
						}
					}
					// If no other sequence shares the prefix, the list is empty and the current
					// sequence runs again.
					if (randomSequences.Count == 0) {
						nextMoveSequenceIndex = GetMoveSequenceIndex(curMoveSequence.name);
					} else {
						// Picks a random candidate name, then maps it back to its index in
						// moveSequences.
						nextMoveSequenceIndex = randomMove.Next(0, randomSequences.Count);
						nextMoveSequenceIndex = GetMoveSequenceIndex(randomSequences[nextMoveSequenceIndex]);
					}
					break;
				case BoundryBehavior.Reset:
					nextMoveSequenceIndex = 0;
					break;
				case BoundryBehavior.Next:
					// Advances to the sequence after the current one by name and wraps past the
					// end; for example, with 3 sequences, index 2 goes to 0.
					nextMoveSequenceIndex = GetMoveSequenceIndex(curMoveSequence.name);
					// nextMoveSequenceIndex is -1 when moving to this behavior from another move sequence
					if (nextMoveSequenceIndex == -1) {
						nextMoveSequenceIndex = 0;
					} else {
						nextMoveSequenceIndex ++;
						if (nextMoveSequenceIndex >= moveSequences.Count) {
							nextMoveSequenceIndex = 0;
						}
					}
					break;
				}
				
				if (nextMoveSequenceIndex >= 0) {
					// Logs only on an actual name change, so a sequence that repeats itself is not
					// logged.
					if (curMoveSequence.name != moveSequences[nextMoveSequenceIndex].name) {
						enemy.LogBehavior("'" + curMoveSequence.name + "' --> '" + moveSequences[nextMoveSequenceIndex].name + "' (Mover)");
					}
					Go (nextMoveSequenceIndex);
				}
			}

			// enemy is used here without a check, so Mover expects an Enemy component on the same
			// object.
			enemy.SetActiveWeapon (curMoveSequence.ActiveWeapon ());
		}
	}
	
	public bool IsDone() {
		if (curMoveSequence != null) {
			return curMoveSequence.IsDone();
		}
		
		// With no current sequence, the mover counts as done.
		return true;
	}
	
	public bool IsMovementUnbounded() {
		if (curMoveSequence != null) {
			return curMoveSequence.IsMovementUnbounded();
		}
		
		return false;
	}
	
	public void SetNavigationInfo(int navigationInfo, float groundDistance) {
		if (curMoveSequence != null) {
			curMoveSequence.SetNavigationInfo(navigationInfo, groundDistance);
		}
	}
	
	public void SetInhibitTransform(bool value) {
		inhibitTransform = value;
	}
	
	public bool InhibitTransform() {
		return inhibitTransform;
	}
	
	public void AddMovementSequence(MoveSequence moveSequence) {
		// Names stay unique: a sequence whose name already exists is not added, so the earlier one
		// keeps its place.
		if (GetMoveSequenceIndex(moveSequence.name) == -1) {
			moveSequences.Add(moveSequence);
		}
	}

	public bool CanMoveLaterally(WeaponChoice weaponChoice) {
		// Lateral movement is allowed when the enemy is not firing, or when the chosen weapon
		// permits firing while moving.
		return (!enemy.IsFiring() || enemy.CanFireWhileMoving(weaponChoice));
	}

	public void RotateTowards(float angle) {
		// If we have an active move sequence, rotate to specified angle
		if (curMoveSequence != null) {
			curMoveSequence.RotateTowards(angle);
		}
	}

	public void ClearMoveSequences() {
		// Only runtime-added sequences past the built-in count are removed.
		if (moveSequences.Count > numBuiltInMoveSequences) {
			moveSequences.RemoveRange(numBuiltInMoveSequences, moveSequences.Count - numBuiltInMoveSequences);
		}
	}

	public bool IsTouchingLayer(int layer) {
		return (enemy.NumCollisionsWithLayer(layer) > 0);
	}
}
