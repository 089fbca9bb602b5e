using System;
using UnityEngine;
using Xunit;

// Plays the part of the scenes the tests can't load: the roots a scene or popup scene would hold.
static class SceneTestHelpers
{
	/// <summary>
	/// Runs frames until no scene transition runs and no popup show or hide is under way.
	/// </summary>
	public static void Settle()
	{
		Assert.True(Engine.RunUntil(() => !SceneTransitionManager.IsTransitioning() && !PopupManager.Acting, 10f));
	}

	/// <summary>
	/// Closes the popups an earlier test left open or still loading (a scene move would wait under
	/// them), then settles.
	/// </summary>
	public static void Fresh()
	{
		for (int i = 0; i < 10 && (PopupManager.Acting || PopupManager.PopupCount > 0); i++)
		{
			if (PopupManager.Acting)
			{
				Popup<PopupController>();
			}
			else
			{
				PopupManager.HideAllPopups();
			}
		}
		Settle();
	}

	/// <summary>
	/// A scene root as a loaded scene holds it: its children first, then the controller, whose Awake
	/// registers the root.
	/// </summary>
	public static T Root<T>(string name, Action<GameObject> children = null) where T : SceneControllerBase
	{
		GameObject go = new GameObject(name);
		if (children != null)
		{
			children(go);
		}
		return go.AddComponent<T>();
	}

	public static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>
	/// A popup scene's root: a camera beside the controller, which registers with PopupManager in
	/// Awake.
	/// </summary>
	public static T Popup<T>() where T : PopupController
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.AddComponent<Camera>();
		return go.AddComponent<T>();
	}

	public static void Destroy(params Component[] components)
	{
		foreach (Component c in components)
		{
			if (c != null)
			{
				UnityEngine.Object.DestroyImmediate(c.gameObject);
			}
		}
	}
}
