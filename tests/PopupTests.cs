/*
 * Tests popups and the loading overlay by standing in for the popup scenes. Each test clears what
 * earlier tests left with Fresh, shows a model through PopupManager, then builds the root the
 * scene would load with Popup<T>, a camera beside the controller. It assigns the controller's
 * widgets and runs Engine.Frame so the controller's Start fills them from the model.
 * PopupManager's count, current model and queue are static and carry over between tests, so the
 * asserts compare against counts read after Fresh.
 */
using System;
using UnityEngine;
using Xunit;
using static SceneTestHelpers;
using Scene = SceneRegistry.Scene;

// Popups and the loading overlay.
public class PopupTests
{
	/// <summary>
	/// Adds a child object named name under parent and puts a UILabel on it.
	/// </summary>
	static UILabel Label(GameObject parent, string name)
	{
		return Child(parent, name).AddComponent<UILabel>();
	}

	/// <summary>
	/// Shows the model and builds the standard popup scene's root with the widgets its Start reads.
	/// </summary>
	static T ShowStandard<T>(StandardPopupDataModel model, Action<T> more = null) where T : StandardPopupController
	{
		PopupManager.Show(model);
		// The root is made only after Show, as a scene load would be, and its widgets must be
		// assigned before the frame at the end runs Start.
		T pc = Popup<T>();
		GameObject go = pc.gameObject;
		pc.title = Label(go, "Title");
		pc.message = Label(go, "Message");
		pc.leftButton = Child(go, "Left");
		pc.leftLabel = Label(pc.leftButton, "Label");
		pc.rightButton = Child(go, "Right");
		// The right button starts off centre at x 120, so a one-button popup's move to x 0 can be
		// seen.
		pc.rightButton.transform.localPosition = new Vector3(120, -40, 0);
		pc.rightLabel = Label(pc.rightButton, "Label");
		pc.frameRoot = Child(go, "Frame").transform;
		pc.overlay = Child(go, "Overlay").AddComponent<UISprite>();
		pc.outLine = Child(go, "OutLine").AddComponent<UISprite>();
		pc.scrollBarBack = Child(go, "Back").AddComponent<UISprite>();
		pc.scrollBarFore = Child(go, "Fore").AddComponent<UISprite>();
		// Lets a test add widgets that only a subclass reads, such as an image, before Start runs.
		if (more != null)
		{
			more(pc);
		}
		Engine.Frame();
		return pc;
	}

	[Fact]
	public void StandardPopupShowsItsModelAndRunsTheActionAfterClosing()
	{
		Fresh();
		int open = PopupManager.PopupCount;
		bool okRan = false;
		StandardPopupDataModel model = StandardPopupDataModel.CancelOk("게임 종료", "정말로?", () =>
		{
			okRan = true;
			// The count being back to its value before Show shows the action runs only after the
			// popup has left the manager.
			Assert.Equal(open, PopupManager.PopupCount);
		});
		StandardPopupController pc = ShowStandard<StandardPopupController>(model);
		Assert.Same(model, PopupManager.CurrentPopupDM);
		// The popup camera's depth is the model id plus 10: id 3 gives depth 13.
		Assert.Equal(model.id + 10, pc.GetComponent<Camera>().depth);
		Assert.Equal("게임 종료", pc.title.text);
		Assert.Equal("정말로?", pc.message.text);
		Assert.Equal("취소", pc.leftLabel.text);
		Assert.Equal("확인", pc.rightLabel.text);
		Assert.True(pc.leftButton.activeSelf);

		pc.OnRightButton();
		Engine.Frame();
		Assert.True(okRan);
		// Unity's == reports a destroyed object as null, so this shows the close destroyed the
		// root.
		Assert.True(pc == null);
	}

