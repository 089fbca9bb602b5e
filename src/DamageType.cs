/*
 * Enumerates damage event kinds, from collisions to death and per-attack damage.
 */
using UnityEngine;

public enum DamageType {
	ObjectCollision,
	Damage,
	Died,
	DamageMelee,
	DamageRanged,
	DamageDino
}
