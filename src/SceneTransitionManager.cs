/*
 * Drives scene navigation. A static linked history of SceneModel objects, newest first through
 * _previous, records where the user has been. Push, overlay and pop requests either start a
 * transition at once or are queued while a transition or popup is active. A transition creates a
 * temporary manager object that blocks input, tells the old scene's SceneControllerBase roots to
 * transition out, loads the new scene additively, and waits for each new root registered through
 * RegisterSceneRoot to transition in. It then destroys itself and runs any queued request, with
 * roots reporting progress through FinishedTransitionOut and FinishedTransitionIn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneTransitionManager : MonoBehaviour {
	// Delegate Functions
	public const string kPrepareTransitionOut = "OnPrepareTransitionOut";
	public const string kBeginTransitionOut = "OnBeginTransitionOut";
	public const string kPrepareTransitionIn = "OnPrepareTransitionIn";
	/// <summary>
	/// Sent every frame to each root still pending out or in, so their transitions can advance
	/// without their own Update.
	/// </summary>
	public const string kPumpTransition = "PumpTransitions";
	public const string kEndTransitionOut = "OnEndTransitionOut";
	public const string kWarmTransitionIn = "OnWarmTransitionIn";
	public const string kBeginTransitionIn = "OnBeginTransitionIn";
	public const string kEndTransitionIn = "OnEndTransitionIn";

	/// <summary>
	/// Push and Pop transition the old scene out, Overlay loads the new scene without touching the
	/// old roots, and None and All make loadLevelAsync throw.
	/// </summary>
	public enum Type {
		Push,
		Pop,
		Overlay,
		None,
		All,
	}

	public delegate IEnumerator TransitionInPrepareDelegate();
	/// <summary>
	/// Handlers added here run once as coroutines, just before the new scene begins transitioning
	/// in, and are then cleared; an add made while no transition is running is silently dropped.
	/// </summary>
	public static event TransitionInPrepareDelegate TransitionInPrepare {
		add {
			if (instance != null) {
				transitionInPrepareHandlers.Add(value);
			}
		}
		remove {
			transitionInPrepareHandlers.Remove(value);
		}
	}

	/// <summary>
	/// The new model inherits the current one's history link and scene; with no current model, the
	/// scene is parsed from the loaded level's name.
	/// </summary>
	public static void ReplaceCurrentSceneModel(SceneModel newModel) {
		if (currentSceneDM != null) {
			newModel._previous = currentSceneDM._previous;
			newModel._scene = currentSceneDM._scene;
		}
		else {
			newModel._scene = (SceneRegistry.Scene)ParseUtility.ParseEnum(typeof(SceneRegistry.Scene), Application.loadedLevelName);
		}
		currentSceneDM = newModel;
	}

	/// <summary>
	/// True from GotoScene, or from a direct-launch RegisterSceneRoot, until AllTransitionInDone
	/// clears the manager.
	/// </summary>
	public static bool IsTransitioning() {
		return instance != null;
	}

	/// <summary>
	/// Cuts the chain below the current scene, so PopScene then goes to AppConfig.defaultScene, or
	/// does nothing if already there.
	/// </summary>
	public static void ClearHistory() {
		if (currentSceneDM != null) {
			currentSceneDM._previous = null;
		}
	}

    public static void ProcessPendingScenes()
    {
        // Don't perform any transitions if something is already transitioning or displaying!
        if (instance != null || PopupManager.PopupCount != 0)
        {
            return;
        }

        // A queued pop wins over a queued push; both queues are cleared either way, so at most one
        // request runs and the other is discarded.
        if (pendingPopScene != null)
        {
            SceneRegistry.Scene prevScene = (currentSceneDM != null) ? currentSceneDM._scene : SceneRegistry.Scene._NULL;

            // The model becomes current before GotoScene, so the history already shows the
            // destination while it loads.
            currentSceneDM = pendingPopScene;
            pendingPushScene = null;
            pendingPopScene = null;
            pendingPushType = Type.Push;

            GotoScene(prevScene, currentSceneDM._scene, Type.Pop);
        }
        else if (pendingPushScene != null)
        {
            SceneRegistry.Scene prevScene = (currentSceneDM != null) ? currentSceneDM._scene : SceneRegistry.Scene._NULL;
            currentSceneDM = pendingPushScene;
            Type type = pendingPushType;
            pendingPushScene = null;
            pendingPopScene = null;
            pendingPushType = Type.Push;
            GotoScene(prevScene, currentSceneDM._scene, type);
        }
    }

	public static void PushToScene(SceneRegistry.Scene scene, SceneModel sceneDM = null, bool keepOnHistory = true) {
        Log.Debug("SceneTransitionManager.PushToScene: " + scene);
		MoveToScene(scene, sceneDM, keepOnHistory, Type.Push, isPopup: false);
	}

	/// <summary>
	/// With keepOnHistory false by default, the overlaid scene takes the current scene's place in
	/// the history while the old scene stays loaded.
	/// </summary>
	public static void OverlayScene(SceneRegistry.Scene scene, SceneModel sceneDM = null, bool keepOnHistory = false) {
		Log.Debug("SceneTransitionManager.OverlayScene({0})", scene);
		MoveToScene(scene, sceneDM, keepOnHistory, Type.Overlay, isPopup: false);
	}

    /// <summary>
    /// Shared path for push and overlay: it fills in defaults, links the model into the history,
    /// then starts or queues the transition. isPopup lets the request go ahead even while popups
    /// are open.
    /// </summary>
    private static void MoveToScene(SceneRegistry.Scene scene, SceneModel sceneDM, bool keepOnHistory, Type transitionType, bool isPopup)
    {
		if(scene == SceneRegistry.Scene._NULL) {
			scene = AppConfig.defaultScene;
		}
		
		if(sceneDM == null) {
			sceneDM = new DefaultSceneModel();
		}
		
        if (currentSceneDM != null)
        {
            SceneEvent(currentSceneDM._scene.ToString(), scene.ToString(), transitionType);
        }

        // Leaving a forgettable scene never records it, so going back skips it; while
        // forgettableScenes is empty this never triggers.
        if (currentSceneDM != null && IsSceneForgettable(currentSceneDM._scene))
        {
            keepOnHistory = false;
        }

        // Asking for the scene that is already current, with a compatible historyRef, does nothing
        // beyond the report above.
        if (!MatchesCurrentScene(scene, sceneDM))
        {
            if (currentSceneDM != null)
            {
                // Keeping history chains the current model under the new one, after unlinking an
                // older copy of the same scene. Otherwise the new model takes the current one's
                // place, e.g. A->B plus C without history gives A->C.
                if (keepOnHistory)
                {
                    RemoveDuplicateScenes(scene, sceneDM);
                    sceneDM._previous = currentSceneDM;
                }
                else
                {
                    sceneDM._previous = currentSceneDM._previous;
                }
            }

            sceneDM._scene = scene;

            // Queued requests overwrite each other, so only the latest push survives until
            // ProcessPendingScenes.
            if (instance == null && (PopupManager.PopupCount == 0 || isPopup))
            {
                SceneRegistry.Scene prevScene = (currentSceneDM != null) ? currentSceneDM._scene : SceneRegistry.Scene._NULL;
                currentSceneDM = sceneDM;
                GotoScene(prevScene, scene, transitionType);
            }
            else
            {
                Log.Debug("SceneTransitionManager.pendingPushScene: " + scene);
                pendingPushScene = sceneDM;
                pendingPushType = transitionType;
            }
        }
    }

    /// <summary>
    /// The same scene counts as a match unless the incoming model names a historyRef that differs
    /// from the current one's, which lets one scene hold several distinct entries.
    /// </summary>
    private static bool MatchesCurrentScene(SceneRegistry.Scene scene, SceneModel sceneDM)
    {
		var sceneModel = currentSceneDM;
        if (sceneModel == null)
        {
            return false;
        }
        var sameScene = (sceneModel._scene == scene);

        if(sameScene && sceneDM.historyRef != null && !sceneDM.historyRef.Equals(sceneModel.historyRef))
        {
            sameScene = false;
        }
        return sameScene;
    }

    /// <summary>
    /// Both getters assume a current model exists, and GetPreviousScene also needs an entry below
    /// it; otherwise they throw NullReferenceException.
    /// </summary>
    public static SceneRegistry.Scene GetCurrentScene()
    {
        return currentSceneDM._scene;
    }

    public static SceneRegistry.Scene GetPreviousScene()
    {
        return currentSceneDM._previous._scene;
    }

    /// <summary>
    /// Walks the history from newest to oldest and unlinks only the first entry matching scene and
    /// historyRef. For example, with history A-&gt;B-&gt;C and C current, pushing B unlinks the old
    /// B, and the caller then produces A-&gt;C-&gt;B. A match at the top is left in place.
    /// </summary>
    private static void RemoveDuplicateScenes(SceneRegistry.Scene scene, SceneModel sceneDM)
    {
        if(currentSceneDM == null) return;

        SceneModel prevScene = null;
        SceneModel currScene = currentSceneDM;


        int sceneCount = 0;
        int depthCount = 0;

        while (currScene != null)
        {
            var sameScene = (currScene._scene == scene);

            if (sameScene && sceneDM.historyRef != null && !sceneDM.historyRef.Equals(currScene.historyRef))
            {
                sameScene = false;
            }
            if (sameScene)
            {
                sceneCount++;

                if (sceneCount == 1)
                {
                    if(depthCount == 0)
                        break; //  found on top of the stack, do not clean it up

                    Log.Warning("Found it!");
                    prevScene._previous = currScene._previous;
                    break;
                }
            }

            prevScene = currScene;
            currScene = currScene._previous;

            depthCount++;
        }
    }

    /// <summary>
    /// Goes back one entry, or to AppConfig.defaultScene when there is no history; returns false
    /// only when already on the default scene with nothing beneath it.
    /// </summary>
    public static bool PopScene()
    {
        if (currentSceneDM != null && currentSceneDM._previous != null)
        {
            PopToScene(currentSceneDM._previous._scene);
            return true;
        }
        else if (currentSceneDM == null || currentSceneDM._scene != AppConfig.defaultScene)
        {
            PopToScene(AppConfig.defaultScene);
            return true;
        }

        return false;
    }

	public static void PopToScene(SceneRegistry.Scene scene) {
		PopToScene(scene, null);
	}

    /// <summary>
    /// Searches only the entries below the current one and takes the newest match; the entries
    /// newer than the match are dropped once it becomes current. If the scene is absent, a fresh
    /// model with no history is used. A replacement model takes the found entry's place and link,
    /// and that entry's data is discarded.
    /// </summary>
    public static void PopToScene(SceneRegistry.Scene scene, SceneModel replacementDataModel)
    {
        Log.Debug("SceneTransitionManager.PopToScene: " + scene);

        if (scene == SceneRegistry.Scene._NULL)
        {
            scene = AppConfig.defaultScene;
        }

        if (currentSceneDM != null)
        {
            SceneEvent(currentSceneDM._scene.ToString(), scene.ToString(), Type.Pop);
        }

        SceneModel previousScene = null;
        if (currentSceneDM != null)
        {
            SceneModel previousSceneSearch = currentSceneDM;
            while ((previousSceneSearch = previousSceneSearch._previous) != null)
            {
                if (previousSceneSearch._scene == scene)
                {
                    previousScene = previousSceneSearch;
                    break;
                }
            }
        }

        if (previousScene == null)
        {
            Log.Warning("SceneTransitionManager.PopToScene: SceneRegistry {0} was not found on the Stack.", scene.ToString());
            previousScene = new DefaultSceneModel { _scene = scene };
        }

        if (replacementDataModel != null)
        {
            replacementDataModel._previous = previousScene._previous;
            replacementDataModel._scene = scene;
            previousScene = replacementDataModel;
        }

        // Unlike MoveToScene, a pop is always queued while any popup is open.
        if (instance == null && PopupManager.PopupCount == 0)
        {
            SceneRegistry.Scene prevScene = (currentSceneDM != null) ? currentSceneDM._scene : SceneRegistry.Scene._NULL;
            currentSceneDM = previousScene;
            Log.Debug("SceneTransitionManager.PopToScene->GoToScene: " + scene);
            GotoScene(prevScene, scene, Type.Pop);
        }
        else
        {
            Log.Debug("SceneTransitionManager.PopToScene->pendingPopScene: " + scene);
            pendingPopScene = previousScene;
        }
    }

    /// <summary>
    /// Time scale applied while a transition runs and reset to 1 afterwards; it is only applied
    /// when set to a value other than 1.
    /// </summary>
    private static float kTransitionTimescale = 1.0F;

	public enum HideLoadingAtOption {
		BeforeTransition,
		AfterTransition,
	}
	/// <summary>
	/// Chooses whether the loading popup closes just before new roots begin transitioning in, or
	/// after all of them have finished.
	/// </summary>
	public static HideLoadingAtOption HideLoadingWhen = HideLoadingAtOption.BeforeTransition;
	
	/// <summary>
	/// Public callers check instance first, and a second concurrent call throws. Input stays
	/// blocked until AllTransitionInDone.
	/// </summary>
	static void GotoScene(SceneRegistry.Scene outScene, SceneRegistry.Scene inScene, Type type) {
		if(instance != null) {
            throw new Exception("SceneRegistry transition already taking place");
		}
		
		if(kTransitionTimescale != 1.0F) {
			Time.timeScale = kTransitionTimescale;
		}
		NewManager();

		instance.outScene = outScene;
		
		Log.Info("GotoScene: outScene: {0}, inScene: {1}, navigation: {2}", outScene, inScene, GetNavigationHistory());
		
		UICamera.StartBlockingInput();
        instance.transitionType = type;
		
		// Wait objects are reset for each transition, so any added before this point are
		// discarded.
		transitionWaitObjects.Clear();

		instance.StartCoroutine(instance.loadLevelAsync(inScene));
	}

	private static List<WaitObject> transitionWaitObjects = new List<WaitObject>();

	public static void AddTransitionWaitObject(WaitObject waitObject)
	{
		transitionWaitObjects.Add(waitObject);
	}

	public static List<WaitObject> GetTransitionWaitObjects() 
	{
		return transitionWaitObjects;
	}

	public static void RemoveAllTransitionWaitObjects() 
	{
		transitionWaitObjects.Clear();
	}
	
	static SceneTransitionManager instance = null;
	
	/// <summary>
	/// The manager lives on its own new GameObject, which AllTransitionInDone destroys.
	/// </summary>
	static void NewManager() {
		if(instance != null) {
			return;
		}
		
		GameObject go = new GameObject("SceneTransitionManager");
		instance = go.AddComponent<SceneTransitionManager>();
	}
	
	static SceneRegistry.Scene[] cleanAfterScenes = new SceneRegistry.Scene[] {
	};
	
	static SceneRegistry.Scene[] interruptibleScenes = new SceneRegistry.Scene[] {
	};
	
	/// <summary>
	/// Scenes not recorded in the history when navigated away from; while this is empty,
	/// IsSceneForgettable always returns false.
	/// </summary>
	static SceneRegistry.Scene[] forgettableScenes = new SceneRegistry.Scene[] {
	};

	/// <summary>
	/// Builds an oldest-first trail for logging, e.g. A-&gt;B-&gt;C where C is current; returns an
	/// empty string when there is no model.
	/// </summary>
	private static string GetNavigationHistory() {
		var model = currentSceneDM;
		if(model == null) return string.Empty;

		List<string> navList = new List<string>();
		navList.Add(model._scene.ToString());
		while((model = model._previous) != null) {
			navList.Add(model._scene.ToString());
		}
		navList.Reverse();

		String[] navigation = new String[navList.Count];
		navList.CopyTo(navigation);
		return String.Join("->", navigation);
	}

	/// <summary>
	/// Lists newest first, the reverse of GetNavigationHistory, and is empty when there is no
	/// model.
	/// </summary>
	public static List<SceneRegistry.Scene> GetNavigationStack() {
		var list = new List<SceneRegistry.Scene>();
		var model = currentSceneDM;
		if(model != null) {
			list.Add(model._scene);
			while((model = model._previous) != null) {
				list.Add(model._scene);
			}
		}
		return list;
	}
	
	public class DefaultSceneModel : SceneModel
	{
	}

	/// <summary>
	/// Each new scene root calls this as it appears. The root joins both in-lists and is told to
	/// prepare for the current transition type, and it receives the current model so it can read
	/// its data.
	/// </summary>
	public static SceneModel RegisterSceneRoot(SceneControllerBase o)
	{
		if (!instance)
		{
			// auto-create SceneModel singleton if scene is launched directly for testing
			currentSceneDM = new DefaultSceneModel();
			// With sceneLoaded already true and no old roots, the next Update starts the in phase
			// at once.
			NewManager();
			instance.sceneLoaded = true;
			instance.transitionType = Type.Push;
			if(kTransitionTimescale != 1.0F) {
				Time.timeScale = kTransitionTimescale;
			}
			UICamera.StartBlockingInput();
		}
		
		instance.allNewSceneRoots.Add(o);
		instance.pendingNewSceneRoots.Add(o);
		
		o.gameObject.BroadcastMessage(kPrepareTransitionIn, instance.transitionType, SendMessageOptions.DontRequireReceiver);
		
		return currentSceneDM;
	}
	
	/// <summary>
	/// Set when the additive load finishes; together with startedTransitionIn it gates the two
	/// phases in Update.
	/// </summary>
	bool sceneLoaded = false;
	bool startedTransitionIn = false;
	Type transitionType;
	/// <summary>
	/// The all lists keep every root for the end broadcasts, and the pending lists shrink as roots
	/// report finishing. Both old lists become null when the out phase ends, and both new lists
	/// when the in phase ends.
	/// </summary>
	List<SceneControllerBase> allOldSceneRoots = new List<SceneControllerBase>();
	List<SceneControllerBase> pendingOldSceneRoots = new List<SceneControllerBase>();

	List<SceneControllerBase> allNewSceneRoots = new List<SceneControllerBase>();
	List<SceneControllerBase> pendingNewSceneRoots = new List<SceneControllerBase>();

    private static SceneModel pendingPopScene;
    private static SceneModel pendingPushScene;
    /// <summary>
    /// Transition type for the queued push; it is reset to Push whenever the queue is consumed.
    /// </summary>
    private static Type pendingPushType;
    /// <summary>
    /// Head of the history chain; each model's _previous points to the scene beneath it.
    /// </summary>
    private static SceneModel currentSceneDM;

	int lightmapTransitionOutCount = 0; // Lightmap count of out transition
	int loadingPopupId = 0;


    SceneRegistry.Scene outScene;

    /// <summary>
    /// Runs on the manager: it announces the out transition to the old roots, then loads the new
    /// scene additively. Overlay maps to None, so the old scene is left untouched.
    /// </summary>
    IEnumerator loadLevelAsync(SceneRegistry.Scene scene)
    {
        Type outType = transitionType;
        switch(transitionType)
        {
            case Type.Pop:
                break;
            case Type.Push:
                break;
            case Type.Overlay:
                outType = Type.None;
                break;
            default:
                throw new Exception("Invalid transition type");
        }

		if(SceneRegistry.ShowLoadingImmediately(scene)) {
		    // The returned id is stored so that the matching popup can be hidden later.
		    loadingPopupId = LoadingPopupManager.Show(0, string.Empty);

			// allow multiple loading popups to show and second one shows loading
			yield return 0;
		}
		else {
		    loadingPopupId = LoadingPopupManager.Show(1, string.Empty);
		}
		
        if (outType != Type.None)
        {
            // Roots are gathered before the additive load, so only the old scene's controllers
            // land in the out-lists.
            object[] oldObjects = FindObjectsOfType(typeof(SceneControllerBase));

            foreach (SceneControllerBase o in oldObjects)
            {
                if (o == null) continue;

                allOldSceneRoots.Add(o);
                pendingOldSceneRoots.Add(o);

                o.gameObject.BroadcastMessage(kPrepareTransitionOut, outType, SendMessageOptions.DontRequireReceiver);
            }

            // Every root is prepared before any of them begins, so each one receives the prepare
            // message first.
            foreach (SceneControllerBase o in allOldSceneRoots)
            {
                o.gameObject.BroadcastMessage(kBeginTransitionOut, SendMessageOptions.DontRequireReceiver);
            }

            // Counted before the new scene adds its lightmaps, so this is the old scene's share at
            // the front of the array.
            lightmapTransitionOutCount = LightmapSettings.lightmaps.Length;
        }
        else
        {
            lightmapTransitionOutCount = 0;
        }

        yield return 0;

        // When true, loading waits until every old root has reported finishing or has been
        // destroyed; otherwise the load overlaps the out transition.
        if (SceneRegistry.WaitForOldSceneBeforeNextLoads(scene))
        {
            Log.Debug("SceneTransitionManager: Wait for previous scene transition outs to complete");
            while (pendingOldSceneRoots != null && pendingOldSceneRoots.Count > 0)
            {
                yield return 0;
            }
            Log.Debug("SceneTransitionManager: Transition out is complete");
        }

        float t1 = Time.realtimeSinceStartup;

        yield return Application.LoadLevelAdditiveAsync(scene.ToString());
        Log.Info("LoadAsync in: {0}ms", (Time.realtimeSinceStartup - t1) * 1000f);
        sceneLoaded = true;
    }

    /// <summary>
    /// Advances both phases. Old roots are pumped until all finish and the load is done, and then
    /// the in phase starts. New roots are pumped, even before the in phase, until all finish, and
    /// then the transition completes.
    /// </summary>
    void Update()
    {
        if (pendingOldSceneRoots != null)
        {
            if (pendingOldSceneRoots.Count == 0 && sceneLoaded && !startedTransitionIn)
            {
                // We're all done with the transition out phase, move on to the transition in phase
                startedTransitionIn = true;
                StartCoroutine(AllTransitionOutDone());
            }
            else
            {
                // Iterating backwards keeps the indices valid while entries are removed, and
                // dropping destroyed roots keeps them from stalling the wait.
                for (int i = pendingOldSceneRoots.Count - 1; i >= 0; --i)
                {
                    // Pump transfers if we need to loop
                    if (pendingOldSceneRoots[i] == null)
                    {
                        pendingOldSceneRoots.RemoveAt(i);
                    }
                    else
                    {
                        pendingOldSceneRoots[i].gameObject.BroadcastMessage(kPumpTransition, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }

        if (pendingNewSceneRoots != null)
        {
            if (pendingNewSceneRoots.Count == 0 && sceneLoaded && startedTransitionIn)
            {
                AllTransitionInDone();
            }
            else
            {
                for (int i = pendingNewSceneRoots.Count - 1; i >= 0; --i)
                {
                    // Pump transfers if we need to loop
                    pendingNewSceneRoots[i].gameObject.BroadcastMessage(kPumpTransition, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    /// <summary>
    /// Roots call this when their out animation ends; it throws if the in phase has already
    /// started.
    /// </summary>
    public static void FinishedTransitionOut(SceneControllerBase o)
    {
        if (!instance)
        {
            throw new Exception("Not transitioning");
        }

        if (instance.startedTransitionIn)
        {
            throw new Exception("FinishedTransitionOut before starting transition in");
        }
        instance.pendingOldSceneRoots.Remove(o);
    }

    /// <summary>
    /// Ends the out phase, activates and warms the new roots, trims the old lightmaps, runs the
    /// prepare handlers, then begins the in transition.
    /// </summary>
    IEnumerator AllTransitionOutDone()
    {
        foreach (SceneControllerBase o in allOldSceneRoots)
        {
            if (o == null) continue;
            o.gameObject.BroadcastMessage(kEndTransitionOut, SendMessageOptions.DontRequireReceiver);
        }

        // NOTE: Do not call any methods that reference these lists after
        // this after setting these to null
        allOldSceneRoots = null;
        pendingOldSceneRoots = null;

		MemoryUtils.SendLowMemoryMessage();
		
        // Start the transition in
        foreach (SceneControllerBase o in allNewSceneRoots)
        {
            o.gameObject.SetActive(true);
            o.gameObject.BroadcastMessage(kWarmTransitionIn, SendMessageOptions.DontRequireReceiver);
        }

        // Remove the lightmaps for the old scene if need be.
        if (lightmapTransitionOutCount != 0)
        {
            // Make copy of LightmapData Array
            int newLightmapCount = LightmapSettings.lightmaps.Length - lightmapTransitionOutCount;
            // The old scene's lightmaps fill the first lightmapTransitionOutCount slots, so they
            // are dropped and the new renderers' indices are shifted down. For example, 3 old
            // lightmaps of 5 total leaves 2, and a renderer at index 4 moves to 1.
            LightmapData[] lightmaps = new LightmapData[newLightmapCount];
            for (int i = 0; i < newLightmapCount; ++i)
            {
                lightmaps[i] = LightmapSettings.lightmaps[i + lightmapTransitionOutCount];
            }
            LightmapSettings.lightmaps = lightmaps;

            foreach (SceneControllerBase o in allNewSceneRoots)
            {
                foreach (Renderer r in o.transform.GetComponentsInChildren<Renderer>())
                {
                    if (r.lightmapIndex > 0)
                    {
                        r.lightmapIndex -= lightmapTransitionOutCount;
                    }
                }
            }
            lightmapTransitionOutCount = 0;
        }

        yield return 0;

        // Handlers are copied and the list cleared first, so handlers added while these run wait
        // for a later transition.
        var rawList = transitionInPrepareHandlers.ToArray();
        transitionInPrepareHandlers.Clear();

        Coroutine[] coroutines = new Coroutine[rawList.Length];
        // All handlers start together, and the loop below waits for each in turn plus one frame,
        // so the in phase begins only after the slowest one finishes.
        for (int i = 0; i < rawList.Length; i++)
        {
            coroutines[i] = StartCoroutine(rawList[i]());
        }

        foreach (Coroutine waitObject in coroutines)
        {
            yield return waitObject;
            yield return 0;
        }

        // Hide Loading Popup
        if (HideLoadingWhen == HideLoadingAtOption.BeforeTransition)
        {
			LoadingPopupManager.Hide(loadingPopupId);
        }
		
        foreach (SceneControllerBase o in allNewSceneRoots)
        {
            o.gameObject.BroadcastMessage(kBeginTransitionIn, SendMessageOptions.DontRequireReceiver);
        }
	}

    /// <summary>
    /// Roots call this when their in animation ends; it throws if the in phase has not started.
    /// </summary>
    public static void FinishedTransitionIn(SceneControllerBase o)
    {
        if (!instance)
        {
            throw new Exception("Not transitioning");
        }

        if (!instance.startedTransitionIn)
        {
            throw new Exception("FinishedTransitionIn when already started transition in");
        }

        instance.pendingNewSceneRoots.Remove(o);
    }

    /// <summary>
    /// Finishes the transition: it tells the new roots the transition ended, destroys the manager,
    /// restores time scale and input, then runs any request queued in the meantime.
    /// </summary>
    void AllTransitionInDone()
    {
        foreach (SceneControllerBase o in allNewSceneRoots)
        {
            o.gameObject.BroadcastMessage(kEndTransitionIn, SendMessageOptions.DontRequireReceiver);
        }

        // NOTE: Do not call any methods that reference these lists after
        // this after setting these to null
        allNewSceneRoots = null;
        pendingNewSceneRoots = null;

        // Save Outscene
        SceneRegistry.Scene outScene = this.outScene;

        // We're definitely all done
        Destroy(gameObject);
        // Clearing instance before ProcessPendingScenes lets a queued request start a new
        // transition, while Destroy only takes effect at the end of the frame.
        instance = null;

        if (kTransitionTimescale != 1.0F)
        {
            Time.timeScale = 1.0F;
        }

        // Hide Loading Popup
        if (HideLoadingWhen == HideLoadingAtOption.AfterTransition)
        {
			LoadingPopupManager.Hide(loadingPopupId);
        }

		UICamera.StopBlockingInput();

        if (outScene != SceneRegistry.Scene._NULL)
        {
            CleanMemoryIfNeeded(outScene);
        }
        ProcessPendingScenes();
    }

	private static List<TransitionInPrepareDelegate> transitionInPrepareHandlers = new List<TransitionInPrepareDelegate>();

	static bool IsSceneInterruptible(SceneRegistry.Scene inScene)
	{
        for (int i = 0; i < interruptibleScenes.Length; ++i)
        {
            if (inScene == interruptibleScenes[i])
                return true;
        }
		return false;
	}

    static bool IsSceneForgettable(SceneRegistry.Scene inScene)
    {
        for (int i = 0; i < forgettableScenes.Length; ++i)
        {
            if (inScene == forgettableScenes[i])
                return true;
        }
        return false;
    }

    static void CleanMemoryIfNeeded(SceneRegistry.Scene outScene)
    {
        for (int i = 0; i < cleanAfterScenes.Length; ++i)
        {
            if (cleanAfterScenes[i] == outScene)
            {
                return;
            }
        }
    }

	/// <summary>
	/// Reports only push and pop navigations; overlay and all other types return without reporting.
	/// </summary>
	public static void SceneEvent(String fromScene, String toScene, SceneTransitionManager.Type type) {
		String transition = "NA";
		switch(type) {
		case SceneTransitionManager.Type.Push:
			transition = "push";
			break;
		case SceneTransitionManager.Type.Pop:
			transition = "pop";
			break;
		default:
			return;
		}

		LitJson.JsonData d = LitJson.JsonData.JsonDataAsDictionary();
		d["fro"] = fromScene;
		d["to"] = toScene;
		d["transition"] = transition;
		Reporting.Report("GAME", "NAV", d, true);
	}
}
