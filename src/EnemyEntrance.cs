/*
 * Serializable enumeration of ten ways an enemy can enter.
 */
using System;

[Serializable]
public enum EnemyEntrance{
	Front,
	Behind,
	Side,
	Parked,
	Drop,
	OverpassStay,
	OverpassJump,
	Stationary,
	Left,
	Right,
}
