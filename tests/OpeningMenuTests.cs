/*
 * Drives the opening and menu scene controllers without their scene files. Each test builds the
 * scene's root, mostly with Make, pushes the scene through SceneTransitionManager, activates the
 * root, and runs engine frames until the transition or popup it expects. Make fills a component's
 * unset public fields with named children so that Awake finds them. Tests that change the shared
 * data model, profile or PlayerPrefs restore them in finally blocks. Roots are destroyed at the
 * end unless a scene move has already removed them.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ThriftProtocol;
using UnityEngine;
using Xunit;
using static SceneTestHelpers;
using Scene = SceneRegistry.Scene;

// The opening scenes moving on, the main menu's tutorial offer, news and promos, mission
// select's maps, unlocks and mission detail. Each test plays the scene's part: its root and widgets.
[Collection("Game")]
public class OpeningMenuTests
{
	/// <summary>
	/// An inactive object with the component, its widget and object fields filled with children as
	/// the scene would hold them; the caller activates it (Awake) once the rest is set.
	/// </summary>
	static T Make<T>(string name, Transform parent = null, Action<GameObject> first = null) where T : Component
	{
		GameObject go = new GameObject(name);
		// Kept inactive until the caller activates it, so Awake doesn't run before the fields
		// below are filled.
		go.SetActive(false);
		go.transform.parent = parent;
		// first runs before the component is added, so a caller can add components the new one
		// needs beside it, as the mission select test does with PersistentSceneObjects.
		if (first != null)
		{
			first(go);
		}
		T component = go.AddComponent<T>();
		// Only public instance fields are filled. A field the component already set is left as it
		// is, and any type not named below stays null.
		foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type type = field.FieldType;
			if (field.GetValue(component) != null)
			{
				continue;
			}
			if (type == typeof(GameObject))
			{
				field.SetValue(component, Child(go, field.Name));
			}
			else if (typeof(UIWidget).IsAssignableFrom(type) || type == typeof(UIProgressBar) || type == typeof(UIPanel) || type == typeof(AudioSource)
				|| type == typeof(BackButton) || type == typeof(SwipeGestureController) || type == typeof(Transform))
			{
				// A Transform field gets the child's own transform. The other listed types get a
				// new component of the field's exact type; for example, a UISprite field named
				// star gets a child called star carrying a UISprite.
				field.SetValue(component, type == typeof(Transform) ? Child(go, field.Name).transform : Child(go, field.Name).AddComponent(type));
			}
		}
		return component;
	}

	static Scene Current { get { return SceneTransitionManager.GetCurrentScene(); } }

	/// <summary>A popup scene's root for the popup just shown; answers its model.</summary>
	static PopupController ShownPopup()
	{
		// Waits up to 5 seconds of engine time for PopupManager to report a popup.
		Assert.True(Engine.RunUntil(() => PopupManager.Acting, 5f), "no popup shown");
		return Popup<PopupController>();
	}

	static void Close(PopupController popup)
	{
		popup.Close();
		Settle();
		// Closing must leave the popup count at 0.
		Assert.Equal(0, PopupManager.PopupCount);
	}

	[Fact]
	public void SplashAndPreloadMoveOnToTheCinematic()
	{
		Settle();
		SceneTransitionManager.PushToScene(Scene.OpeningSplash);
		OpeningSplashSceneController splash = Root<OpeningSplashSceneController>("OpeningSplash");
		// Half a second: three frames later the splash still stands, and the move starts within 2
		// seconds.
		splash.timeToNextScene = 0.5f;
		Settle();
		Assert.Equal(Scene.OpeningSplash, Current);
		Engine.RunFrames(3);
		Assert.Equal(Scene.OpeningSplash, Current);
		Assert.True(Engine.RunUntil(() => SceneTransitionManager.IsTransitioning(), 2f));
		Settle();
		Assert.Equal(Scene.OpeningCinematic, Current);

		// Pushing OpeningPreLoad and waking its root sends the scene straight on: the current
		// scene is back to OpeningCinematic, with OpeningPreLoad as the previous one.
		SceneTransitionManager.PushToScene(Scene.OpeningPreLoad);
		OpeningPreLoadSceneController preload = Make<OpeningPreLoadSceneController>("OpeningPreLoad");
		preload.gameObject.SetActive(true);
		Settle();
		Assert.Equal(Scene.OpeningCinematic, Current);
		Assert.Equal(Scene.OpeningPreLoad, SceneTransitionManager.GetPreviousScene());
		Assert.Equal("데이터 전송 완료!", preload.downloadLabel.text);
		Destroy(preload);
	}

	[Fact]
	public void CinematicPlaysItsStateMachineThenMovesToTheMainMenu()
	{
		Settle();
		// Entered from another scene: a push to the current scene doesn't move.
		SceneTransitionManager.PushToScene(Scene.Login);
		Settle();
		SceneTransitionManager.PushToScene(Scene.OpeningCinematic);
		OpeningCinematicSceneController cinematic = Make<OpeningCinematicSceneController>("OpeningCinematic");
		GameObject fsm = Child(cinematic.gameObject, "FSM");
		GameObject intro = Child(fsm, "Intro");
		// The intro state leaves on an END message; after that message the machine is expected to
		// hold no current state.
		intro.AddComponent<FSM.MessageReceivedTransition>().messageName = "END";
		cinematic.startingState = intro.AddComponent<FSM.EmptyState>();
		cinematic.stateMachine = fsm.AddComponent<FSM.StateMachine>();
		// The widgets the controller toggles start in a known state: the panel and spinner are
		// hidden, and each of the two backgrounds gets a TweenAlpha.
		cinematic.CinematicPanel.SetActive(false);
		cinematic.CinematicBackground.AddComponent<TweenAlpha>();
		cinematic.LoadingBackground.AddComponent<TweenAlpha>();
		cinematic.LoadingSpinner.SetActive(false);
		cinematic.gameObject.SetActive(true);
		Assert.True(Engine.RunUntil(() => !SceneTransitionManager.IsTransitioning(), 1f));

		Assert.True(Engine.RunUntil(() => cinematic.CinematicPanel.activeSelf, 2f));
		Assert.Same(cinematic.startingState, cinematic.stateMachine.currentState);
		// Three more frames without a move: the scene waits for its state machine rather than a
		// timer.
		Engine.RunFrames(3);
		Assert.False(SceneTransitionManager.IsTransitioning());
		cinematic.stateMachine.SendFSMMessage("END");
		Assert.True(Engine.RunUntil(() => SceneTransitionManager.IsTransitioning(), 5f));
		Assert.Null(cinematic.stateMachine.currentState);
		// Once the machine ends, the scene shows the spinner, hides the status container and sets
		// the loading label.
		Assert.True(cinematic.LoadingSpinner.activeSelf);
		Assert.False(cinematic.StatusContainer.activeSelf);
		Assert.Equal("임무 확인 중", cinematic.downloadLabel.text);
		// The leaving transition waits for the menu's turntable, as the main menu scene registers it.
		SceneTransitionManager.AddTransitionWaitObject(new WaitObject { Complete = true });
		Settle();
		Assert.Equal(Scene.MainMenu, Current);
		// Under Unity's equality a destroyed object compares equal to null, so this checks that
		// the move removed the cinematic root.
		Assert.True(cinematic == null);
	}

	// A cinematic panel that fades out without a cross fade fades its widgets over the last part of its time.
	[Fact]
	public void ACinematicPanelFadesOutOverItsFadeWindow()
	{
		GameObject go = new GameObject("Panel");
		go.SetActive(false);
		UI.Cinematic.CinematicPanel panel = go.AddComponent<UI.Cinematic.CinematicPanel>();
		UIWidget widget = Child(go, "Widget").AddComponent<UIWidget>();
		// Name-value pairs for the panel's private fields: a 1 second duration that fades out over
		// its last half, because 0.5 is relative to the duration, with one widget and no
		// behaviours.
		object[] values = { "_duration", 1f, "_fadeOut", true, "_relativeFadeDuration", 0.5f, "_widgets", new[] { widget }, "_behaviours", new MonoBehaviour[0] };
		for (int i = 0; i < values.Length; i += 2)
		{
			typeof(UI.Cinematic.CinematicPanel).GetField((string)values[i], BindingFlags.NonPublic | BindingFlags.Instance).SetValue(panel, values[i + 1]);
		}
		go.SetActive(true);
		panel.Play();
		float lowest = 1f;
		Assert.True(Engine.RunUntil(() =>
		{
			// Alpha is sampled only while the panel plays; the lowest value seen must reach 0.3 or
			// less.
			lowest = panel.IsPlaying ? Mathf.Min(lowest, widget.alpha) : lowest;
			return !panel.IsPlaying;
		}, 3f));
		Assert.InRange(lowest, 0f, 0.3f);
		UnityEngine.Object.DestroyImmediate(go);
	}

	/// <summary>The main menu's root with its persistent HUD and loading screen, entered by a push.</summary>
	class Menu
	{
		public MainMenuSceneController controller;
		public TopHUDController hud;
		public GameObject[] promos;

		public Menu(int promoSlots)
		{
			// Both prefabs stay inactive. PersistentSceneObjects is expected to place working
			// copies under the root, and the prefabs are destroyed once the root has woken.
			TopHUDController hudPrefab = Make<TopHUDController>("TopHUD");
			MinigameLoadingScreenController loadingPrefab = Make<MinigameLoadingScreenController>("LoadingScreen");
			loadingPrefab.TutorialLoadingScreen.AddComponent<TweenAlpha>();
			loadingPrefab.TipsLoadingScreen.AddComponent<TweenAlpha>();
			controller = Make<MainMenuSceneController>("MainMenu");
			GameObject root = controller.gameObject;
			PersistentSceneObjects persistent = root.AddComponent<PersistentSceneObjects>();
			persistent.persistentObjects = new List<PersistentSceneObject>
			{
				new PersistentSceneObject { prefab = hudPrefab.gameObject, parentObject = root },
				new PersistentSceneObject { prefab = loadingPrefab.gameObject, parentObject = root },
			};
			root.AddComponent<SceneTurntableController>();
			promos = new GameObject[promoSlots];
			for (int i = 0; i < promoSlots; i++)
			{
				promos[i] = Child(root, "Promo" + i);
				// Slots start hidden; the news test expects enabled, disabled, enabled for the
				// promo entries with ids 0, 7 and 8.
				promos[i].SetActive(false);
				promos[i].AddComponent<PromoButtonController>().label = promos[i].AddComponent<UILabel>();
			}
			controller.PromoButtonObjs = promos;
			// Pushed before the root is activated, so the scene is already current when the
			// controller wakes.
			SceneTransitionManager.PushToScene(Scene.MainMenu, new MainMenuSceneModel());
			root.SetActive(true);
			// The HUD is the persistent copy, not hudPrefab, which is destroyed next.
			hud = persistent.GetPersistentObjectComponent<TopHUDController>();
			Destroy(hudPrefab, loadingPrefab);
		}

		/// <summary>Destroys the root with the persistent objects under it, unless a move has already.</summary>
		public void Leave()
		{
			Destroy(controller);
		}
	}

	[Fact]
	public void MainMenuOffersTheTutorialUntilItHasAStarAndItsOkStartsMission9999()
	{
		Settle();
		// Precondition: mission 9999 has no star yet, so the menu offers the tutorial.
		Assert.Equal(0, UserProfileManager.Instance.UserProfile.StarsEarnedForMission(9999));
		Menu menu = new Menu(0);
		Assert.True(Engine.RunUntil(() => !SceneTransitionManager.IsTransitioning(), 10f));
		Assert.True(menu.hud.transformersLogo.enabled);
		Assert.False(menu.hud.heading.enabled);
		PopupController popup = ShownPopup();
		StandardPopupDataModel offer = Assert.IsType<StandardPopupDataModel>(popup.sceneModel);
		Assert.Equal(DataModelManager.Instance.DataModel.TutorialText[0].Title, offer.title);
		// rightAction is the offer's OK; it starts mission 9999 and moves to the Minigame scene.
		offer.rightAction();
		Close(popup);
		Assert.Equal(Scene.Minigame, Current);
		Assert.Equal(9999, MissionManager.Instance.missionId);
		menu.Leave();
	}

	[Fact]
	public void MainMenuShowsTheNewsOncePerVersionOnceTheTutorialHasAStarAndItsPromoButtons()
	{
		ThriftDataModel.DataModel dm = DataModelManager.Instance.DataModel;
		Dictionary<int, MissionState> progress = UserProfileManager.Instance.UserProfile.MissionProgress;
		List<ThriftDataModel.PromoButton> promos = dm.PromoButtons;
		List<ThriftDataModel.News> news = dm.News;
		int version = dm.News[0].Version;
		// With no stored news version, the served news counts as unseen.
		PlayerPrefs.DeleteKey(Constants.PlayerPrefKeys.NewsVersion);
		// A star on 9999 stops the tutorial offer, so the news popup is the one shown.
		progress[9999] = new MissionState { Stars = 1 };
		dm.PromoButtons = new List<ThriftDataModel.PromoButton>
		{
			new ThriftDataModel.PromoButton { Id = 0, Enable = 1, DisplayName = "Home" },
			new ThriftDataModel.PromoButton { Id = 7, Enable = 0, DisplayName = "Off" },
			new ThriftDataModel.PromoButton { Id = 8, Enable = 1, DisplayName = "Event", LinkUrl = "http://127.0.0.1/event" },
		};
		try
		{
			Settle();
			Menu menu = new Menu(3);
			// Slot i follows promo entry i: Home and Event are enabled, and Off is not.
			Assert.Equal(new[] { true, false, true }, Array.ConvertAll(menu.promos, p => p.activeSelf));
			Assert.Equal("Event", menu.promos[2].GetComponent<UILabel>().text);
			PopupController popup = ShownPopup();
			Assert.Equal(dm.News[0].LinkUrl, Assert.IsType<NewsSceneModel>(popup.sceneModel).url);
			Close(popup);

			// Seen: not again for this version; a new version shows again.
			NewsPopupHelper.ShowNewsPopup();
			Assert.False(PopupManager.Acting);
			// Raising the served version past the stored one shows the news again and stores the
			// new version.
			dm.News[0].Version = version + 1;
			NewsPopupHelper.ShowNewsPopup();
			Close(ShownPopup());
			Assert.Equal(version + 1, PlayerPrefs.GetInt(Constants.PlayerPrefKeys.NewsVersion));
			// No news served: nothing to show.
			dm.News = new List<ThriftDataModel.News>();
			NewsPopupHelper.ShowNewsPopup();
			Assert.False(PopupManager.Acting);
			menu.Leave();
		}
		finally
		{
			dm.News = news;
			dm.News[0].Version = version;
			dm.PromoButtons = promos;
			progress.Remove(9999);
		}
	}

	[Fact]
	public void MissionSelectRestoresTheLastMapShowsItsUnlockedMissionsAndTheirDetail()
	{
		ThriftDataModel.DataModel dm = DataModelManager.Instance.DataModel;
		Dictionary<int, MissionState> progress = UserProfileManager.Instance.UserProfile.MissionProgress;
		// Marks every map's cinematic as viewed, the news as seen and the rate-us popup as shown,
		// so no popup interrupts the map; this is asserted once the map loads.
		foreach (ThriftDataModel.Map each in dm.Maps.Values)
		{
			// The key is a string concatenation of the prefix, the map id and the cinematic id.
			PlayerPrefs.SetInt(Constants.PlayerPrefKeys.ViewedCinematic + each.MapId + each.CinematicId, 1);
		}
		PlayerPrefs.SetInt(Constants.PlayerPrefKeys.NewsVersion, dm.News[0].Version);
		PlayerPrefs.SetInt(Constants.PlayerPrefKeys.RateUsPopupShown, 1);
		PlayerPrefs.SetInt(Constants.PlayerPrefKeys.LastMapVisited, 1);
		// A star on 1001 unlocks 1002, so both hot spots appear.
		progress[1001] = new MissionState { Stars = 1 };

		// The map's prefab in its bundle, as the real bundle holds it: hot spot anchors and a scroll view.
		ThriftDataModel.Map map = dm.Maps[1];
		AssetBundle bundle = null;
		AssetBundleManager.Instance.GetAssetBundle(dm.GetMapBundleId(map), (err, ab, m) => bundle = ab);
		GameObject mapAsset = (GameObject)GameFixture.Wait(() => bundle).Load(map.MapAsset, typeof(GameObject));
		// These components and children are added to the loaded asset itself, and the finally
		// block removes them again.
		MissionLocation location = mapAsset.AddComponent<MissionLocation>();
		location.background = Child(mapAsset, "Background");
		location.background.AddComponent<UISprite>();
		location.hotSpotAnchors = new[] { Child(mapAsset, "A").transform, Child(mapAsset, "B").transform, Child(mapAsset, "C").transform };
		Child(mapAsset, "Scroll").AddComponent<UIScrollView>();
		try
		{
			Settle();
			TopHUDController hudPrefab = Make<TopHUDController>("TopHUD");
			hudPrefab.gameObject.SetActive(true);
			MissionSelectSceneController select = Make<MissionSelectSceneController>("MissionSelect", null, go =>
				go.AddComponent<PersistentSceneObjects>().persistentObjects = new List<PersistentSceneObject>
				{
					new PersistentSceneObject { prefab = hudPrefab.gameObject, parentObject = go },
				});
			GameObject root = select.gameObject;
			select.missionLocationSelector = Make<MissionLocationSelector>("Selector", root.transform);
			select.missionLocationSelector.gameObject.SetActive(true);
			select.starCountViewController = Make<StarCountViewController>("Stars", root.transform);
			select.mapLoader = Child(root, "MapLoader").AddComponent<PrefabProxy>();
			MissionDetailPanel detail = Make<MissionDetailPanel>("Detail", root.transform);
			detail.stars = new StarIconController[0];
			// Make gave the select controller a UIPanel child for this field; it is replaced by a
			// panel on the detail object.
			UnityEngine.Object.DestroyImmediate(select.missionDetailPanel.gameObject);
			select.missionDetailPanel = detail.gameObject.AddComponent<UIPanel>();
			detail.gameObject.SetActive(true);
			// A high speed lets the map's transition finish within the wait below.
			select.transitionSpeed = 1000f;
			SceneTransitionManager.PushToScene(Scene.MissionSelect, new MissionSelectSceneModel());
			root.SetActive(true);
			Settle();
			Assert.True(Engine.RunUntil(() => !select.screenBlocker.activeSelf, 10f));
			Assert.False(PopupManager.Acting);

			// The label shows map 1's name, the previous button is shown and the next button is
			// hidden.
			MissionSelectorShows(select.missionLocationSelector, "지역 1", true, false);
			MissionHotSpot[] spots = root.GetComponentsInChildren<MissionHotSpot>();
			Assert.Equal(new[] { 1001, 1002 }, Array.ConvertAll(spots, h => h.missionId));

			select.ToggleSelection(1002);
			Assert.True(detail.panelObj.activeSelf);
			Assert.Equal("미션 1-2", detail.titleLabel.text);
			// The detail panel shows mission 1002's title and an energon cost of 2.
			Assert.Equal("2", detail.energonLabel.text);
			select.OnStartMission();
			Settle();
			Assert.Equal(Scene.CharacterPrep, Current);
			Destroy(hudPrefab);
			// The move to CharacterPrep destroyed the select root, which Unity's null equality
			// confirms.
			Assert.True(select == null);
		}
		finally
		{
			progress.Remove(1001);
			UnityEngine.Object.DestroyImmediate(location);
			// Destroys every child of the asset, including inactive ones, and leaves only its
			// root.
			foreach (Transform child in mapAsset.GetComponentsInChildren<Transform>(true))
			{
				if (child != mapAsset.transform)
				{
					UnityEngine.Object.DestroyImmediate(child.gameObject);
				}
			}
		}
	}

	static void MissionSelectorShows(MissionLocationSelector selector, string label, bool prev, bool next)
	{
		Assert.Equal(label, selector.mapLabel.text);
		Assert.Equal(prev, selector.prevButton.activeSelf);
		Assert.Equal(next, selector.nextButton.activeSelf);
	}
}
