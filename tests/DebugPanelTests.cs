/*
 * Exercises the debug panel's server commands and the Thrift round-trip check. Panel pushes the
 * debug scene and builds its root with the currency and level buttons, and each command then goes
 * out as a request; Done waits until the request queue is idle before the profile is read. The
 * reset test checks the popup and the emptied profile, then waits for a new inventory object and
 * the return to the opening splash. The last test writes a test request with one value changed,
 * reads it back as a response, and expects the verifier to throw.
 */
using System.Linq;
using ThriftProtocol;
using UnityEngine;
using Xunit;
using static SceneTestHelpers;

// The debug panel's server commands and the Thrift round trip.
[Collection("Game")]
public class DebugPanelTests
{
	/// <summary>
	/// The profile is fetched again on each use, so checks after a reset see whichever profile the
	/// manager holds by then.
	/// </summary>
	static UserProfile Profile
	{
		get { return UserProfileManager.Instance.UserProfile; }
	}

	/// <summary>The panel scene's root with the buttons it reads; their Start fills the selectors.</summary>
	static DebugPanelSceneController Panel()
	{
		// The scene is pushed first; the root and its buttons are built for it afterwards.
		SceneTransitionManager.PushToScene(SceneRegistry.Scene.DebugPanel);
		DebugPanelSceneController panel = Root<DebugPanelSceneController>("DebugPanel", go =>
		{
			AddCurrencyButtonController currency = Child(go, "AddCurrency").AddComponent<AddCurrencyButtonController>();
			currency.typeSelector = ServerTest.Widget<UIPopupList>(currency.gameObject, "Type");
			currency.quantityInput = ServerTest.Widget<UIInput>(currency.gameObject, "Quantity");
			LevelCharacterButtonController level = Child(go, "LevelCharacter").AddComponent<LevelCharacterButtonController>();
			level.characterSelector = ServerTest.Widget<UIPopupList>(level.gameObject, "Character");
			level.levelInput = ServerTest.Widget<UIInput>(level.gameObject, "Level");
		});
		panel.hashLabel = ServerTest.Widget<UILabel>(panel.gameObject, "Hash");
		// GetComponentInChildren finds the buttons that the callback above created under the root.
		panel.addCurrencyButton = panel.GetComponentInChildren<AddCurrencyButtonController>();
		panel.levelCharacerButton = panel.GetComponentInChildren<LevelCharacterButtonController>();
		Settle();
		return panel;
	}

	static void Done()
	{
		// An empty current request means the command's answer has come back and been applied; the
		// wait gives up after 20 seconds.
		Assert.True(Engine.RunUntil(() => ServerTest.Queue.CurrentRequest == null, 20f), "no answer");
	}

	[Fact]
	public void EachButtonChangesTheProfileAsNamed()
	{
		ThriftDataModel.DataModel dm = DataModelManager.Instance.DataModel;
		DebugPanelSceneController panel = Panel();

		// For example, 1000 credits before must become 1250 after the command.
		int credits = Profile.GetCurrencyCount("credits");
		panel.addCurrencyButton.typeSelector.value = "Credits";
		panel.addCurrencyButton.quantityInput.value = "250";
		panel.OnGiveCurrency();
		Done();
		Assert.Equal(credits + 250, Profile.GetCurrencyCount("credits"));

		int gifts = Profile.GiftInbox.Count;
		panel.OnAddGift();
		Done();
		Assert.Equal(gifts + 1, Profile.GiftInbox.Count);
		// The new gift is expected as a currency gift with item id 213 and quantity 5.
		Assert.Contains(Profile.GiftInbox.Values, g => g.ItemType == ItemType.Currency && g.ItemId == 213 && g.Quantity == 5);

		// Each gear map must grow by the number of definitions of that kind in the data model, one
		// instance for each.
		int armor = Profile.Inventory.ArmorMap.Count, melee = Profile.Inventory.MeleeWeaponMap.Count, ranged = Profile.Inventory.RangedWeaponMap.Count;
		panel.OnGiveAllGear();
		Done();
		Assert.Equal(armor + dm.Armor.Count, Profile.Inventory.ArmorMap.Count);
		Assert.Equal(melee + dm.WeaponsMelee.Count, Profile.Inventory.MeleeWeaponMap.Count);
		Assert.Equal(ranged + dm.WeaponsRanged.Count, Profile.Inventory.RangedWeaponMap.Count);

		ThriftProtocol.Character current = Profile.CurrentCharacter;
		// The target differs from the current level so the change shows: a character at level 4
		// goes to 5, any other goes to 4.
		int target = current.Level == 4 ? 5 : 4;
		panel.levelCharacerButton.levelInput.value = target.ToString();
		panel.OnLevelCharacter();
		Done();
		Assert.Equal(target, Profile.Inventory.CharacterMap[current.InstanceId].Level);

		panel.OnUnlockAllCharacters();
		Done();
		// Distinct is needed because a definition may already be owned more than once; the check
		// is that every definition is owned.
		Assert.Equal(dm.Characters.Keys.OrderBy(k => k), Profile.Inventory.CharacterMap.Values.Select(c => c.DefinitionId).Distinct().OrderBy(k => k));

		panel.OnUnlockAllLevels();
		Done();
		// Every mission in the data model must have stars afterwards.
		Assert.All(dm.Missions.Keys, id => Assert.True(Profile.StarsEarnedForMission(id) > 0));
		Destroy(panel);
		ServerTest.AssertUsable();
	}