	[Fact]
	public void OneButtonTexturedPopupCentresItsButtonAndIgnoresTheLeftOne()
	{
		Fresh();
		Texture2D picture = new Texture2D(4, 4);
		int oks = 0;
		TexturedPopupSceneModel model = TexturedPopupSceneModel.OkWithTexture(picture, "보상", "받았습니다", () => oks++);
		TexturedPopupSceneController pc = ShowStandard<TexturedPopupSceneController>(model, p => p.image = Child(p.gameObject, "Image").AddComponent<UITexture>());
		Assert.Same(picture, pc.image.mainTexture);
		Assert.False(pc.leftButton.activeSelf);
		Assert.Equal(new Vector3(0, -40, 0), pc.rightButton.transform.localPosition);

		// The left button is hidden for a one-button popup, and pressing it anyway leaves the
		// popup open.
		pc.OnLeftButton();
		Assert.Same(model, PopupManager.CurrentPopupDM);
		pc.OnRightButton();
		Engine.Frame();
		Assert.Equal(1, oks);
		Assert.True(pc == null);
	}

	[Fact]
	public void OneShowOrHideRunsAtATimeAndTheRestWaitInOrder()
	{
		Fresh();
		int open = PopupManager.PopupCount;
		PopupController.Model a = new PopupController.Model { scene = Scene.RateUs };
		PopupController.Model b = new PopupController.Model { scene = Scene.RateUs };
		PopupManager.Show(a);
		PopupManager.Show(b);
		// While a is still loading, b waits in the queue and is not yet counted.
		Assert.Equal(open + 1, PopupManager.PopupCount);
		// Making a's root ends its show, which starts b's and makes b the current model.
		PopupController pa = Popup<PopupController>();
		Assert.Same(a, pa.sceneModel);
		Assert.Same(b, PopupManager.CurrentPopupDM);
		PopupController pb = Popup<PopupController>();
		Assert.Same(b, pb.sceneModel);

		// A hide asked while a popup loads waits for it.
		PopupController.Model c = new PopupController.Model { scene = Scene.RateUs };
		PopupManager.Show(c);
		PopupManager.Hide(a);
		// a, b and c are all counted while c loads and the hide of a waits.
		Assert.Equal(open + 3, PopupManager.PopupCount);
		PopupController pc = Popup<PopupController>();
		// Once c's root exists the queued hide of a runs, bringing the count down by one.
		Assert.Equal(open + 2, PopupManager.PopupCount);
		Assert.Same(c, PopupManager.CurrentPopupDM);
		Engine.Frame();
		Assert.True(pa == null);

		// Hiding all while one still loads returns, and they all go once it has come.
		PopupController.Model d = new PopupController.Model { scene = Scene.RateUs };
		PopupManager.Show(d);
		PopupManager.HideAllPopups();
		// HideAllPopups returns at once while d loads, so b, c and d are still counted.
		Assert.Equal(open + 3, PopupManager.PopupCount);
		PopupController pd = Popup<PopupController>();
		Engine.Frame();
		Assert.Equal(0, PopupManager.PopupCount);
		Assert.True(pb == null && pc == null && pd == null);

		// A popup whose root holds no camera registers above the one open.
		PopupController.Model e = new PopupController.Model { scene = Scene.RateUs };
		PopupController.Model f = new PopupController.Model { scene = Scene.RateUs };
		PopupManager.Show(e);
		Popup<PopupController>();
		PopupManager.Show(f);
		// A controller on an object with no Camera still completes the show: nothing is left
		// acting and f is current.
		new GameObject("NoCamera").AddComponent<PopupController>();
		Assert.False(PopupManager.Acting);
		Assert.Same(f, PopupManager.CurrentPopupDM);
	}

	// A web view shown before its native view exists appears once made, and hiding it gives back the frame rate it had.
	[Fact]
	public void AWebViewShownBeforeItIsMadeAppearsAndHidingRestoresTheFrameRate()
	{
		// A known rate, so the value restored on hiding can be checked.
		Application.targetFrameRate = 60;
		WebView_NGUI view = new GameObject("WebView").AddComponent<WebView_NGUI>();
		// The end-of-transition message arrives before the native view exists, and the next frame
		// shows it at slowFramerate.
		view.BroadcastMessage(SceneTransitionManager.kEndTransitionIn, SendMessageOptions.DontRequireReceiver);
		Engine.Frame();
		Assert.True(view.WebView.visibility);
		Assert.Equal(view.slowFramerate, Application.targetFrameRate);
		view.BroadcastMessage(SceneTransitionManager.kBeginTransitionOut, SendMessageOptions.DontRequireReceiver);
		Assert.False(view.WebView.visibility);
		Assert.Equal(60, Application.targetFrameRate);
		Destroy(view);
	}

