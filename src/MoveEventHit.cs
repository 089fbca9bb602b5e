/*
 * Fires once for each new attack on the enemy whose damage type matches. Attacks are told apart by
 * reference, and the attack already present at Start is not counted.
 */
using UnityEngine;

public class MoveEventHit : MoveEvent {
	
	AttackInfo lastAttack;
	public DamageSourceType damageType;
	
	public void Start() {
		base.Start();
		lastAttack = enemy.GetLastAttack();
	}
	
	public override bool Triggered () {
		bool triggered = false;
		if (!base.Triggered()) {
			// Check if previous structure is triggered
			return false;
		}
		
		AttackInfo attack = enemy.GetLastAttack();
		
		if ((object)attack != (object)lastAttack) {
			if (attack.damageType == damageType) {
				triggered = true;
			}
			// Updated even when the type does not match, so each attack is judged only once.
			lastAttack = attack;
		}
		
		return triggered;
	}
}
