/*
 * Fires when the source-sequence check and the inherited transform-property comparison pass and
 * the owning enemy is touching anything on the named layer, optionally only while it is in a given
 * form.
 */
using UnityEngine;

public class MoveEventCollision : MoveEventTransform {
	
	public CharacterForm triggerForm;
	public string layerName;
	
	public void Awake() {
	}
	
	public virtual void CopyFrom(MoveEventCollision src) {
		base.CopyFrom(src);
		triggerForm = src.triggerForm;
		layerName = src.layerName;
	}
	
	public override bool Triggered() {
		bool triggered = false;
		
		if (!base.Triggered()) {
			return false;
		}
		
		if (enemy == null) {
			Debug.LogError("MoveEventCollision only works on enemies!");
			return false;
		}
		
		// NoChange disables the form filter; any other value requires the enemy's current form to
		// match.
		if (triggerForm != CharacterForm.NoChange && enemy.CurrentForm() != triggerForm) {
			return false;
		}
		
		int layer = LayerMask.NameToLayer(layerName);
		
		if (enemy.NumCollisionsWithLayer(layer) > 0) {
			return true;
		}
		
		return false;
	}
}
