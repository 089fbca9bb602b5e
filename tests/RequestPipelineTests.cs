/*
 * Integration tests that send real requests through SessionManager to GameFixture.Server and check
 * how GameRequest handles success, server error codes and network failures. Each helper registers
 * a callback that records into an Answer, and Wait runs the Engine until that callback fires. The
 * tests check popups and callback timing through ServerTest, and each ends with
 * ServerTest.AssertUsable. Being in the "Game" collection, they run one at a time over the same
 * singletons and server.
 */
using System;
using ThriftProtocol;
using ThriftProtocol.Debug;
using UnityEngine;
using Xunit;

// The request pipeline and the server's error codes, as GameRequest handles them.
[Collection("Game")]
public class RequestPipelineTests
{
	/// <summary>
	/// called tells "no callback yet" apart from a callback whose error is null, which means
	/// success.
	/// </summary>
	class Answer
	{
		public bool called;
		public ThriftProtocol.Error error;
	}

	/// <summary>
	/// Asks the server to answer with the given code. For BankError it attaches parameters, so the
	/// bank test can see 42 arrive in the callback.
	/// </summary>
	static Answer Simulate(ErrorCode code, string text = "simulated")
	{
		Answer answer = new Answer();
		ThriftProtocol.Error error = new ThriftProtocol.Error(code, text);
		if (code == ErrorCode.BankError)
		{
			error.BankErrorParams = new BankErrorParams();
			error.BankErrorParams.IxdalorErrorCode = 42;
			error.BankErrorParams.IxdalorErrorMsg = "declined";
		}
		SessionManager.Instance.DebugSimulateError(error, (e, response) =>
		{
			answer.called = true;
			answer.error = e;
		});
		return answer;
	}

	/// <summary>
	/// Negative amounts take credits away. Tests pair +n with -n so the shared balance ends where
	/// it began.
	/// </summary>
	static Answer GiveCredits(int amount)
	{
		Answer answer = new Answer();
		ChangeCurrencyRequest request = new ChangeCurrencyRequest();
		request.CurrencyName = "credits";
		request.Amount = amount;
		SessionManager.Instance.DebugGiveCurrency(request, (e, response) =>
		{
			answer.called = true;
			answer.error = e;
		});
		return answer;
	}

	static int Credits
	{
		get { return UserProfileManager.Instance.UserProfile.GetCurrencyCount("credits"); }
	}

	/// <summary>
	/// Runs the Engine until the callback fires, with a limit of 20, and fails with "no callback"
	/// otherwise.
	/// </summary>
	static void Wait(Answer answer)
	{
		Assert.True(Engine.RunUntil(() => answer.called, 20f), "no callback");
	}

	[Fact]
	public void RequestsGoOneAtATimeInTheOrderSent()
	{
		int asked = ServerTest.Asked("/Debug/ChangeCurrency");
		int credits = Credits;
		int sentWhenFirstAnswered = -1;
		ChangeCurrencyRequest request = new ChangeCurrencyRequest();
		request.CurrencyName = "credits";
		request.Amount = 7;
		SessionManager.Instance.DebugGiveCurrency(request, (e, response) =>
		{
			// The count taken inside the first callback is asked + 1, which shows the second
			// request had not been sent yet.
			sentWhenFirstAnswered = ServerTest.Asked("/Debug/ChangeCurrency");
			Assert.Equal(credits + 7, Credits);
		});
		Answer second = GiveCredits(-7);
		// The first request is still held as the current request right after both are queued.
		Assert.NotNull(ServerTest.Queue.CurrentRequest);
		Wait(second);
		Assert.Equal(asked + 1, sentWhenFirstAnswered);
		Assert.Equal(asked + 2, ServerTest.Asked("/Debug/ChangeCurrency"));
		Assert.Null(second.error);
		Assert.Equal(credits, Credits);
		ServerTest.AssertUsable();
	}

	[Fact]
	public void UpdateDataModelLoadsTheNewModelAndRetriesTheRequestWithItsHash()
	{
		ServerStandIn.Server server = GameFixture.Server;
		long version = DataModelManager.Instance.DataModel.Version;
		int asked = ServerTest.Asked("/Debug/SimulateError");
		Answer answer = Simulate(ErrorCode.UpdateDataModel);
		Wait(answer);
		Assert.Null(answer.error);
		// Two hits on the same path: the original request, then the retry after the new model
		// loaded. The model is fetched once, by the server's version.
		Assert.Equal(asked + 2, ServerTest.Asked("/Debug/SimulateError"));
		Assert.Equal(1, ServerTest.Asked("/DataModel/" + server.DataModel.Version));
		Assert.Equal(version + 1, DataModelManager.Instance.DataModel.Version);
		Assert.Equal(server.DataModelHash, DataModelManager.Instance.DataModel.Md5Hash);
		// Later requests carry the new hash too.
		Wait(GiveCredits(0));
		ServerTest.AssertUsable();
	}

