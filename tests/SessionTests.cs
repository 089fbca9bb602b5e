using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Connect retry after a failed login.
[Collection("Game")]
public class SessionTests
{
	[Fact]
	public void AFailedLoginShowsTheErrorPopupWaitsAndLogsInOnTheRetry()
	{
		int logins = ServerTest.Asked("/Login");
		ClientInventory inventory = SessionManager.Inventory;
		GameFixture.Server.FailLogins = 1;
		Singleton<StartupManager>.Instance.Restart();

		StandardPopupController popup = ServerTest.ShowPopup();
		Assert.True(AssetBundleDownloadError.Instance.showingErrorPopup);
		Assert.Equal("재시도", popup.rightLabel.text);
		Engine.RunFrames(20);
		Assert.Equal(logins + 1, ServerTest.Asked("/Login"));

		ServerTest.Press(popup);
		Assert.False(AssetBundleDownloadError.Instance.showingErrorPopup);
		Assert.True(Engine.RunUntil(() => SessionManager.Inventory != inventory, 20f));
		Assert.Equal(logins + 2, ServerTest.Asked("/Login"));
		Assert.Equal("/Login/Authorize", GameFixture.Server.Requests.Last());
		ServerTest.AssertUsable();
	}

	[Fact]
	public void ALoginThatCannotReachTheServerRetriesOnceThePopupIsClosed()
	{
		ClientInventory inventory = SessionManager.Inventory;
		GameFixture.Server.Stop();
		Singleton<StartupManager>.Instance.Restart();
		StandardPopupController popup = ServerTest.ShowPopup();
		GameFixture.Server.Start();
		int logins = ServerTest.Asked("/Login");

		ServerTest.Press(popup);
		Assert.True(Engine.RunUntil(() => SessionManager.Inventory != inventory, 20f));
		Assert.Equal(logins + 1, ServerTest.Asked("/Login"));
		ServerTest.AssertUsable();
	}
}

// Plays the popup scenes' part for the server-backed tests and reads the stand-in's log.
static class ServerTest
{
	public static int Asked(string path)
	{
		lock (GameFixture.Server)
		{
			return GameFixture.Server.Requests.Count(r => r == path);
		}
	}

	public static GameRequestQueue Queue
	{
		get
		{
			FieldInfo queue = typeof(SessionManager).GetField("requestQueue", BindingFlags.NonPublic | BindingFlags.Instance);
			return (GameRequestQueue)queue.GetValue(SessionManager.Instance);
		}
	}

	/// <summary>
	/// Waits for a standard popup to be shown, then does what its scene would: a root with a camera and
	/// the StandardPopupController with the widgets it reads (Awake registers it, Start fills it).
	/// </summary>
	public static StandardPopupController ShowPopup()
	{
		Assert.True(Engine.RunUntil(() => PopupManager.Acting && PopupManager.CurrentPopupDM is StandardPopupDataModel, 20f), "no popup shown");
		StandardPopupController popup = SceneTestHelpers.Popup<StandardPopupController>();
		GameObject go = popup.gameObject;
		popup.title = Widget<UILabel>(go, "Title");
		popup.message = Widget<UILabel>(go, "Message");
		popup.leftLabel = Widget<UILabel>(go, "LeftButton");
		popup.leftButton = popup.leftLabel.gameObject;
		popup.rightLabel = Widget<UILabel>(go, "RightButton");
		popup.rightButton = popup.rightLabel.gameObject;
		popup.frameRoot = SceneTestHelpers.Child(go, "Frame").transform;
		popup.overlay = Widget<UISprite>(go, "Overlay");
		popup.outLine = Widget<UISprite>(go, "OutLine");
		popup.scrollBarBack = Widget<UISprite>(go, "ScrollBarBack");
		popup.scrollBarFore = Widget<UISprite>(go, "ScrollBarFore");
		Engine.RunFrames(1);
		Assert.False(PopupManager.Acting);
		return popup;
	}

	public static T Widget<T>(GameObject parent, string name) where T : Component
	{
		return SceneTestHelpers.Child(parent, name).AddComponent<T>();
	}

	/// <summary>The popup's one (right) button.</summary>
	public static void Press(StandardPopupController popup)
	{
		popup.OnRightButton();
		Engine.RunFrames(1);
	}

	/// <summary>No popup left, no request in flight, no scene move under way.</summary>
	public static void AssertUsable()
	{
		SceneTestHelpers.Settle();
		Assert.Equal(0, PopupManager.PopupCount);
		Assert.Null(Queue.CurrentRequest);
	}
}
