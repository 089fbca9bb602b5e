using UnityEngine;

/// <summary>
/// An effect on part of a scene root, driven by the root's SceneControllerBase: prepared and begun
/// with the root's transition, pumped once a frame, finished after delay + duration seconds.
/// UpdateTransition gets t from 0 to 1, or from 1 to 0 when a reversible transition plays for the
/// opposite move (a slide-out on being pushed from slides back in on being popped to).
/// </summary>
public abstract class SceneTransition : MonoBehaviour
{
	public enum PlaysWhen
	{
		WhenBeingPushedTo,
		WhenBeingPushedFrom,
		WhenBeingPoppedTo,
		WhenBeingPoppedFrom,
	}

	public float duration = 0.5f;
	public PlaysWhen playsWhen = PlaysWhen.WhenBeingPushedTo;
	public bool reversible = true;
	public float delayIn = 0;
	public float delayOut = 0;

	// Set by the scene root before PrepareTransition.
	internal bool transitionIn;
	internal bool reverse;

	float elapsed;
	bool finished;

	public bool IsDone { get { return finished; } }

	/// <summary>
	/// Whether this transition plays when its root moves in (or out) with the given type, and if so
	/// whether it plays reversed.
	/// </summary>
	internal bool Plays(bool moveIn, SceneTransitionManager.Type type, out bool reversed)
	{
		PlaysWhen forward, backward;
		if (type == SceneTransitionManager.Type.Pop)
		{
			forward = moveIn ? PlaysWhen.WhenBeingPoppedTo : PlaysWhen.WhenBeingPoppedFrom;
			backward = moveIn ? PlaysWhen.WhenBeingPushedFrom : PlaysWhen.WhenBeingPushedTo;
		}
		else if (type == SceneTransitionManager.Type.Push || (moveIn && type == SceneTransitionManager.Type.Overlay))
		{
			forward = moveIn ? PlaysWhen.WhenBeingPushedTo : PlaysWhen.WhenBeingPushedFrom;
			backward = moveIn ? PlaysWhen.WhenBeingPoppedFrom : PlaysWhen.WhenBeingPoppedTo;
		}
		else
		{
			reversed = false;
			return false;
		}
		reversed = playsWhen != forward;
		return playsWhen == forward || (reversible && playsWhen == backward);
	}

	public virtual void PrepareTransition()
	{
		elapsed = 0;
		finished = false;
	}

	public virtual void BeginTransition()
	{
		elapsed = 0;
		finished = false;
	}

	public abstract void UpdateTransition(float t);

	/// <summary>
	/// Advances the clock by one frame.
	/// </summary>
	public virtual void Pump()
	{
		if (finished)
		{
			return;
		}

		elapsed += Time.deltaTime;
		float delay = transitionIn ? delayIn : delayOut;
		if (elapsed < delay)
		{
			return;
		}

		float t = (duration > 0) ? Mathf.Clamp01((elapsed - delay) / duration) : 1.0f;
		UpdateTransition(reverse ? 1.0f - t : t);
		finished = (t >= 1.0f);
	}

	public virtual void EndTransition()
	{
		finished = true;
	}

	/// <summary>
	/// Moves the clock on by x times the whole length (delay and duration), so the next Pump ends it.
	/// </summary>
	protected void FastForwardToEnd(float x)
	{
		elapsed += x * ((transitionIn ? delayIn : delayOut) + duration);
	}
}
