/*
 * Two-value enumeration separating melee attacks from ranged attacks.
 */
using UnityEngine;

public enum AttackType
{
	Melee,
	Ranged
}
