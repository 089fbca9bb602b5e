/*
 * Runs the gacha flow against the game fixture's server. It tops up credits when needed, buys
 * offer 1 through the buy controller and confirmation popup, and waits for a new gear id in the
 * profile. It then wires a reveal scene and review phase by hand to check that the won gear is
 * laid out and the bonus popup follows. Other tests check that an unpaid premium spin is refused
 * without changes, and exercise GachaHelper's time windows, step-up order and claim limits
 * directly. They swap claim counts into the shared profile and restore them in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ThriftDataModel;
using ThriftProtocol;
using UnityEngine;
using Xunit;
using static SceneTestHelpers;

// The offers shown follow their time windows, step-ups and claim limits; a spin (/Gacha/2/Spin) adds the won
// gear to the profile, the reveal finds it there, and the bonus items are shown.
[Collection("Game")]
public class GachaTests
{
	/// <summary>
	/// An empty component standing in for the reveal's start phase. The test only watches whether
	/// the reveal enables it.
	/// </summary>
	class Phase : MonoBehaviour
	{
	}

	// An offer row as StoreGachaOfferSceneController fills it.
	static GameObject OfferRow()
	{
		// Each label is its own named child, which is how Label finds it later.
		GameObject row = new GameObject("OfferRow", typeof(UIWidget));
		foreach (string name in new[] { "NameLabel", "DetailLabel", "PriceLabel", "GiftTitle", "GiftQuantity1" })
		{
			Child(row, name).AddComponent<UILabel>();
		}
		Child(row, "CurrencyIcon").AddComponent<UITexture>().gameObject.AddComponent<ItemIcon>();
		Child(row, "GachaExtraBox").AddComponent<UIWidget>();
		Child(row, "Buy").AddComponent<GachaOfferBuyController>();
		return row;
	}

	static string Label(GachaOfferBuyController buy, string name)
	{
		// Searches the row the buy button sits in. Single throws if no label, or more than one,
		// has the name.
		return buy.transform.parent.GetComponentsInChildren<UILabel>().Single(l => l.name == name).text;
	}

	static GearModelsHolder Holder(GameObject parent)
	{
		// The same master object serves armor and weapons, so any won gear is revealed through one
		// GachaRevealObject. The next gear is placed 2 units to the right.
		GearModelsHolder holder = Child(parent, "Gear").AddComponent<GearModelsHolder>();
		holder.gearStartPos = Child(parent, "Start").transform;
		GameObject master = Child(parent, "MasterGear");
		GachaRevealObject reveal = master.AddComponent<GachaRevealObject>();
		reveal.proxy = Child(master, "Proxy").AddComponent<HolographicPrefabProxy>();
		reveal.nextGearPos = Child(master, "Next").transform;
		reveal.nextGearPos.localPosition = new Vector3(2, 0, 0);
		holder.masterWeapon = master;
		holder.masterArmor = master;
		return holder;
	}

	[Fact]
	public void ASpinAddsTheWonGearWhichTheRevealFindsWithTheBonus()
	{
		Settle();
		ServerStandIn.Server server = GameFixture.Server;
		GachaOffer offer = DataModelManager.Instance.DataModel.GachaOffers[1];
		// Credits are topped up only when they can't cover one spin. The callback ignores the
		// error and only marks the request as answered.
		if (UserProfileManager.Instance.UserProfile.GetCurrencyCount("credits") < offer.Price)
		{
			bool given = false;
			ThriftProtocol.Debug.ChangeCurrencyRequest request = new ThriftProtocol.Debug.ChangeCurrencyRequest();
			request.CurrencyName = "credits";
			request.Amount = offer.Price;
			SessionManager.Instance.DebugGiveCurrency(request, (err, response) => given = true);
			Assert.True(Engine.RunUntil(() => given, 20f));
		}
		UserProfile before = UserProfileManager.Instance.UserProfile;
		int credits = before.GetCurrencyCount("credits"), shards = before.GetCurrencyCount("blueShard");
		// This records every gear id owned before the spin, so the won piece can be found later as
		// the one id not in this set.
		HashSet<string> owned = new HashSet<string>(before.Inventory.ArmorMap.Keys.Concat(before.Inventory.MeleeWeaponMap.Keys).Concat(before.Inventory.RangedWeaponMap.Keys));

		GameObject store = new GameObject("OfferList");
		store.AddComponent<UISceneAudioController>().AudioDatas = new AudioData[0];
		GachaOfferBuyController buy = Child(store, "Buy").AddComponent<GachaOfferBuyController>();
		buy.PurchaseTimesLabel = Child(store, "Times").AddComponent<UILabel>();
		buy.offerData = new GachaOfferBuyParams { gachaId = 1, offerId = 1, currencyId = offer.CurrencyId, paymentType = offer.PaymentType, offerPrice = offer.Price, currencyName = "credits", displayName = "Credits", offerTitle = offer.Name };
		Engine.Frame();
		// The label shows how many whole spins the balance buys, using integer division. For
		// example, 2500 credits at 1000 per spin shows "2".
		Assert.Equal((credits / offer.Price).ToString(), buy.PurchaseTimesLabel.text);

		buy.OnBuyButtonClick();
		ConfirmationPopupDataModel confirm = PopupManager.CurrentPopupDM as ConfirmationPopupDataModel;
		Assert.Equal(SceneRegistry.Scene.GachaConfirmationPopupScene, confirm.scene);
		// The confirmation carries the offer's price and the current balance, and it lists three
		// bucket items.
		Assert.Equal(new[] { offer.Price, credits }, new[] { confirm.Cost, confirm.Balance });
		Assert.Equal(3, confirm.BucketItems.Length);
		ConfirmationPopupSceneController popup = Popup<ConfirmationPopupSceneController>();
		// The bare popup object has none of its labels or buttons, so they are added here before
		// its first frame.
		popup.TitleLabel = popup.gameObject.AddComponent<UILabel>();
		popup.NameLabel = Child(popup.gameObject, "Name").AddComponent<UILabel>();
		popup.BalanceLabel = Child(popup.gameObject, "Balance").AddComponent<UILabel>();
		popup.CostLabel = Child(popup.gameObject, "Cost").AddComponent<UILabel>();
		popup.RightButton = Child(popup.gameObject, "Right");
		Child(popup.RightButton, "Label").AddComponent<UILabel>();
		popup.Icons = new GameObject[0];
		Engine.Frame();
		popup.OnPurchaseButton();
		Func<UserProfile, IEnumerable<string>> gear = p => p.Inventory.ArmorMap.Keys.Concat(p.Inventory.MeleeWeaponMap.Keys).Concat(p.Inventory.RangedWeaponMap.Keys);
		// The spin counts as finished when any gear id not owned before appears in the profile.
		Assert.True(Engine.RunUntil(() => gear(UserProfileManager.Instance.UserProfile).Any(id => !owned.Contains(id)), 20f));
		GachaRevealSceneController reveal = Root<GachaRevealSceneController>("GachaReveal");
		// Starting this disabled lets the test see the reveal turn it on during its first frame.
		reveal.startPhase = reveal.gameObject.AddComponent<Phase>();
		reveal.startPhase.enabled = false;
		reveal.gearModels = Holder(reveal.gameObject);
		Settle();
		Assert.Equal(SceneRegistry.Scene.GachaReveal, SceneTransitionManager.GetCurrentScene());

		// The spin's gear and bonus are in the profile.
		UserProfile after = UserProfileManager.Instance.UserProfile;
		// Single also asserts that exactly one new piece of gear was won.
		string won = gear(after).Single(id => !owned.Contains(id));
		Assert.Equal(credits - offer.Price, after.GetCurrencyCount("credits"));
		// The spin costs the offer price in credits and also adds one blueShard.
		Assert.Equal(shards + 1, after.GetCurrencyCount("blueShard"));

		// The reveal scene lays out the won gear from the profile, then the review shows the bonus.
		Engine.Frame();
		Assert.True(reveal.startPhase.enabled);
		GachaRevealObject shown = reveal.gearModels.UnlockedGearList.Single();
		ThriftProtocol.Armor armor = after.ArmorForId(won);
		MeleeWeapon melee = after.MeleeWeaponForId(won);
		DataModel dm = DataModelManager.Instance.DataModel;
		// The won id is looked up as armor first, then as a melee weapon, and otherwise as a
		// ranged weapon. Its definition's name must match the name the reveal object shows.
		string name = armor != null ? dm.Armor[armor.DefinitionId].Name : melee != null ? dm.WeaponsMelee[melee.DefinitionId].Name : dm.WeaponsRanged[after.RangedWeaponForId(won).DefinitionId].Name;
		Assert.Equal(name, shown.gearName);
		// The won gear is placed at the holder's start position.
		Assert.Equal(reveal.gearModels.gearStartPos.position, shown.transform.position);

		ReviewPhase review = Child(reveal.gameObject, "Review").AddComponent<ReviewPhase>();
		review.gearModels = reveal.gearModels;
		review.gearRarityController = Child(reveal.gameObject, "Rarity").AddComponent<RarityController>();
		review.gearRarityController.rarityValues = new int[0];
		review.cam3DTransform = Child(reveal.gameObject, "Camera").transform;
		review.endCamPos = review.cam3DTransform;
		review.cameraMoveTime = 600f;
		Engine.Frame();
		GachaBonusPopupModel bonus = PopupManager.CurrentPopupDM as GachaBonusPopupModel;
		Assert.Equal(SceneRegistry.Scene.GachaBonusPopup, bonus.scene);
		// The bonus popup lists a single item: id 211, amount 1.
		Assert.Equal(new[] { 211, 1 }, new[] { bonus.bonusItems.Single().ItemId, bonus.bonusItems.Single().Amount });
		Popup<PopupController>().Close();
		Settle();
		Destroy(reveal, store.transform, buy.transform);
	}

	// A premium offer (payment type 1) is paid from the bank: an unpaid player's spin is refused and changes nothing.
	[Fact]
	public void APremiumSpinOfAnUnpaidPlayerIsRefused()
	{
		Settle();
		// Builds a fingerprint of every gear id followed by "offerId:claimCount" pairs. If the
		// fingerprint is unchanged, nothing was added or claimed.
		Func<UserProfile, string> state = p => string.Join(",", p.Inventory.ArmorMap.Keys.Concat(p.Inventory.MeleeWeaponMap.Keys).Concat(p.Inventory.RangedWeaponMap.Keys).Concat(p.GachaOffers.Select(o => o.Key + ":" + o.Value.ClaimCount)));
		string before = state(UserProfileManager.Instance.UserProfile);
		Error error = null;
		// Offer 2 is paid from the bank, and the balance is 0, so the server answers with
		// BankError.
		SessionManager.Instance.GachaSpin(new GachaSpinRequest { GachaOfferId = 2 }, (err, response) => error = err);
		Assert.True(Engine.RunUntil(() => error != null, 20f));
		Assert.Equal(ErrorCode.BankError, error.ErrorCode);
		Assert.Equal(before, state(UserProfileManager.Instance.UserProfile));
		Assert.Equal(0, Ixdalor.SocialService.balance);
		ServerTest.AssertUsable();
	}

	[Fact]
	public void TheOfferListFollowsTimeWindowsStepUpsAndClaimLimits()
	{
		Settle();
		UserProfile profile = UserProfileManager.Instance.UserProfile;
		// The real claim counts are kept so that the finally block can restore them.
		Dictionary<int, GachaOfferState> claims = profile.GachaOffers;
		// The once-only offer is claimed and the first step bought once: the second step is next.
		profile.GachaOffers = new Dictionary<int, GachaOfferState> { { 2, new GachaOfferState() { ClaimCount = 1 } }, { 3, new GachaOfferState() { ClaimCount = 1 } } };
		GameObject hud = new GameObject("TopHUD");
		hud.SetActive(false);
		hud.AddComponent<TopHUDController>();
		hud.GetComponent<TopHUDController>().heading = hud.AddComponent<UILabel>();
		hud.GetComponent<TopHUDController>().subHeading = Child(hud, "Sub").AddComponent<UILabel>();
		GameObject row = OfferRow();
		try
		{
			SceneTransitionManager.PushToScene(SceneRegistry.Scene.StoreGachaOffer, new StoreGachaOfferSceneModel { gachaTypeId = 1 });
			StoreGachaOfferSceneController screen = Root<StoreGachaOfferSceneController>("StoreGachaOffer", go =>
			{
				// The screen stays inactive while its persistent HUD and prefab fields are
				// assigned. It is activated only once they are in place.
				go.SetActive(false);
				go.AddComponent<PersistentSceneObjects>().persistentObjects = new List<PersistentSceneObject> { new PersistentSceneObject { prefab = hud, parentObject = go } };
			});
			screen.gachaOfferPrefab = row;
			screen.scrollViewParent = Child(screen.gameObject, "View").AddComponent<UIWidget>();
			screen.scrollerItemParent = Child(screen.gameObject, "Items");
			screen.gameObject.SetActive(true);
			Settle();
			Engine.Frame();
			GachaOfferBuyController[] shown = screen.scrollerItemParent.GetComponentsInChildren<GachaOfferBuyController>(true);
			// Offer 2 is hidden by its claim limit, and offer 3 is replaced by the next step,
			// offer 4, so only 1 and 4 are listed.
			Assert.Equal(new[] { 1, 4 }, shown.Select(b => b.offerData.offerId));
			Assert.Equal("Step 2", Label(shown[1], "NameLabel"));
			Assert.Equal("보너스", Label(shown[0], "GiftTitle"));
			// The step-up row keeps its extra box hidden.
			Assert.False(shown[1].transform.parent.GetComponentsInChildren<UIWidget>(true).Single(w => w.name == "GachaExtraBox").gameObject.activeSelf);
			Destroy(screen);
		}
		finally
		{
			profile.GachaOffers = claims;
			Destroy(row.transform, hud.transform);
		}
	}

	[Theory]
	[InlineData(-1, 0, true)]
	[InlineData(1, 0, false)]
	[InlineData(0, -1, false)]
	[InlineData(0, 1, true)]
	public void TheTimeWindowUsesTheServerClockAndLeavesEmptySidesOpen(int startDays, int endDays, bool open)
	{
		DateTime now = TimeUtility.ServerDateTime;
		// A blank start and an unparsable end both count as an open side. So: start yesterday with
		// no end is open; start tomorrow is closed; no start with an end yesterday is closed; no
		// start with an end tomorrow is open.
		string start = startDays == 0 ? " " : now.AddDays(startDays).ToString("yyyy-MM-dd HH:mm:ss");
		string end = endDays == 0 ? "not a date" : now.AddDays(endDays).ToString("yyyy-MM-dd HH:mm:ss");
		Assert.Equal(open, GachaHelper.IsTimeRangeValid(start, end));
	}

	[Fact]
	public void StepUpsAreBoughtInOrderAndStartOverAfterTheLast()
	{
		UserProfile profile = UserProfileManager.Instance.UserProfile;
		Dictionary<int, GachaOfferState> claims = profile.GachaOffers;
		GachaOffer step1 = DataModelManager.Instance.DataModel.GachaOffers[3];
		try
		{
			// Steps 3 and 4 are bought in turn. Counts (0,0) lead to 3, (1,0) to 4, (1,1) back to
			// 3, and (2,1) to 4. Step 1 is hidden whenever the next step isn't 3.
			int[][] counts = { new[] { 0, 0 }, new[] { 1, 0 }, new[] { 1, 1 }, new[] { 2, 1 } };
			int[] next = { 3, 4, 3, 4 };
			for (int i = 0; i < counts.Length; i++)
			{
				profile.GachaOffers = new Dictionary<int, GachaOfferState> { { 3, new GachaOfferState() { ClaimCount = counts[i][0] } }, { 4, new GachaOfferState() { ClaimCount = counts[i][1] } } };
				List<int> ids = GachaHelper.GetNextStepOfferIdList();
				Assert.Equal(new[] { next[i] }, ids);
				Assert.Equal(next[i] != 3, GachaHelper.IsStepUpHiddenOffer(step1, ids));
			}
			// A limit of 0 is no limit; the once-only offer goes after one claim.
			profile.GachaOffers = new Dictionary<int, GachaOfferState> { { 1, new GachaOfferState() { ClaimCount = 9 } }, { 2, new GachaOfferState() { ClaimCount = 1 } } };
			// Offer 1 is still available after 9 claims.
			Assert.True(GachaHelper.AvailableLimitOffer(1));
			Assert.False(GachaHelper.AvailableLimitOffer(2));
		}
		finally
		{
			profile.GachaOffers = claims;
		}
	}
}