	[Fact]
	public void SessionExpiredAsksToLogInAndOnOkLogsInAgainThenCallsBack()
	{
		ClientInventory inventory = SessionManager.Inventory;
		Answer answer = Simulate(ErrorCode.SessionExpired);
		StandardPopupController popup = ServerTest.ShowPopup();
		Assert.Equal("Session Expired", popup.title.text);
		// The callback is held back until the popup's OK is pressed.
		Assert.False(answer.called);

		ServerTest.Press(popup);
		Assert.Equal(ErrorCode.SessionExpired, answer.error.ErrorCode);
		// A new inventory object shows that a fresh login completed.
		Assert.True(Engine.RunUntil(() => SessionManager.Inventory != inventory, 20f));
		Assert.Equal(SceneRegistry.Scene.MainMenu, SceneTransitionManager.GetCurrentScene());
		ServerTest.AssertUsable();
	}

	[Fact]
	public void AnUnknownCodeShowsOutOfSyncAndOnOkRestartsTheSession()
	{
		ClientInventory inventory = SessionManager.Inventory;
		Answer answer = Simulate(ErrorCode.NotEnoughEnergy);
		StandardPopupController popup = ServerTest.ShowPopup();
		Assert.Equal("데이터 싱크 오류", popup.title.text);
		Assert.Equal("[Code: NotEnoughEnergy]: simulated", popup.message.text);
		// Unlike SessionExpired, the callback has already run before OK is pressed, while the
		// request still holds the queue.
		Assert.Equal(ErrorCode.NotEnoughEnergy, answer.error.ErrorCode);
		Assert.NotNull(ServerTest.Queue.CurrentRequest);

		ServerTest.Press(popup);
		Assert.True(Engine.RunUntil(() => SessionManager.Inventory != inventory, 20f));
		ServerTest.AssertUsable();
	}

	[Theory]
	[InlineData(ErrorCode.MaintenanceMessage, "서비스 점검 중입니다")]
	[InlineData(ErrorCode.BinaryUpdate, "New Version Available!")]
	public void MaintenanceAndBinaryUpdateCallBackAndShowTheirQuitPopup(ErrorCode code, string title)
	{
		Answer answer = Simulate(code, "come back later");
		StandardPopupController popup = ServerTest.ShowPopup();
		Assert.Equal(code, answer.error.ErrorCode);
		Assert.Equal(title, popup.title.text);
		Assert.Equal("come back later", popup.message.text);
		// The queue stays held: the OK button quits the game.
		Assert.NotNull(ServerTest.Queue.CurrentRequest);
		ServerTest.Press(popup);
		// Pressing OK does not free the queue here, so the test clears it to leave later tests
		// able to send.
		ServerTest.Queue.ClearRequestQueue();
		ServerTest.AssertUsable();
	}

	[Fact]
	public void ABankErrorCallsBackWithoutAPopupAndTheQueueMovesOn()
	{
		Answer answer = Simulate(ErrorCode.BankError);
		Answer next = GiveCredits(0);
		Wait(next);
		Assert.Equal(ErrorCode.BankError, answer.error.ErrorCode);
		Assert.Equal(42, answer.error.BankErrorParams.IxdalorErrorCode);
		Assert.Null(next.error);
		ServerTest.AssertUsable();
	}

	[Fact]
	public void AFatalNetworkErrorAsksToRetryAndRetriesTheSameRequest()
	{
		int credits = Credits;
		// With the server stopped, the request fails at the network level. Restarting before
		// pressing the retry button lets the same request succeed and add the 3 credits.
		GameFixture.Server.Stop();
		Answer answer = GiveCredits(3);
		StandardPopupController popup = ServerTest.ShowPopup();
		Assert.Equal("재시도", popup.rightLabel.text);
		Assert.False(answer.called);
		GameFixture.Server.Start();

		ServerTest.Press(popup);
		Wait(answer);
		Assert.Null(answer.error);
		Assert.Equal(credits + 3, Credits);
		Wait(GiveCredits(-3));
		ServerTest.AssertUsable();
	}

	[Fact]
	public void ANonFatalNetworkErrorCallsBackNotifiesAndMovesOn()
	{
		string url = AppConfig.gameServer;
		// Points the client at an unreachable port for the FacebookConnect call only. Restoring
		// the address right after the call lets the queued GiveCredits reach the server.
		AppConfig.gameServer = "http://127.0.0.1:1";
		bool called = false;
		ThriftProtocol.Error error = null;
		FacebookConnectRequest request = new FacebookConnectRequest();
		request.AccessToken = "token";
		SessionManager.Instance.FacebookConnect(request, (e, response) =>
		{
			called = true;
			error = e;
		});
		AppConfig.gameServer = url;
		Answer next = GiveCredits(0);
		StandardPopupController popup = ServerTest.ShowPopup();
		Assert.True(called);
		Assert.Equal(ErrorCode.Communication, error.ErrorCode);
		Assert.Equal("확인", popup.rightLabel.text);
		// The next request waits until the notice popup is dismissed, even though the failed call
		// already got its Communication error.
		Assert.False(next.called);

		ServerTest.Press(popup);
		Wait(next);
		Assert.Null(next.error);
		ServerTest.AssertUsable();
	}
}
