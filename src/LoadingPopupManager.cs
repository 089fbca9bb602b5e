using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The loading overlay. Each Show returns an id that is open until Hide is called with it; several
/// can be open at once. The overlay scene is loaded once, when the delay of an id that is still
/// open has passed, and it is destroyed when the last id is hidden. Input is blocked while any id
/// is open.
/// </summary>
public static class LoadingPopupManager
{
	/// <summary>
	/// Runs the delay coroutines; kept on the SingletonManager object.
	/// </summary>
	private class Runner : MonoBehaviour
	{
	}

	private static List<int> openIds = new List<int>();
	private static int lastId = 0;
	private static bool loading = false;
	private static LoadingPopupController controller;

	public static bool ShouldBlockInput
	{
		get { return openIds.Count > 0; }
	}

	public static int Show()
	{
		return Show(0f, string.Empty);
	}

	/// <summary>
	/// The overlay has no text of its own, so the text is only logged.
	/// </summary>
	public static int Show(float delay, string text)
	{
		int id = ++lastId;
		openIds.Add(id);
		if (!string.IsNullOrEmpty(text))
		{
			Log.Debug("LoadingPopupManager: {0}", text);
		}
		Singleton<Runner>.Instance.StartCoroutine(ShowAfterDelay(id, delay));
		return id;
	}

	private static IEnumerator ShowAfterDelay(int id, float delay)
	{
		if (delay > 0f)
		{
			yield return new WaitForSeconds(delay);
		}
		if (openIds.Contains(id) && controller == null && !loading)
		{
			loading = true;
			Application.LoadLevelAdditiveAsync(SceneRegistry.Scene.LoadingPopupScene.ToString());
		}
	}

	public static void Hide(int id)
	{
		openIds.Remove(id);
		if (openIds.Count == 0)
		{
			RemoveAllLoadingPopups();
		}
	}

	public static void RemoveAllLoadingPopups()
	{
		openIds.Clear();
		loading = false;
		if (controller != null)
		{
			controller.Destroy();
			controller = null;
		}
	}

	/// <summary>
	/// Called by the overlay scene's controller when it wakes. It is refused (and destroys itself)
	/// when another one is already up or when every id was hidden while the scene loaded.
	/// </summary>
	public static bool RegisterLoadingPopupController(LoadingPopupController c)
	{
		loading = false;
		if (controller != null || openIds.Count == 0)
		{
			return false;
		}
		controller = c;
		return true;
	}
}
