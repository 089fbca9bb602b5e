using UnityEngine;

/// <summary>
/// Bit flags so several states can be set at once; All sets the low 16 bits and covers every flag.
/// </summary>
public enum EnemyActionState
{
	None = 0,
	SlideLeft = 1 << 0,
	SlideRight = 1 << 1,
	Jump = 1 << 2,
	Dead = 1 << 3,
	AltForm = 1 << 4,
	RobotForm = 1 << 5,
	GotHit = 1 << 6,
	Transforming = 1 << 7,
	AttackShoot = 1 << 8,
	AttackSwipe = 1 << 9,
	// Second names that the state table and some callers use for the same states.
	Alive = SlideLeft,
	Grounded = SlideRight,
	Jumping = Jump,
	Dying = Dead,
	Waiting = Transforming,
	RapidFireAttack = AttackShoot,
	ChargeAttack = AttackSwipe,
	TransformingToRobot = RobotForm,
	TransformingToAlt = AltForm,
	All = 0xffff,
}