	/// <summary>
	/// Cost is 100 in every case. A balance of 100 offers confirm. A balance of 50 with a second
	/// action offers the purchase of more. A balance of 50 without one hides the right button,
	/// centres the left one and runs nothing on close.
	/// </summary>
	[Theory]
	[InlineData(100, true, "구매 확인", "확인", "confirm")]
	[InlineData(50, true, "크레딧 불충분", "추가 구입", "second")]
	[InlineData(50, false, "크레딧 불충분", null, null)]
	public void ConfirmationPopupOffersMoreWhenTheBalanceIsShort(int balance, bool second, string title, string rightLabel, string ran)
	{
		Fresh();
		string result = null;
		ConfirmationPopupDataModel model = new ConfirmationPopupDataModel("크레딧", 7, balance, 100,
			() => result = "confirm", second ? () => result = "second" : (Action)null);
		PopupManager.Show(model);
		ConfirmationPopupSceneController pc = Popup<ConfirmationPopupSceneController>();
		GameObject go = pc.gameObject;
		pc.TitleLabel = Label(go, "Title");
		pc.NameLabel = Label(go, "Name");
		pc.BalanceLabel = Label(go, "Balance");
		pc.CostLabel = Label(go, "Cost");
		pc.Icons = new GameObject[0];
		pc.RightButton = Child(go, "Right");
		UILabel right = Label(pc.RightButton, "Label");
		pc.LeftButton = Child(go, "Left");
		// Off centre at x -120, so the centring in the third case can be seen.
		pc.LeftButton.transform.localPosition = new Vector3(-120, -40, 0);
		Engine.Frame();

		Assert.Equal(title, pc.TitleLabel.text);
		Assert.Equal(balance.ToString(), pc.BalanceLabel.text);
		Assert.Equal(rightLabel != null, pc.RightButton.activeSelf);
		if (rightLabel != null)
		{
			Assert.Equal(rightLabel, right.text);
			pc.OnPurchaseButton();
		}
		else
		{
			Assert.Equal(new Vector3(0, -40, 0), pc.LeftButton.transform.localPosition);
			pc.OnCloseButton();
		}
		Engine.Frame();
		Assert.Equal(ran, result);
		Assert.True(pc == null);
	}

	[Fact]
	public void LoadingOverlayStaysWhileAnyIdIsOpenAndAcceptsOneController()
	{
		Fresh();
		// Drops loading ids left by earlier tests so ShouldBlockInput starts false.
		LoadingPopupManager.RemoveAllLoadingPopups();
		int first = LoadingPopupManager.Show(0f, "장비 판매 중...");
		int second = LoadingPopupManager.Show();
		Assert.True(LoadingPopupManager.ShouldBlockInput);
		LoadingPopupController overlay = new GameObject("LoadingPopup").AddComponent<LoadingPopupController>();
		// Only one overlay controller is kept; the second is destroyed on the next frame.
		LoadingPopupController another = new GameObject("LoadingPopup").AddComponent<LoadingPopupController>();
		Engine.Frame();
		Assert.True(another == null);

		// The overlay stays while the second id is still open.
		LoadingPopupManager.Hide(first);
		Engine.Frame();
		Assert.True(LoadingPopupManager.ShouldBlockInput);
		Assert.False(overlay == null);
		LoadingPopupManager.Hide(second);
		Engine.Frame();
		Assert.False(LoadingPopupManager.ShouldBlockInput);
		Assert.True(overlay == null);

		// Hidden before its delay: an overlay scene that still arrives is refused.
		LoadingPopupManager.Hide(LoadingPopupManager.Show(1f, string.Empty));
		LoadingPopupController late = new GameObject("LoadingPopup").AddComponent<LoadingPopupController>();
		Engine.Frame();
		Assert.True(late == null);
	}
}
