/*
 * Tests drive SceneTransitionManager through push, pop, pop-to, overlay and model replacement,
 * with Root standing in for each loaded scene root and Settle running frames until no transition
 * or popup action is under way. Each test starts with Fresh to close leftover popups, then checks
 * the navigation stack, the transitions the roots carry and the NAV events in
 * Ixdalor.Analytics.events. The stack is static state shared across tests, so each test first
 * pushes a known scene and often clears history, so that its assertions see only its own moves.
 * Where a root carries transitions, the move is asked first, the target root is built next, and
 * only then does Settle let the move finish.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static SceneTestHelpers;
using Scene = SceneRegistry.Scene;

// Scene navigation with history and transitions; navigation analytics.
public class SceneNavigationTests
{
	// A scene's typed root, showing the model it was given.
	class BoostRoot : SceneController<StoreBoostSceneModel>
	{
		/// <summary>
		/// Exposes the inherited model field, so a test can check which model instance the scene
		/// was handed.
		/// </summary>
		public StoreBoostSceneModel Model { get { return model; } }
	}

	/// <summary>
	/// Runs a move and waits for it to end, for moves whose target root the test does not need to
	/// build or inspect.
	/// </summary>
	static void Go(Action move)
	{
		move();
		Settle();
	}

	/// <summary>
	/// The top count entries of the navigation stack, top first, so an assertion can ignore
	/// whatever older entries lie below.
	/// </summary>
	static Scene[] Stack(int count)
	{
		return SceneTransitionManager.GetNavigationStack().GetRange(0, count).ToArray();
	}

	/// <summary>
	/// The exact JSON text of a NAV event; assertions compare whole strings, so key order and the
	/// lack of whitespace must match what is recorded. For example Nav("MainMenu", "MissionSelect",
	/// "push") gives fro MainMenu, to MissionSelect.
	/// </summary>
	static string Nav(string from, string to, string transition)
	{
		return "{\"evcl\":\"GAME\",\"evid\":\"NAV\",\"evpl\":{\"fro\":\"" + from + "\",\"to\":\"" + to + "\",\"transition\":\"" + transition + "\"}}";
	}

	[Fact]
	public void PushAndPopRunTheRootsTransitionsAndReportTheMoves()
	{
		Fresh();
		Go(() => SceneTransitionManager.PushToScene(Scene.Login));
		// Asked without settling: the MainMenu root must exist, with its slide child, while the
		// move is still running.
		SceneTransitionManager.PushToScene(Scene.MainMenu);
		Transform slide = null;
		SecondarySceneController menu = Root<SecondarySceneController>("MainMenu", go =>
		{
			SceneTransitionTranslate t = Child(go, "Slide").AddComponent<SceneTransitionTranslate>();
			t.amount = new Vector3(100, 0, 0);
			t.duration = 0.2f;
			slide = t.transform;
		});
		Assert.True(SceneTransitionManager.IsTransitioning());
		Settle();
		// Drops Login from history, so the stacks asserted below start at MainMenu.
		SceneTransitionManager.ClearHistory();
		// Once settled, the slide rests at its full 100-unit offset.
		Assert.Equal(new Vector3(100, 0, 0), slide.localPosition);

		SceneTransitionManager.PushToScene(Scene.MissionSelect);
		UIPanel panel = null;
		SecondarySceneController select = Root<SecondarySceneController>("MissionSelect", go =>
		{
			SceneTransitionUIPanelAlpha fade = Child(go, "Fade").AddComponent<SceneTransitionUIPanelAlpha>();
			fade.from = 1f;
			fade.to = 0.25f;
			fade.duration = 0.2f;
			panel = fade.gameObject.AddComponent<UIPanel>();
		});
		Settle();
		// The fade ends at its to value, 0.25, compared to 3 decimal places.
		Assert.Equal(0.25f, panel.alpha, 3);
		// The move destroyed the old root; Unity's == reports a destroyed object as null.
		Assert.True(menu == null);
		Assert.Equal(new[] { Scene.MissionSelect, Scene.MainMenu }, SceneTransitionManager.GetNavigationStack());
		Assert.Contains(Nav("MainMenu", "MissionSelect", "push"), Ixdalor.Analytics.events);

		// True because MainMenu lies below MissionSelect.
		Assert.True(SceneTransitionManager.PopScene());
		SecondarySceneController back = Root<SecondarySceneController>("MainMenu");
		Settle();
		Assert.True(select == null);
		Assert.Equal(new[] { Scene.MainMenu }, SceneTransitionManager.GetNavigationStack());
		// The pop must be the latest event, with from and to the other way round from the push.
		Assert.Equal(Nav("MissionSelect", "MainMenu", "pop"), Ixdalor.Analytics.events[Ixdalor.Analytics.events.Count - 1]);
		Destroy(back);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void APushedFromSlideReturnsReversedOnPopOnlyWhenReversible(bool reversible)
	{
		Fresh();
		Go(() => SceneTransitionManager.PushToScene(Scene.MainMenu));
		Go(() => SceneTransitionManager.PushToScene(Scene.Inbox));
		// Pops back to MainMenu, whose root is then built with a slide that plays only when the
		// scene is pushed from.
		SceneTransitionManager.PopScene();
		SceneTransitionTranslate slide = null;
		SecondarySceneController menu = Root<SecondarySceneController>("MainMenu", go =>
		{
			slide = Child(go, "Slide").AddComponent<SceneTransitionTranslate>();
			slide.playsWhen = SceneTransition.PlaysWhen.WhenBeingPushedFrom;
			slide.reversible = reversible;
			slide.amount = new Vector3(0, 80, 0);
			slide.duration = 0.2f;
		});
		// Highest y seen on any frame: only a reversed play on the pop moves the slide, and then
		// it passes 40, half its 80-unit amount.
		float highest = 0;
		Engine.RunUntil(() =>
		{
			highest = Math.Max(highest, slide.transform.localPosition.y);
			return !SceneTransitionManager.IsTransitioning();
		}, 10f);
		Assert.Equal(reversible, highest > 40);
		// Either way the slide ends back at rest.
		Assert.Equal(Vector3.zero, slide.transform.localPosition);
		Destroy(menu);
	}

	[Fact]
	public void HistoryKeepsEachSceneOnce()
	{
		Fresh();
		Go(() => SceneTransitionManager.PushToScene(Scene.MainMenu));
		SceneTransitionManager.ClearHistory();
		Go(() => SceneTransitionManager.PushToScene(Scene.MissionSelect));
		Go(() => SceneTransitionManager.PushToScene(Scene.CharacterPrep));
		Go(() => SceneTransitionManager.PushToScene(Scene.MissionSelect));
		// The second MissionSelect push moves it to the top instead of adding a copy, so each
		// scene appears once.
		Assert.Equal(new[] { Scene.MissionSelect, Scene.CharacterPrep, Scene.MainMenu }, SceneTransitionManager.GetNavigationStack());

		// The scene already on top: nothing moves.
		SceneTransitionManager.PushToScene(Scene.MissionSelect);
		Assert.False(SceneTransitionManager.IsTransitioning());

		// Not kept on history: the new scene takes the top's place.
		Go(() => SceneTransitionManager.PushToScene(Scene.Inbox, null, false));
		Assert.Equal(new[] { Scene.Inbox, Scene.CharacterPrep, Scene.MainMenu }, SceneTransitionManager.GetNavigationStack());

		// Pop to a scene below: what lay above it is gone; a scene not on the stack starts a new one.
		Go(() => SceneTransitionManager.PushToScene(Scene.Settings));
		Go(() => SceneTransitionManager.PopToScene(Scene.CharacterPrep));
		Assert.Equal(new[] { Scene.CharacterPrep, Scene.MainMenu }, SceneTransitionManager.GetNavigationStack());
		Go(() => SceneTransitionManager.PopToScene(Scene.Settings));
		Assert.Equal(new[] { Scene.Settings }, SceneTransitionManager.GetNavigationStack());

		// With no history Back leads to the default scene, and there it reports nothing to pop.
		Go(() => Assert.True(SceneTransitionManager.PopScene()));
		Assert.Equal(new[] { AppConfig.defaultScene }, SceneTransitionManager.GetNavigationStack());
		// At the default scene with no history, Back has nowhere to go.
		Assert.False(SceneTransitionManager.PopScene());
	}

	[Fact]
	public void ReplacementModelsAndOverlayKeepTheHistoryLinks()
	{
		Fresh();
		Go(() => SceneTransitionManager.PushToScene(Scene.MainMenu));
		SceneTransitionManager.ClearHistory();
		Go(() => SceneTransitionManager.PushToScene(Scene.StoreGacha));
		Go(() => SceneTransitionManager.PushToScene(Scene.Inbox));

		StoreBoostSceneModel replacement = new StoreBoostSceneModel();
		// Pops past Inbox to StoreGacha and hands StoreGacha a new model.
		SceneTransitionManager.PopToScene(Scene.StoreGacha, replacement);
		BoostRoot store = Root<BoostRoot>("StoreGacha");
		Settle();
		// The root must receive the very instance given to PopToScene.
		Assert.Same(replacement, store.Model);
		Assert.Equal(new[] { Scene.StoreGacha, Scene.MainMenu }, SceneTransitionManager.GetNavigationStack());

		StoreBoostSceneModel swapped = new StoreBoostSceneModel();
		SceneTransitionManager.ReplaceCurrentSceneModel(swapped);
		// The new model is stamped with the current scene, and the stack is left unchanged.
		Assert.Equal(Scene.StoreGacha, swapped._scene);
		Assert.Equal(new[] { Scene.StoreGacha, Scene.MainMenu }, SceneTransitionManager.GetNavigationStack());

		// An overlay leaves the root below alive, takes the top's place and is not reported.
		int reported = Ixdalor.Analytics.events.Count;
		SceneTransitionManager.OverlayScene(Scene.Settings);
		SecondarySceneController settings = Root<SecondarySceneController>("Settings");
		Settle();
		Assert.False(store == null);
		Assert.Equal(new[] { Scene.Settings, Scene.MainMenu }, SceneTransitionManager.GetNavigationStack());
		Assert.Equal(reported, Ixdalor.Analytics.events.Count);
		// Neither root is destroyed by a later move, so the test removes both.
		Destroy(store, settings);
	}

	[Fact]
	public void MovesAskedDuringATransitionOrUnderAPopupRunAfter()
	{
		Fresh();
		Go(() => SceneTransitionManager.PushToScene(Scene.MainMenu));
		SceneTransitionManager.ClearHistory();

		// Only the latest queued push survives.
		SceneTransitionManager.PushToScene(Scene.MissionSelect);
		SceneTransitionManager.PushToScene(Scene.Inbox);
		SceneTransitionManager.PushToScene(Scene.Settings);
		// MissionSelect's transition is running, so Inbox and Settings wait; the current scene
		// already reads MissionSelect.
		Assert.Equal(Scene.MissionSelect, SceneTransitionManager.GetCurrentScene());
		Settle();
		// Inbox was dropped when Settings was queued after it.
		Assert.Equal(new[] { Scene.Settings, Scene.MissionSelect, Scene.MainMenu }, SceneTransitionManager.GetNavigationStack());

		// A queued pop wins over a queued push.
		SceneTransitionManager.PushToScene(Scene.Inventory);
		SceneTransitionManager.PushToScene(Scene.GearDetail);
		// Inventory's push has started; the pop replaces the queued GearDetail push and takes
		// Inventory back off, so the stack ends as it was.
		SceneTransitionManager.PopScene();
		Settle();
		Assert.Equal(new[] { Scene.Settings, Scene.MissionSelect, Scene.MainMenu }, SceneTransitionManager.GetNavigationStack());

		// Under an open popup the move waits until the popup closes.
		LoadWaitPopupModel wait = new LoadWaitPopupModel();
		PopupManager.Show(wait);
		// Builds the popup's root so the shown popup registers and stays open.
		LoadWaitPopupController popup = Popup<LoadWaitPopupController>();
		SceneTransitionManager.PushToScene(Scene.Inbox);
		Engine.RunFrames(3);
		Assert.False(SceneTransitionManager.IsTransitioning());
		Assert.Equal(Scene.Settings, SceneTransitionManager.GetCurrentScene());
		// Finishing the load lets the popup close, and the waiting push to Inbox then runs.
		wait.LoadingComplete();
		Assert.True(Engine.RunUntil(() => SceneTransitionManager.GetCurrentScene() == Scene.Inbox, 10f));
		Settle();
		Assert.True(popup == null);
		Assert.Equal(new[] { Scene.Inbox, Scene.Settings }, Stack(2));
	}
}
