using System;

/// <summary>
/// Standard easing curves. Each gives the value at time t of a move from start to end that takes
/// duration; t runs from 0 to duration.
/// </summary>
public static class SimpleEasing
{
	/// <summary>
	/// Fast at first, slowing to a stop on a quarter circle.
	/// </summary>
	public static float EaseOutCirc(float t, float duration, float start, float end)
	{
		t = t / duration - 1f;
		return (end - start) * (float)Math.Sqrt(1f - t * t) + start;
	}

	/// <summary>
	/// Slow at first, speeding up on a quarter circle.
	/// </summary>
	public static float EaseInCirc(float t, float duration, float start, float end)
	{
		t = t / duration;
		return -(end - start) * ((float)Math.Sqrt(1f - t * t) - 1f) + start;
	}

	/// <summary>
	/// Covers most of the way at once, then creeps toward end, which it reaches exactly at
	/// duration.
	/// </summary>
	public static float EaseOutExpo(float t, float duration, float start, float end)
	{
		if (t == duration)
		{
			return end;
		}
		return (end - start) * (1f - (float)Math.Pow(2, -10f * t / duration)) + start;
	}
}
