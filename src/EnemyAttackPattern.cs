/*
 * Serializable enumeration of twelve enemy attack movement patterns.
 */
using System;

[Serializable]
public enum EnemyAttackPattern
{
	Moving,
	Lane,
	Tracking,
	Custom,
	Stationary,
	Charge,
	ChargeFire,
	MovingLR,
	MovingRL,
	Random,
	LinearZ,
	Circular,
}
