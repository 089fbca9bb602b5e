/*
 * Enemy weapon slot choice and a serializable list of enemy weapon types.
 */
using System;

public enum EnemyWeaponSlot{
	Primary,
	Secondary,	
} 

[Serializable]
public enum EnemyWeaponType {
	Plasma,
	Beam,
	Shotgun,
	Machine,
	SmallMine,
	LargeMine,
	TripMine,
	Fist,
	None,
	Lockdown,
}
