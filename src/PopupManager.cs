/*
 * Keeps a stack of open popups and runs one show or hide at a time. Showing loads a scene
 * additively and hiding disposes its controller, and while either is in progress (acting), further
 * requests wait in a FIFO queue. The new controller calls RegisterPopupController, and a disposed
 * one calls RegisterPopupDisposed. Each call clears acting and starts the next queued action, or,
 * when nothing is queued and no popups remain, lets SceneTransitionManager process pending scenes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupManager
{
	private class PopupHolder
	{
		public PopupController.Model m;
		public PopupController pc;
		
		public bool destroy;

		public PopupHolder(PopupController.Model model)
		{
			m = model;
		}
	}
	
	private static Queue<PopupHolder>	actionQueue		= new Queue<PopupHolder>();
	
	private static List<PopupHolder>	popups			= new List<PopupHolder>();
	
	private static int					popupIdCounter 	= 0;
	
	private static bool					acting			= false;

	public static int PopupCount { get { return popups.Count; } }
	public static bool Acting	 { get { return acting; } }

	public static PopupController.Model CurrentPopupDM
	{
		get { return popups.Count > 0 ? popups[popups.Count - 1].m : null; }
	}

	/// <summary>
	/// Hides each popup once; a popup that can't go yet (one is still loading) is queued for removal.
	/// </summary>
	public static void HideAllPopups()
	{
		foreach (PopupHolder ph in popups.ToArray())
		{
			Hide(ph.m);
		}
	}

	public static void Show(PopupController.Model popupModel)
	{
		// Ids start at 1 and rise with each Show, including queued ones, giving both the depth
		// order and the analytics id.
		popupModel.id = ++popupIdCounter;
		PopupHolder ph = new PopupHolder(popupModel);

		if (!acting)
		{
			ShowPopupActual(ph);
		}
		else
		{
			actionQueue.Enqueue(ph);
		}
	}

	static void ShowPopupActual(PopupHolder popupHolder)
	{
		acting = true;

		// The entry is added before the scene loads, so it is the last entry when
		// RegisterPopupController receives the new controller.
		popups.Add(popupHolder);

		SceneRegistry.Scene scene = SceneRegistry.Scene.StandardPopupScene;
		
		UICamera.StartBlockingInput();
		
		if (popupHolder.m.scene != SceneRegistry.Scene._NULL)
		{
			scene = popupHolder.m.scene;
		}
		
		Application.LoadLevelAdditiveAsync(scene.ToString());
		
		TF2Analytics.Instance.PopupDisplayed(popupHolder.m.GetAnalyticsName(),
		                                     popupHolder.m.GetAnalyticsId(),
		                                     popupHolder.m.GetAnalyticsInfo());
	}

	public static void Hide(PopupController.Model popupModel)
	{
		PopupHolder ph = popups.Find((item) => item.m == popupModel);
		if (ph == null)
		{
			Log.Warning("PopupManager.DestroyPopup: The given model was not found.");
			return;
		}

		if (!acting)
		{
			DestroyPopupActual(ph);
		}
		else
		{
			// A hide waits behind any queued actions, and the holder stays in popups until its
			// turn comes.
			ph.destroy = true;
			actionQueue.Enqueue(ph);
		}
	}

	static void DestroyPopupActual(PopupHolder ph)
	{
		acting = true;
		popups.Remove(ph);
		UICamera.ContinueBlockingInput();
		UICamera.StartBlockingInput();
		ph.pc.Dispose();
	}

	public static void RegisterPopupDisposed()
	{
		acting = false;
		UICamera.StopBlockingInput();

		if (actionQueue.Count > 0)
		{
			ProcessActionQueue();
		}
		else if (PopupCount == 0)
		{
			SceneTransitionManager.ProcessPendingScenes();
		}
	}

	static void ProcessActionQueue()
	{
		PopupHolder ph = actionQueue.Dequeue();
		if (ph.destroy)
		{
			DestroyPopupActual(ph);
		}
		else
		{
			ShowPopupActual(ph);
		}
	}

	public static void RegisterPopupController(PopupController controller)
	{
		// The controller is attached to the last entry, the one that ShowPopupActual added.
		PopupHolder ph = popups[popups.Count - 1];
		ph.pc = controller;

		UICamera.StopBlockingInput();
		UICamera.PauseBlockingInput();
		
		// Sorted by camera depth so the last entry is the topmost popup. A popup without a camera
		// takes the depth PopupController would have given its camera.
		popups.Sort((x, y) =>
			(int)((x.pc.camera != null ? x.pc.camera.depth : x.m.id + 10) - (y.pc.camera != null ? y.pc.camera.depth : y.m.id + 10)));

		acting = false;

		if (actionQueue.Count > 0)
		{
			ProcessActionQueue();
		}
		else if (PopupCount == 0)
		{
			SceneTransitionManager.ProcessPendingScenes();
		}
	}
}
