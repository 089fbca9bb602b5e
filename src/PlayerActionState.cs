/*
 * Player state as bit flags, one bit per state from 1 << 0 to 1 << 21, so states combine and are
 * tested with masks.
 */
using UnityEngine;

public enum PlayerActionState {
	None		= 0,
	SlideLeft	= 1 << 0,
	SlideRight	= 1 << 1,
	Jump		= 1 << 2,  
	Dead		= 1 << 3,
	AttackRam	= 1 << 4,
	CarForm		= 1 << 5,
	RobotForm	= 1 << 6,
	CrashThru	= 1 << 7,
	Dash		= 1 << 8,
	AttackDash	= 1 << 9,
	GotHit		= 1 << 10,
	RoadRage	= 1 << 11,
	AltToMelee	= 1 << 12,
	Transforming	= 1 << 13,
	DashDelay	= 1 << 14,
	MissionEnd = 1 << 15,
	DashAtkShootDelay = 1 << 16,
	DashShootDelay = 1 << 17,
	Shooting = 1 << 18,
	AltMelee = 1 << 19,
	AltShooting= 1 << 20,
	// Second names that the state table and some callers use for the same states.
	Alive		= SlideLeft,
	Grounded	= SlideRight,
	Jumping		= Jump,
	Dying		= Dead,
	MeleeAttack	= AttackRam,
	DamageLocked	= CrashThru,
	DashAttack	= AttackDash,
	/// <summary>
	/// DashAttack and Dashing both equal AttackDash, 1 &lt;&lt; 9 or 512.
	/// </summary>
	Dashing		= AttackDash,
	RapidShooting	= GotHit,
	XFormingTo	= Transforming,
	XFormingToCar	= DashDelay,
	Firing		= MissionEnd,
	DashAttackShootDelay = DashAtkShootDelay,
	/// <summary>
	/// NightmareState takes its own new bit, 1 &lt;&lt; 21.
	/// </summary>
	NightmareState = 1 << 21,
	
	/// <summary>
	/// 0x7fffffff sets bits 0 to 30, covering every flag.
	/// </summary>
	All			= 0x7fffffff,
}
