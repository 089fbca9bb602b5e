/// <summary>
/// Player animation ids; None is -1, so Idle starts at 0.
/// </summary>
public enum PlayerAnims{
	None = -1,
	Idle,
	Run,
	Jump,
	Death,
	Attack1,
	Attack2,
	CarForm,
}
