/*
 * Checks that events sent through TF2Analytics and AnalyticsReporter land in
 * Ixdalor.Analytics.gameEvents as a name, a JSON payload and a JSON player state. Most tests put a
 * hand-built profile and data model in place through WithPlayer, fire events, and read back only
 * the entries added since they began. The preload test instead creates a GameFixture and follows
 * one loading task's events until it ends. The event list is shared and only grows, so every check
 * counts from a position taken before acting.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using LitJson;
using ThriftDataModel;
using ThriftProtocol;
using Xunit;

public class AnalyticsTests
{
	/// <summary>
	/// The profile field is private, so it is reached by reflection; if the field were renamed,
	/// GetField would give null and every WithPlayer call would throw on GetValue.
	/// </summary>
	static readonly FieldInfo profileField = typeof(UserProfileManager).GetField("_userProfile", BindingFlags.NonPublic | BindingFlags.Instance);

	// The profile and data model are process-wide (a booted game fills them): the test puts its own in and the previous ones back.
	static void WithPlayer(ThriftProtocol.UserProfile profile, DataModel dataModel, Action act)
	{
		// The old values are read before the swap so that the finally block can put them back even
		// when an assertion inside act throws.
		object oldProfile = profileField.GetValue(UserProfileManager.Instance);
		DataModel oldModel = DataModelManager.Instance.DataModel;
		profileField.SetValue(UserProfileManager.Instance, profile);
		DataModelManager.Instance.DataModel = dataModel;
		try
		{
			act();
		}
		finally
		{
			profileField.SetValue(UserProfileManager.Instance, oldProfile);
			DataModelManager.Instance.DataModel = oldModel;
		}
	}

	// One character (evo 1, level 12), a melee weapon and an armor, credits and stars, two missions played.
	static ThriftProtocol.UserProfile Profile()
	{
		// The numbers here feed the expected state: the wallet gives 300 credits and 9 stars, and
		// the two missions hold 3 and 1 stars, so starCount is 4 while starNum follows the 9 in
		// the wallet.
		ThriftProtocol.UserProfile p = new ThriftProtocol.UserProfile();
		// A non-empty FacebookId is what the first test reads back as isfbconnected 1, and
		// CreatedAt comes back as the string createDate.
		p.UserStats = new UserStats { UserId = 77, CreatedAt = 1400000000000, FacebookId = "fb1" };
		p.Inventory = new Inventory();
		p.Inventory.CharacterMap = new Dictionary<string, ThriftProtocol.Character> { { "c1", new ThriftProtocol.Character { InstanceId = "c1", DefinitionId = 5, EvoCount = 1, Level = 12 } } };
		p.Inventory.MeleeWeaponMap = new Dictionary<string, MeleeWeapon> { { "m1", new MeleeWeapon { InstanceId = "m1", DefinitionId = 50, Level = 7 } } };
		p.Inventory.ArmorMap = new Dictionary<string, ThriftProtocol.Armor> { { "a1", new ThriftProtocol.Armor { InstanceId = "a1", DefinitionId = 40, Level = 1 } } };
		p.Inventory.RangedWeaponMap = new Dictionary<string, RangedWeapon>();
		p.Wallet = new List<CurrencyBalance> { new CurrencyBalance { CurrencyName = "credits", Balance = 300 }, new CurrencyBalance { CurrencyName = "stars", Balance = 9 } };
		p.MissionProgress = new Dictionary<int, MissionState> { { 1, new MissionState { MissionId = 1, Stars = 3 } }, { 2, new MissionState { MissionId = 2, Stars = 1 } } };
		return p;
	}

	static DataModel Model()
	{
		DataModel dm = new DataModel();
		// The item ids match the wallet's currency names, and the test expects the balances under
		// keys padded to three digits: item_007 gives 300 and item_012 gives 9.
		dm.Items = new Dictionary<int, Item> { { 7, new Item { Id = 7, Name = "credits" } }, { 12, new Item { Id = 12, Name = "stars" } } };
		// Definition 5 is named here, so character c1 (evo 1, level 12) is expected to report as
		// Bumble_01_12.
		dm.Characters = new Dictionary<int, ThriftDataModel.Character> { { 5, new ThriftDataModel.Character { CharacterId = 5, CharacterName = "Bumble" } } };
		// Rarity 2 and the instance's level 7 give the expected gear id Sword_02_007, and one
		// melee item of rarity 2 gives meleeRarity_2 = 1.
		dm.WeaponsMelee = new Dictionary<int, WeaponMelee> { { 50, new WeaponMelee { WeaponId = 50, Name = "Sword", Rarity = 2 } } };
		dm.Armor = new Dictionary<int, ThriftDataModel.Armor> { { 40, new ThriftDataModel.Armor { Name = "Plate", Rarity = 3 } } };
		dm.WeaponsRanged = new Dictionary<int, WeaponRanged>();
		// Mission 1 has no character requirement (-1), and mission 2 requires definition 5, which
		// the profile owns.
		dm.Missions = new Dictionary<int, Mission> { { 1, new Mission { MissionId = 1, CharacterReqId = -1 } }, { 2, new Mission { MissionId = 2, CharacterReqId = 5 } } };
		return dm;
	}

	// The events sent since the given count: name, payload, player state.
	static List<string[]> Since(int count)
	{
		// With 10 events before and 11 now, GetRange(10, 1) returns only the newest entry; a count
		// larger than the list would throw instead.
		return Ixdalor.Analytics.gameEvents.GetRange(count, Ixdalor.Analytics.gameEvents.Count - count);
	}

	[Fact]
	public void EventReachesAnalyticsWithPayloadAndPlayerState()
	{
		WithPlayer(Profile(), Model(), () =>
		{
			int before = Ixdalor.Analytics.gameEvents.Count;
			TF2Analytics.Instance.CharacterUnlock("c1");

			// Assert.Single also fails if the unlock sent more than one event.
			string[] e = Assert.Single(Since(before));
			Assert.Equal("UNLOCK", e[0]);
			Assert.Equal("Bumble_01_12", (string)JsonMapper.ToObject(e[1])["characterId"]);
			JsonData state = JsonMapper.ToObject(e[2]);
			Assert.Equal("Bumble_01_12", (string)state["characterid_00"]);
			Assert.Equal(300, (int)state["item_007"]);
			Assert.Equal(9, (int)state["item_012"]);
			Assert.Equal(1, (int)state["armorRarity_3"]);
			Assert.Equal(1, (int)state["meleeRarity_2"]);
			Assert.Equal("1400000000000", (string)state["createDate"]);
			Assert.Equal(2, (int)state["num_stages"]);
			Assert.Equal(1, (int)state["highest_stage"]);
			Assert.Equal(4, (int)state["starCount"]);
			Assert.Equal(9, (int)state["starNum"]);
			Assert.Equal(1, (int)state["isfbconnected"]);
			Assert.Equal(0, (int)state["isAmazon"]);
		});
	}

	[Fact]
	public void GearIdIsNameRarityLevelAndOutlivesTheSoldGear()
	{
		WithPlayer(Profile(), Model(), () =>
		{
			int before = Ixdalor.Analytics.gameEvents.Count;
			// The id is built while m1 is still in the inventory, so name, rarity and level are
			// taken then; the sell sent after the removal still reports Sword_02_007.
			TF2Analytics.GearAnalyticsId sold = new TF2Analytics.GearAnalyticsId("m1", TF2Analytics.GearType.Melee);
			UserProfileManager.Instance.UserProfile.Inventory.MeleeWeaponMap.Remove("m1");
			TF2Analytics.Instance.GearSell(sold, 25);
			// The shared default gear id is expected to report as defaultArmor, with the gear type
			// lower-cased, rather than being looked up in the inventory.
			TF2Analytics.Instance.GearUpgrade(SharedConstants.DefaultGearId, TF2Analytics.GearType.Armor, 10);

			List<string[]> sent = Since(before);
			Assert.Equal(new[] { "SELL", "UPGRADE" }, sent.ConvertAll(e => e[0]));
			JsonData sell = JsonMapper.ToObject(sent[0][1]);
			Assert.Equal("Sword_02_007", (string)sell["base_id"]);
			Assert.Equal(25, (int)sell["gold"]);
			JsonData upgrade = JsonMapper.ToObject(sent[1][1]);
			Assert.Equal("defaultArmor", (string)upgrade["gearId"]);
			Assert.Equal("armor", (string)upgrade["gearType"]);
		});
	}

	// The boot's preload reports each of its phases under its own subtype, in order, within its load task.
	[Fact]
	public void ThePreloadReportsEachPhaseUnderItsOwnSubtype()
	{
		// The fixture is created only for what its constructor sets off; the instance itself is
		// not kept.
		new GameFixture();
		// This scans the whole list, not a range since the test began, so events from earlier
		// boots are included and the task id is what separates them.
		Func<string, List<JsonData>> sent = name => Ixdalor.Analytics.gameEvents.FindAll(e => e[0] == name).ConvertAll(e => JsonMapper.ToObject(e[1]));
		string task = (string)sent("LOAD_START").Find(p => (string)p["type"] == "LoadingScreen")["task_id"];
		// RunUntil gives false if a minute passes without a LOAD_END for this task, which fails
		// the test.
		Assert.True(UnityEngine.Engine.RunUntil(() => sent("LOAD_END").Exists(p => (string)p["task_id"] == task), 60f));
		List<string> subtypes = sent("LOAD_SUBTASK_START").FindAll(p => (string)p["task_id"] == task).ConvertAll(p => (string)p["subtype"]);
		// Assert.Equal on sequences checks order as well as content, so a phase reported out of
		// turn fails.
		Assert.Equal(new[] { "Characters", "MeleeWeapons", "RangedWeapons", "Tech", "DefaultGear", "MissionMap", "QueueBackground" }, subtypes);
	}

	[Fact]
	public void ReporterPayloadAndStateForms()
	{
		// A null profile plays the state before login.
		WithPlayer(null, Model(), () =>
		{
			int before = Ixdalor.Analytics.gameEvents.Count;
			// Before login there is no profile: the state goes as an empty object; a popup without a name is not reported.
			TF2Analytics.Instance.PopupDisplayed("StandardPopupScene", "3", null);
			TF2Analytics.Instance.PopupDisplayed(null, "4", "x");
			AnalyticsReporter.Instance.ReportGameEvent("BARE");
			AnalyticsReporter.Instance.ReportGameEvent("OWN", new Dictionary<string, string> { { "a", "1" } }, new Dictionary<string, string> { { "s", "2" } });

			List<string[]> sent = Since(before);
			Assert.Equal(new[] { "POPUP", "BARE", "OWN" }, sent.ConvertAll(e => e[0]));
			JsonData popup = JsonMapper.ToObject(sent[0][1]);
			Assert.Equal("StandardPopupScene", (string)popup["name"]);
			Assert.Equal("", (string)popup["info"]);
			// Without a profile the state is the empty object, not null.
			Assert.Equal("{}", sent[0][2]);
			// An event sent with no payload carries null in its payload slot.
			Assert.Null(sent[1][1]);
			// Dictionaries are written as compact JSON, with no spaces.
			Assert.Equal("{\"a\":\"1\"}", sent[2][1]);
			Assert.Equal("{\"s\":\"2\"}", sent[2][2]);
		});
	}
}
