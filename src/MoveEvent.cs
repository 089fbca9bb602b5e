/*
 * Switches its parent Mover to another move sequence when a condition holds. On Start it finds the
 * nearest Mover and Enemy up the hierarchy. Every FixedUpdate it asks Triggered and, if that is
 * true, jumps to nextMoveSequence by name. The base condition is only that the mover's current
 * sequence is one of sourceMoveSequences. Subclasses add conditions on top by calling
 * base.Triggered first.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoveEvent : MonoBehaviour {
	public string eventName;
	public List<string> sourceMoveSequences;
	public string nextMoveSequence;
	
	protected Mover mover;
	protected Enemy enemy;
	
	public virtual void CopyFrom(MoveEvent src) {
		name = src.name;
		sourceMoveSequences.Clear();
		foreach (string sequenceName in src.sourceMoveSequences) {
			sourceMoveSequences.Add(sequenceName);
		}
		nextMoveSequence = src.nextMoveSequence;
	}
	
	public void Start() {
		mover = Utilities.GetComponentInParents<Mover>(transform);
		enemy = Utilities.GetComponentInParents<Enemy>(transform);
	}
	
	public void FixedUpdate () {
		if (Triggered() && mover) {
			if (enemy) {
				enemy.LogBehavior("(MoveEvent '" + eventName + "'): '" + TriggerSource() + "' --> '" + nextMoveSequence + "'");
			}
			// If nextMoveSequence matches no sequence, the index is -1 and Mover.Go stops the
			// current sequence and leaves none running.
			mover.Go(mover.GetMoveSequenceIndex(nextMoveSequence));
		}
	}

	public virtual bool Triggered() {
		string source = TriggerSource();
		return (source != null);
	}
	
	// Find out which event triggered this event, returns a string, which is null if un-triggered
	// Useful for checking in Triggered()
	public string TriggerSource() {
		if (mover != null) {
			foreach (string sequenceName in sourceMoveSequences) {
				if (mover.GetCurrentMoveSequenceName() == sequenceName) {
					return sequenceName;
				}
			}
		}
		return null;
	}
}
