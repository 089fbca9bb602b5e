/*
 * Weapon choices; None is another name for NoFire.
 */
using System;

[Serializable]
public enum WeaponChoice
{
	NoFire,
	Melee,
	RangedCMS,
	RangedOther,
	None = NoFire,
}