	[Fact]
	public void ResetAccountGivesANewPlayerAndLogsInAgainAfterOk()
	{
		DebugPanelSceneController panel = Panel();
		panel.OnGiveAllGear();
		Done();
		Assert.NotEmpty(Profile.Inventory.ArmorMap);
		// The old inventory object is kept so that its replacement shows that the new login has
		// happened.
		ClientInventory inventory = SessionManager.Inventory;

		panel.OnResetAccount();
		StandardPopupController popup = ServerTest.ShowPopup();
		// The title is expected exactly as spelled here.
		Assert.Equal("Logout Successfull", popup.title.text);
		Assert.Empty(Profile.Inventory.ArmorMap);
		// After the reset, the wallet balances must equal those of the server's new profile.
		Assert.Equal(GameFixture.Server.Profile.Wallet.Select(w => w.Balance), Profile.Wallet.Select(w => w.Balance));
		ServerTest.Press(popup);
		Assert.True(Engine.RunUntil(() => SessionManager.Inventory != inventory, 20f));
		// Logging in again brings the game back to the opening splash scene.
		Assert.Equal(SceneRegistry.Scene.OpeningSplash, SceneTransitionManager.GetCurrentScene());
		Destroy(panel);
		ServerTest.AssertUsable();
	}

	[Fact]
	public void TheThriftRoundTripSucceeds()
	{
		// The answer is a struct, so a nullable marks whether the callback has run yet.
		SessionManager.TestThriftResponse? response = null;
		SessionManager.Instance.TestThrift(r => response = r);
		Assert.True(Engine.RunUntil(() => response != null, 20f));
		Assert.True(response.Value.succeeded);
		ServerTest.AssertUsable();
	}

	// The check itself: an echo with one value changed on the way fails it.
	[Fact]
	public void TheThriftCheckFailsOnAChangedValue()
	{
		ThriftTestRequest request = ThriftTest.MakeThriftTestRequest();
		// Lowering one value by one makes the echo differ from what the verifier expects.
		request.Aggregated.I32PosHuge--;
		System.IO.MemoryStream stream = new System.IO.MemoryStream();
		// A transport built with no input and this stream as output only writes.
		request.Write(new Thrift.Protocol.TBinaryProtocol(new Thrift.Transport.TStreamTransport(null, stream)));
		// The stream is rewound so that reading starts at the first written byte.
		stream.Position = 0;
		ThriftTestResponse echo = new ThriftTestResponse();
		// The request's bytes are read as a response, as an echo from the server would be read.
		echo.Read(new Thrift.Protocol.TBinaryProtocol(new Thrift.Transport.TStreamTransport(stream, null)));
		// ThrowsAny passes on any exception type, so the test does not depend on which one the
		// verifier throws.
		Assert.ThrowsAny<System.Exception>(() => ThriftTest.VerifyThriftTestResponse(echo));
	}
}
