using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The root of a loaded scene. Awake registers it with SceneTransitionManager, which then broadcasts
/// the transition hooks below; they drive the SceneTransition components under the root and report
/// FinishedTransitionOut or FinishedTransitionIn once. An old root destroys itself after
/// OnEndTransitionOut (old scenes are loaded additively and nothing else removes them).
/// Subclasses declare their own Start/Update/OnDestroy, so this class declares none of them.
/// </summary>
public class SceneControllerBase : MonoBehaviour
{
	private static List<SceneControllerBase> roots = new List<SceneControllerBase>();

	private List<SceneTransition> transitions = new List<SceneTransition>();
	private bool transitioningIn;
	private bool transitioningOut;
	private bool reported = true;

	public virtual void Awake()
	{
		roots.Add(this);
		SceneModel sceneModel = SceneTransitionManager.RegisterSceneRoot(this);
		SetOriginalModel(sceneModel);
	}

	protected virtual void SetOriginalModel(SceneModel sceneModel)
	{
		SetModel(sceneModel);
	}

	protected virtual void SetModel(SceneModel sceneModel)
	{
	}

	/// <summary>
	/// Puts the model in the current history entry, keeping its scene and link.
	/// </summary>
	protected void ReplaceModel(SceneModel sceneModel)
	{
		SceneTransitionManager.ReplaceCurrentSceneModel(sceneModel);
	}

	/// <summary>
	/// Sends the message to every scene root that is still alive.
	/// </summary>
	public static void Broadcast(string message, object arg)
	{
		roots.RemoveAll(r => r == null);
		foreach (SceneControllerBase root in roots.ToArray())
		{
			root.gameObject.BroadcastMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}

	private void PrepareTransitions(bool moveIn, SceneTransitionManager.Type type)
	{
		// Collected now rather than in Awake: transitions may be added at run time.
		transitions.Clear();
		foreach (SceneTransition transition in GetComponentsInChildren<SceneTransition>())
		{
			bool reversed;
			if (transition.Plays(moveIn, type, out reversed))
			{
				transition.transitionIn = moveIn;
				transition.reverse = reversed;
				transitions.Add(transition);
				transition.PrepareTransition();
			}
		}
	}

	public virtual void OnPrepareTransitionIn(SceneTransitionManager.Type type)
	{
		transitioningIn = false;
		reported = false;
		PrepareTransitions(true, type);
	}

	public virtual void OnPrepareTransitionOut(SceneTransitionManager.Type type)
	{
		transitioningOut = true;
		reported = false;
		PrepareTransitions(false, type);
	}

	public virtual void OnBeginTransitionOut()
	{
		foreach (SceneTransition transition in transitions)
		{
			transition.BeginTransition();
		}
	}

	public virtual void OnWarmTransitionIn()
	{
	}

	public virtual void OnBeginTransitionIn()
	{
		transitioningIn = true;
		foreach (SceneTransition transition in transitions)
		{
			transition.BeginTransition();
		}
	}

	public virtual void PumpTransitions()
	{
		// New roots are pumped before their transition-in begins; they must not report yet.
		if (reported || (!transitioningIn && !transitioningOut))
		{
			return;
		}

		bool done = true;
		foreach (SceneTransition transition in transitions)
		{
			if (transition == null)
			{
				continue;
			}
			transition.Pump();
			done &= transition.IsDone;
		}

		if (done)
		{
			reported = true;
			if (transitioningOut)
			{
				SceneTransitionManager.FinishedTransitionOut(this);
			}
			else
			{
				SceneTransitionManager.FinishedTransitionIn(this);
			}
		}
	}

	private void EndTransitions()
	{
		foreach (SceneTransition transition in transitions)
		{
			if (transition != null)
			{
				transition.EndTransition();
			}
		}
		transitions.Clear();
	}

	public virtual void OnEndTransitionIn()
	{
		transitioningIn = false;
		EndTransitions();
	}

	public virtual void OnEndTransitionOut()
	{
		EndTransitions();
		roots.Remove(this);
		Destroy(gameObject);
	}
}
