/// <summary>
/// Interpolation style for tweens; Immediate and Impulse differ from a timed blend.
/// </summary>
public enum TweenMethod
{
	Linear,
	Immediate,
	Impulse,
	EaseInOut,
}
