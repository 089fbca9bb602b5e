using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;
using static SceneTestHelpers;

// Connecting the account sends the token (/FB/Connect) and brings the reward to the inbox; inviting sends the
// chosen friends (/FB/Invite).
[Collection("Game")]
public class FacebookTests
{
	class Runner : MonoBehaviour
	{
	}

	[Fact]
	public void ConnectingSendsTheTokenAndThanksThePlayerWithAGift()
	{
		Settle();
		ServerStandIn.Server server = GameFixture.Server;
		int connects = server.Requests.Count(r => r == "/FB/Connect");
		int gifts = UserProfileManager.Instance.UserProfile.GiftInbox.Count, credits = UserProfileManager.Instance.UserProfile.GetCurrencyCount("credits");
		Runner runner = new GameObject("FacebookUpgrade").AddComponent<Runner>();
		bool done = false;
		runner.StartCoroutine(Run(FacebookUpgradeHelper.AttemptFacebookUpgrade(), () => done = true));
		Assert.True(Engine.RunUntil(() => done, 20f));

		Assert.Equal(connects + 1, server.Requests.Count(r => r == "/FB/Connect"));
		Assert.True(FB.IsLoggedIn);
		Assert.Equal(FB.AccessToken, server.FacebookToken);
		// The "fbLogin" reward waits in the inbox, to be claimed like any gift.
		ThriftProtocol.UserProfile profile = UserProfileManager.Instance.UserProfile;
		Assert.Equal(gifts + 1, profile.GiftInbox.Count);
		Assert.Contains(profile.GiftInbox.Values, g => g.ItemId == 103 && g.Quantity == 1000);
		Assert.Equal(credits, profile.GetCurrencyCount("credits"));
		StandardPopupDataModel thanks = PopupManager.CurrentPopupDM as StandardPopupDataModel;
		Assert.NotNull(thanks);
		Assert.Equal("Thank you!", thanks.title);
		PopupController popup = Popup<PopupController>();
		Settle();
		popup.Close();
		Settle();
		Destroy(runner);
	}

	static IEnumerator Run(IEnumerator routine, System.Action after)
	{
		yield return routine;
		after();
	}

	static int Sent()
	{
		return Ixdalor.Analytics.gameEvents.Count(e => e[0] == "NUUFBREQSENT");
	}

	[Fact]
	public void InvitingSendsTheChosenFriendsOncePerSecond()
	{
		Settle();
		ServerStandIn.Server server = GameFixture.Server;
		FB.Login("email", result => { });
		FacebookInviteButtonController button = new GameObject("Invite").AddComponent<FacebookInviteButtonController>();
		int invites = server.Requests.Count(r => r == "/FB/Invite");
		int events = Sent();
		// The button takes no press in the first second (its last press counts from 0).
		Engine.RunUntil(() => Time.realtimeSinceStartup > 1.1f, 5f);
		button.OnFacebookInvite();
		// A second press within a second sends nothing.
		button.OnFacebookInvite();
		// Each friend is reported once the server has answered.
		Assert.True(Engine.RunUntil(() => Sent() == events + FB.TestFriends.Length, 20f));
		Assert.Superset(FB.TestFriends.ToHashSet(), server.Invited.ToHashSet());
		Assert.False(Engine.RunUntil(() => server.Requests.Count(r => r == "/FB/Invite") > invites + 1, 1f));
		Assert.Equal(invites + 1, server.Requests.Count(r => r == "/FB/Invite"));
		Destroy(button);
	}
}
