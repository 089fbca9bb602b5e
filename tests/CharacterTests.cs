// Characters selected (kept on the device), unlocked and evolved.
using System.Collections.Generic;
using System.Linq;
using ThriftDataModel;
using ThriftProtocol.Debug;
using ThriftProtocol.Equipment;
using UnityEngine;
using Xunit;
using static Widgets;
using TP = ThriftProtocol;

/// <summary>
/// The tests share the booted game of the Game collection, so what they change (selected character,
/// bank balance) is set back before they end.
/// </summary>
[Collection("Game")]
public class CharacterTests
{
	/// <summary>
	/// Listing instances by definition lets a test compare counts before and after to see whether
	/// an unlock added one.
	/// </summary>
	static List<string> Owned(TP.UserProfile profile, int definitionId)
	{
		return profile.Inventory.CharacterMap.Values.Where(x => x.DefinitionId == definitionId).Select(x => x.InstanceId).ToList();
	}

	[Fact]
	public void UnlockSelectAndEvolveACharacter()
	{
		Character definition = Model.Characters[2];
		string cost = Model.Items[definition.CostItemId].Name;
		string previous = Profile.CurrentCharacter.InstanceId;
		// The server's keys are copied before the unlock so the new instance can be found as the
		// one key missing from the copy; Single throws if there are none or more than one.
		List<string> owned = Server.Profile.Inventory.CharacterMap.Keys.ToList();
		Give(cost, definition.CostCount);
		// The balance is read after the gift, so the expected figure is exact: with 500 and a cost
		// of 200, both client and server must show 300.
		int balance = Profile.CountOf(cost);

		// As CharacterPrepSceneController.RequestCharacterEvolution sends it: the definition id.
		Await(done => SessionManager.Inventory.UnlockCharacter(new UnlockCharacterRequest { CharacterId = definition.CharacterId }, done));
		// The new instance must be under the definition that was asked for, on the server and in
		// the client's profile alike.
		string id = Server.Profile.Inventory.CharacterMap.Keys.Single(x => !owned.Contains(x));
		Assert.Equal(definition.CharacterId, Server.Profile.CharacterForId(id).DefinitionId);
		Assert.Equal(definition.CharacterId, Profile.CharacterForId(id).DefinitionId);
		Assert.Equal(balance - definition.CostCount, Profile.CountOf(cost));
		Assert.Equal(balance - definition.CostCount, Server.Profile.CountOf(cost));
		// The unlocked character is selected, on the device only.
		string selected = Profile.CharacterInstanceIdForCharachterDefinitionId(definition.CharacterId);
		// Selection is kept in PlayerPrefs on the device, not sent to the server.
		Assert.Equal(selected, PlayerPrefs.GetString(Constants.PlayerPrefKeys.CurrentCharacter));
		Assert.Equal(selected, Profile.CurrentCharacter.InstanceId);

		// At its level cap it evolves, as CharacterUpgradePopupController asks, spending the evolution's items.
		Await(done => SessionManager.Instance.DebugLevelCharacter(new SetCharacterLevelRequest { CharacterId = id, TargetLevel = Profile.CharacterForId(id).MaxLevel }, (e, r) => done()));
		// The character is read after levelling, so its MaxLevel is the cap before evolving, which
		// the final assertion compares against.
		TP.Character character = Profile.CharacterForId(id);
		// The next evolution step gives both the count to ask for and the item and amount it
		// spends.
		CharacterLevelEvolution evolution = PlayerInventory.GetNextCharacterEvolution(character);
		string item = Model.Items[evolution.EvolutionItem1Id].Name;
		Give(item, evolution.EvolutionItem1Cost);
		int items = Profile.CountOf(item);
		Await(done => SessionManager.Inventory.EvolveCharacter(new EvolveCharacterRequest { CharacterId = id, EvolutionCount = evolution.EvolutionCount }, done));
		// Client and server must both show the new evolution count and the item spent.
		Assert.Equal(evolution.EvolutionCount, Profile.CharacterForId(id).EvoCount);
		Assert.Equal(evolution.EvolutionCount, Server.Profile.CharacterForId(id).EvoCount);
		Assert.Equal(items - evolution.EvolutionItem1Cost, Profile.CountOf(item));
		Assert.Equal(items - evolution.EvolutionItem1Cost, Server.Profile.CountOf(item));
		Assert.True(Profile.CharacterForId(id).MaxLevel > character.MaxLevel);

		// Turning the turntable back to the first character selects it again.
		SessionManager.Inventory.SelectCharacter(previous);
		// Selecting again writes the same PlayerPrefs key, and the profile follows it.
		Assert.Equal(previous, PlayerPrefs.GetString(Constants.PlayerPrefKeys.CurrentCharacter));
		Assert.Equal(previous, Profile.CurrentCharacter.InstanceId);
	}

	// A character priced in premium currency (item 0) is paid from the bank; short of it, the unlock
	// fails with the error popup and nothing is unlocked.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void PremiumUnlockIsPaidFromTheBank(bool paid)
	{
		// Item 0 is the premium currency, so this character is paid from the bank.
		Character definition = Model.Characters.Values.First(x => x.CostItemId == 0);
		string previous = Profile.CurrentCharacter.InstanceId;
		int owned = Owned(Server.Profile, definition.CharacterId).Count;
		Settle();
		// With a cost of 100, the paid case starts at 107 and must end at 7; the unpaid case
		// starts at 99 and must not change.
		Ixdalor.SocialService.balance = paid ? definition.CostCount + 7 : definition.CostCount - 1;
		bool unlocked = false;
		SessionManager.Inventory.UnlockCharacter(new UnlockCharacterRequest { CharacterId = definition.CharacterId }, () => unlocked = true);
		try
		{
			// The wait ends on whichever comes first: the unlock callback or the error popup.
			Assert.True(Engine.RunUntil(() => unlocked || PopupManager.CurrentPopupDM is StandardPopupDataModel, 20f));
			Assert.Equal(paid, unlocked);
			Assert.Equal(paid ? 7 : definition.CostCount - 1, Ixdalor.SocialService.balance);
			Assert.Equal(owned + (paid ? 1 : 0), Owned(Server.Profile, definition.CharacterId).Count);
			Assert.Equal(owned + (paid ? 1 : 0), Owned(Profile, definition.CharacterId).Count);
			if (!paid)
			{
				Assert.Equal("Unable to unlock character", ((StandardPopupDataModel)PopupManager.CurrentPopupDM).message);
				// The error popup is pressed so that it does not block later tests.
				Press(Answer(), null);
			}
		}
		finally
		{
			// The balance and the selection are reset even if an assertion failed.
			Ixdalor.SocialService.balance = 0;
			SessionManager.Inventory.SelectCharacter(previous);
		}
	}
}
