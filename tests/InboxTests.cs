using System.Collections.Generic;
using System.Linq;
using ThriftProtocol;
using UnityEngine;
using Xunit;
using static SceneTestHelpers;

// A gift added with /Debug/AddGift is listed by the inbox and, claimed, leaves it and reaches the wallet.
[Collection("Game")]
public class InboxTests
{
	static Gift AddGift(string text, int quantity)
	{
		Gift gift = new Gift();
		gift.DescriptionText = text;
		gift.MessageText = "From the tests";
		gift.ItemType = ItemType.Currency;
		gift.ItemId = 103;
		gift.Quantity = quantity;
		bool added = false;
		// The flag is set only when the callback has no error, so a failed add leaves it false and
		// the assert below fails after 20 seconds.
		SessionManager.Instance.DebugAddGift(gift, (err, response) => added = err == null);
		Assert.True(Engine.RunUntil(() => added, 20f));
		return gift;
	}

	// The inbox screen as its scene holds it: the pooled table in a panel, a row prefab and the top HUD.
	static InboxSceneController Screen(out GameObject row)
	{
		// Built inactive, so its components stay asleep until its labels are set;
		// PersistentSceneObjects receives it as a prefab below.
		GameObject hud = new GameObject("TopHUD");
		hud.SetActive(false);
		hud.AddComponent<TopHUDController>();
		hud.GetComponent<TopHUDController>().heading = hud.AddComponent<UILabel>();
		hud.GetComponent<TopHUDController>().subHeading = new GameObject("sub", typeof(UILabel)).GetComponent<UILabel>();
		// The row template stays inactive and is never under the table, so Rows never counts it.
		row = new GameObject("GiftRow", typeof(UIWidget));
		row.GetComponent<UIWidget>().height = 80;
		InboxItemController item = row.AddComponent<InboxItemController>();
		item.descriptionLabel = Child(row, "Description").AddComponent<UILabel>();
		item.messageLabel = Child(row, "Message").AddComponent<UILabel>();
		item.quantityLabel = Child(row, "Quantity").AddComponent<UILabel>();
		row.SetActive(false);

		SceneTransitionManager.PushToScene(SceneRegistry.Scene.Inbox);
		PersistentSceneObjects persistent = null;
		// The callback leaves the root inactive, so the table, scroll view and placeholder can
		// still be set before the caller activates it.
		InboxSceneController screen = Root<InboxSceneController>("Inbox", go =>
		{
			go.SetActive(false);
			persistent = go.AddComponent<PersistentSceneObjects>();
			persistent.persistentObjects = new List<PersistentSceneObject> { new PersistentSceneObject { prefab = hud, parentObject = go } };
		});
		screen.StandardGiftPrefab = row;
		GameObject panel = Child(screen.gameObject, "Panel");
		panel.AddComponent<UIPanel>();
		screen.Table = Child(panel, "Table").AddComponent<UIPoolTable>();
		screen.ScrollView = panel.AddComponent<UIScrollView>();
		screen.ScrollContainer = Child(screen.gameObject, "Container").AddComponent<UIWidget>();
		screen.EmptyInboxItem = Child(screen.gameObject, "Empty");
		return screen;
	}

	static InboxItemController[] Rows(InboxSceneController screen)
	{
		// By default GetComponentsInChildren skips inactive objects, so pooled rows that have been
		// switched off are not counted.
		return screen.Table.GetComponentsInChildren<InboxItemController>();
	}

	[Fact]
	public void AnAddedGiftIsListedAndClaimedIntoTheWallet()
	{
		Settle();
		ServerStandIn.Server server = GameFixture.Server;
		UserProfile profile = UserProfileManager.Instance.UserProfile;
		int credits = profile.GetCurrencyCount("credits");
		AddGift("Inbox test gift", 250);
		Assert.Contains(UserProfileManager.Instance.UserProfile.GiftInbox.Values, g => g.DescriptionText == "Inbox test gift");

		GameObject row;
		InboxSceneController screen = Screen(out row);
		screen.gameObject.SetActive(true);
		Settle();
		Engine.RunFrames(2);
		// Single fails if the gift is listed twice or not at all.
		InboxItemController mine = Rows(screen).Single(r => r.descriptionLabel.text == "Inbox test gift");
		Assert.Equal("x250", mine.quantityLabel.text);
		Assert.Equal(UserProfileManager.Instance.UserProfile.GiftInbox.Count, Rows(screen).Length);
		// Unity's == reports a destroyed object as null, so this expects the placeholder to be
		// removed once rows exist.
		Assert.True(screen.EmptyInboxItem == null);

		// Two presses in a row must still send exactly one claim request.
		int claims = server.Requests.Count(r => r == "/Gift/ClaimOne");
		mine.OnClaim();
		mine.OnClaim();
		Assert.True(Engine.RunUntil(() => UserProfileManager.Instance.UserProfile.GiftInbox.Values.All(g => g.DescriptionText != "Inbox test gift"), 20f));
		Engine.RunFrames(2);
		Assert.Equal(claims + 1, server.Requests.Count(r => r == "/Gift/ClaimOne"));
		// The credit count taken before the gift was added must rise by exactly the gift's
		// quantity.
		Assert.Equal(credits + 250, UserProfileManager.Instance.UserProfile.GetCurrencyCount("credits"));
		Assert.DoesNotContain(server.Profile.GiftInbox.Values, g => g.DescriptionText == "Inbox test gift");
		Assert.DoesNotContain(Rows(screen), r => r.descriptionLabel.text == "Inbox test gift");
		// Destroy takes components, so the row is passed by its transform.
		Destroy(screen, row.transform);
	}

	[Fact]
	public void AnEmptyInboxKeepsItsPlaceholder()
	{
		Settle();
		// Claim what other tests left, so the inbox is empty.
		foreach (string id in UserProfileManager.Instance.UserProfile.GiftInbox.Keys.ToList())
		{
			bool claimed = false;
			ClaimGiftRequest request = new ClaimGiftRequest();
			request.GiftId = id;
			SessionManager.Instance.ClaimGift(request, (err, response) => claimed = true);
			Assert.True(Engine.RunUntil(() => claimed, 20f));
		}
		GameObject row;
		InboxSceneController screen = Screen(out row);
		screen.gameObject.SetActive(true);
		Settle();
		Engine.RunFrames(2);
		Assert.True(screen.EmptyInboxItem != null);
		Assert.Empty(Rows(screen));
		Destroy(screen, row.transform);
	}
}
