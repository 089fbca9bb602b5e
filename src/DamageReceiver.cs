/*
 * Interface taking damage from a full attack or a bare amount.
 */
using UnityEngine;

public interface DamageReceiver {
	void TakeDamage(AttackInfo damage, GameObject sourceObject, Collision collision);
	void TakeDamage(float amount);
}
