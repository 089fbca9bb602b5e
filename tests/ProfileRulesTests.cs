// Profile and stat rules (PlayerInventory, UserProfile and DataModel helpers).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using DM = ThriftDataModel;
using TP = ThriftProtocol;

public class ProfileRulesTests : System.IDisposable
{
	/// <summary>
	/// Reflection handle to UserProfileManager's non-public instance field "_userProfile". The
	/// constructor and Dispose install and restore the profile by writing this field directly. If
	/// the field is renamed, GetField returns null and the first SetValue throws.
	/// </summary>
	static readonly FieldInfo profileField = typeof(UserProfileManager).GetField("_userProfile", BindingFlags.NonPublic | BindingFlags.Instance);
	/// <summary>
	/// The PlayerPrefs key that holds the current character's instance id.
	/// CurrentCharacterFallsBackToFirstOwned reads and writes it to steer which owned character is
	/// current.
	/// </summary>
	static readonly string prefKey = Constants.PlayerPrefKeys.CurrentCharacter;

	/// <summary>
	/// Snapshots of the shared state, taken before anything is overwritten. savedPref is null when
	/// the key was absent, so Dispose can delete it instead of writing a value. savedDelta is the
	/// server-minus-device offset in milliseconds.
	/// </summary>
	readonly DM.DataModel savedModel;
	readonly TP.UserProfile savedProfile;
	readonly string savedPref;
	readonly long savedDelta;
	/// <summary>
	/// xUnit builds a new class instance for each test, so every test gets a fresh model and
	/// profile. Edits such as equipping m1, adding c9 or changing the energon balance therefore
	/// never reach another test.
	/// </summary>
	readonly DM.DataModel dm = BuildDataModel();
	readonly TP.UserProfile profile = BuildProfile();

	// The singletons are process-wide (a booted game may have filled them): keep theirs, put ours, give theirs back.
	public ProfileRulesTests()
	{
		savedModel = DataModelManager.Instance.DataModel;
		savedProfile = UserProfileManager.Instance.UserProfile;
		savedPref = PlayerPrefs.HasKey(prefKey) ? PlayerPrefs.GetString(prefKey) : null;
		// The clock is saved as an offset, not a timestamp, so Dispose can re-anchor it to the
		// device time at the moment of teardown.
		savedDelta = TimeUtility.ServerTs - TimeUtility.DeviceTs;
		DataModelManager.Instance.DataModel = dm;
		profileField.SetValue(UserProfileManager.Instance, profile);
		// With no stored choice, the first read of CurrentCharacter has to fall back. The fallback
		// test depends on starting from this empty state.
		PlayerPrefs.DeleteKey(prefKey);
		// The server's clock runs an hour ahead of the device's.
		TimeUtility.SetServerTime(TimeUtility.DeviceTs + 3600000);
	}

	/// <summary>
	/// xUnit calls this after each test. It puts back every value the constructor replaced.
	/// </summary>
	public void Dispose()
	{
		DataModelManager.Instance.DataModel = savedModel;
		profileField.SetValue(UserProfileManager.Instance, savedProfile);
		TimeUtility.SetServerTime(TimeUtility.DeviceTs + savedDelta);
		// A null here means the key did not exist before the test, so it is removed instead of
		// set.
		if (savedPref == null)
		{
			PlayerPrefs.DeleteKey(prefKey);
		}
		else
		{
			PlayerPrefs.SetString(prefKey, savedPref);
			PlayerPrefs.Save();
		}
	}

	// The job: CharacterPrep's panel for the current character (CharacterPrepSceneController.UpdateUI's calls),
	// wearing owned armor and the default weapons.
	[Fact]
	public void CharacterPrepShowsStatsForLevelAndGear()
	{
		// Each value is read back through the singletons rather than the fields, which also checks
		// that the constructor's installation took effect.
		TP.UserProfile userProfile = UserProfileManager.Instance.UserProfile;
		TP.Character currCharacter = userProfile.CurrentCharacter;
		TP.EquippedGear equippedGear = userProfile.EquipmentByCharacterId[currCharacter.InstanceId];
		// The "default" id resolves to the character definition's default gear: ranged 30, melee
		// 20 and armor 10 for definition 1.
		TP.RangedWeapon ranged = PlayerInventory.GetRangedWeaponForId(equippedGear.EquippedRangedWeapon, currCharacter.DefinitionId);
		TP.MeleeWeapon melee = PlayerInventory.GetMeleeWeaponForId(equippedGear.EquippedMeleeWeapon, currCharacter.DefinitionId);
		TP.Armor armor = PlayerInventory.GetArmorForId(equippedGear.EquippedArmor, currCharacter.DefinitionId);
		PlayerInventory.GearSet gearSet = new PlayerInventory.GearSet(melee, ranged, armor);
		DM.DataModel dataModel = DataModelManager.Instance.DataModel;

		Assert.Equal("c1", currCharacter.InstanceId);
		// Level 3 starts at 250 cumulative XP and level 4 starts at 450. So 300 XP is 300 - 250 =
		// 50 into the level, out of 450 - 250 = 200 required.
		Assert.Equal("50/200 xp", PlayerInventory.GetLevelXp(currCharacter, dataModel) + "/" + PlayerInventory.GetLevelXpRequired(currCharacter, dataModel) + " xp");
		// (100 base + 30 armor hpUnit + 20 armor hp) * (1 + 0.25 from the default gun's hpPercentage) = 187.5
		Assert.Equal("187", PlayerInventory.GetMaxHP(currCharacter, gearSet).ToString("N0"));
		Assert.Equal("20", PlayerInventory.GetRangedDamageAmount(currCharacter, ranged).ToString("N0"));
		Assert.Equal("25", PlayerInventory.GetMeleeDamageAmount(currCharacter, melee).ToString("N0"));
		// Armor level 4 comes from a1 in the profile. Melee level 5 is the default weapon, which
		// is given at its MaxLevel.
		Assert.Equal(4, armor.Level);
		Assert.Equal(5, melee.Level);
		// The bar is 50 / 200 = 0.25, and scaling it back by 200 gives 50.
		Assert.Equal(50, (int)(PlayerInventory.GetNormalizedCurrentLevelXp(currCharacter, dataModel) * 200f));
	}

	// What PlayerController.Initialize takes for a mission: crit and luck capped by Config, speeds from the definition.
	[Fact]
	public void MissionStatsAreCappedAndTakenFromTheDefinition()
	{
		TP.Character character = profile.Inventory.CharacterMap["c1"];
		PlayerInventory.GearSet gear = new PlayerInventory.GearSet(PlayerInventory.GetMeleeWeaponForId("default", 1), PlayerInventory.GetRangedWeaponForId("default", 1), profile.Inventory.ArmorMap["a1"]);

		// Worked caps: melee crit 0.1 + 0.3 from the default melee's mod 2 = 0.4, capped to
		// MaxMeleeCrit 0.35. Ranged crit 0.05 + 0.02 from mod 5 = 0.07, under the 0.5 cap. Luck
		// 0.02 + 0.5 from a1's mod 4 = 0.52, capped to 0.25.
		Assert.Equal(0.35f, PlayerInventory.GetMeleeCritChance(character, gear), 4);
		Assert.Equal(0.07f, PlayerInventory.GetRangedCritChance(character, gear), 4);
		Assert.Equal(0.25f, PlayerInventory.GetLuckySparkChance(character, gear), 4);
		// Default armor 10 carries no gear mods, so luck drops to the character's own 0.02. Its 40
		// HP replaces a1's 20 + 30 in the HP sum below.
		gear.armor = PlayerInventory.GetArmorForId("default", 1);
		Assert.Equal(0.02f, PlayerInventory.GetLuckySparkChance(character, gear), 4);
		// Without the armor's mods: (100 + 40) * 1.25
		Assert.Equal(175f, PlayerInventory.GetMaxHP(character, gear));
		// These five values equal the CharacterDef fields one for one, with no gear or Config
		// involved.
		Assert.Equal(3f, PlayerInventory.GetPickupRadius(character, dm));
		Assert.Equal(20f, PlayerInventory.GetMoveSpeed(character, dm));
		Assert.Equal(8f, PlayerInventory.GetHorizontalSpeed(character, dm));
		Assert.Equal(30.5f, PlayerInventory.GetCarSpeed(character, dm));
		Assert.Equal(2.5f, PlayerInventory.GetCarAcceleration(character, dm));
	}

	// Seconds between shots from the definition's shots per second (fails with the integer division).
	[Theory]
	[InlineData(30, 0.25f)]
	[InlineData(31, float.PositiveInfinity)]
	public void FireRateIsSecondsBetweenShots(int definitionId, float expected)
	{
		// Definition 30 fires 4 shots per second, so 1 / 4 = 0.25 s. Definition 31 has RateOfFire
		// 0, and float division by zero gives positive infinity instead of throwing.
		Assert.Equal(expected, PlayerInventory.GetRateOfFire(new TP.RangedWeapon("r", definitionId, 1, 0), dm));
	}

	/// <summary>
	/// Every priced case is at level 2, so the price comes from GearLevelUp row 3, the only row,
	/// and the rarity picks the column (rarity 2 gives 200). Rarity 0 is expected to price like
	/// rarity 1. A piece at level 5 or 6 against a MaxLevel of 5 gets -1.
	/// </summary>
	[Theory]
	[InlineData("melee", 1, 2, 100)]
	[InlineData("melee", 5, 2, 500)]
	[InlineData("ranged", 2, 2, 200)]
	[InlineData("ranged", 0, 2, 100)]
	[InlineData("armor", 3, 2, 300)]
	[InlineData("armor", 4, 2, 400)]
	[InlineData("armor", 4, 5, -1)]
	[InlineData("melee", 2, 6, -1)]
	public void UpgradeCostFollowsRarityOfNextLevel(string kind, int rarity, int level, int expected)
	{
		// The catalog definition is passed in directly, so rarity and MaxLevel come from these
		// inline objects rather than from dm's tables. dm is only used for the level-up costs.
		int cost = kind == "melee" ? PlayerInventory.GetCostForMeleeUpgrade(new TP.MeleeWeapon("m", 20, level, 0), new DM.WeaponMelee { Rarity = rarity, MaxLevel = 5 }, dm)
			: kind == "ranged" ? PlayerInventory.GetCostForRangedUpgrade(new TP.RangedWeapon("r", 30, level, 0), new DM.WeaponRanged { Rarity = rarity, MaxLevel = 5 }, dm)
			: PlayerInventory.GetCostForArmorUpgrade(new TP.Armor("a", 10, level, 0, 0), new DM.Armor { Rarity = rarity, MaxLevel = 5 }, dm);
		Assert.Equal(expected, cost);
	}

	// Cumulative XP rows: level 1 at 0, 2 at 100, 3 at 250, 4 (max) at 450.
	[Theory]
	[InlineData(3, 300, 0, 0, 50, 200, 0.25f)]
	[InlineData(2, 300, 1, 0, 50, 200, 0.25f)]
	[InlineData(3, 300, 0, 300, 350, 200, 1f)]
	[InlineData(3, 200, 0, 0, -50, 200, 0f)]
	[InlineData(4, 500, 0, 0, 0, 0, 1f)]
	public void XpBarValues(int level, int xp, int levelAdjustment, int xpAdjustment, int levelXp, int required, float bar)
	{
		// Row 2's levelAdjustment of 1 turns level 2 into level 3, so it matches row 1. Row 3 adds
		// 300 XP: 600 - 250 = 350, and the bar clamps to 1. Row 4's 200 XP is 50 below level 3's
		// start, and the bar clamps to 0. Level 4 has no next row, so both values are 0 and the
		// bar is full.
		TP.Character character = new TP.Character { DefinitionId = 1, Level = level, Xp = xp };
		Assert.Equal(levelXp, PlayerInventory.GetLevelXp(character, dm, levelAdjustment, xpAdjustment));
		Assert.Equal(required, PlayerInventory.GetLevelXpRequired(character, dm, levelAdjustment));
		Assert.Equal(bar, PlayerInventory.GetNormalizedCurrentLevelXp(character, dm, levelAdjustment, xpAdjustment), 4);
	}

	[Fact]
	public void DefaultSlotGivesTheCharactersDefaultGearAtMaxLevel()
	{
		TP.Armor armor = PlayerInventory.GetArmorForId("default", 1);
		TP.MeleeWeapon melee = PlayerInventory.GetMeleeWeaponForId("default", 1);
		TP.RangedWeapon ranged = PlayerInventory.GetRangedWeaponForId("default", 1);
		// Default gear comes at MaxLevel 5, with its stat at the definition's maximum: armor HpMax
		// 40, melee DpMax 15, ranged DpMax 12.
		Assert.Equal(new[] { 10, 5, 40 }, new[] { armor.DefinitionId, armor.Level, armor.Hp });
		Assert.Equal(new[] { 20, 5, 15 }, new[] { melee.DefinitionId, melee.Level, melee.DpMelee });
		Assert.Equal(new[] { 30, 5, 12 }, new[] { ranged.DefinitionId, ranged.Level, ranged.DpRanged });
		// A real inventory id returns the same object stored in the map, not a copy.
		Assert.Same(profile.Inventory.ArmorMap["a1"], PlayerInventory.GetArmorForId("a1", 1));

		// Only the melee slot changes, to m1 (definition 21). Armor a1 is definition 11, and
		// ranged stays "default", so it resolves to the character's default 30.
		profile.EquipmentByCharacterId["c1"].EquippedMeleeWeapon = "m1";
		Assert.Equal(11, PlayerInventory.GetArmorDefIdForCharacterId("c1"));
		Assert.Equal(21, PlayerInventory.GetMeleeWeaponDefIdForCharacterId("c1"));
		Assert.Equal(30, PlayerInventory.GetRangedWeaponDefIdForCharacterId("c1"));
	}

	/// <summary>
	/// The profile owns only definition 1, so definitions 2 and 3 are locked. Hidden needs both
	/// locked and HiddenWhileLocked: definition 2 is hidden, definition 3 has the flag off, and
	/// definition 1 has the flag on but is owned.
	/// </summary>
	[Theory]
	[InlineData(1, false, false)]
	[InlineData(2, true, true)]
	[InlineData(3, true, false)]
	public void LockedAndHiddenCharacters(int definitionId, bool locked, bool hidden)
	{
		Assert.Equal(locked, PlayerInventory.IsCharacterLocked(dm.Characters[definitionId]));
		Assert.Equal(locked, PlayerInventory.IsCharacterLocked(new TP.Character { DefinitionId = definitionId }));
		Assert.Equal(hidden, PlayerInventory.IsCharacterHidden(definitionId));
	}

	[Fact]
	public void CurrencyCountsByName()
	{
		Assert.Equal(7, profile.CurrentStars());
		// The wallet holds "credits" twice (500 and 999), and CurrentGold is expected to report
		// the first entry.
		Assert.Equal(500, profile.CurrentGold());
		// A currency name that is not in the wallet counts as 0.
		Assert.Equal(0, profile.GetCurrencyCount("gems"));
	}

	// Energon regains one unit per RechargeRate ms of server time since the last recharge, up to MaxValue.
	[Theory]
	[InlineData(3, 0, 3)]
	[InlineData(3, 150000, 5)]
	[InlineData(8, 600000, 10)]
	public void EnergonRechargesWithServerTime(int balance, long elapsed, int expected)
	{
		// Item 101 has MaxValue 10 and RechargeRate 60000 ms. 150000 ms holds 2 whole intervals,
		// so 3 + 2 = 5. 600000 ms gives 10 intervals, and 8 + 10 = 18 is capped to 10.
		TP.CurrencyBalance energon = profile.Wallet.Find(x => x.CurrencyName == "energon");
		energon.Balance = balance;
		// The timestamp is anchored to ServerTs, which the constructor set an hour ahead of device
		// time, so the elapsed time is measured on the server clock.
		energon.LastRechargeTimestamp = TimeUtility.ServerTs - elapsed;

		Assert.Equal(expected, profile.CurrentEnergon());
		// Even with a null argument, the expected ratio is this profile's energon over MaxValue,
		// because the constructor installed the profile in the singleton.
		Assert.Equal(expected / 10f, PlayerInventory.GetNormalizedCurrentEnergon(null), 4);
		// The upper bound allows up to a second to pass between setting the timestamp and reading
		// it back.
		Assert.InRange(profile.TimeDifferenceFromLastRecharge(), (float)elapsed, elapsed + 1000f);
	}

	// Progress: mission 1 has 2 stars, mission 2 has 0; map 1 holds missions 1-3, map 2 only the character-specific mission 4.
	[Fact]
	public void StarsAndMissionUnlocks()
	{
		// Mission 2 is unlocked by mission 1, which has 2 stars. Mission 3 waits on mission 2,
		// which has 0 stars. Mission 4 waits on mission 3, which has no progress, and it also
		// requires character 3.
		Assert.True(profile.MissionUnlocked(dm.Missions[2]));
		Assert.False(profile.MissionUnlocked(dm.Missions[3]));
		Assert.False(profile.MissionUnlocked(dm.Missions[4]));
		Assert.Equal(2, profile.StarsEarnedForMission(1));
		Assert.Equal(0, profile.StarsEarnedForMission(4));
		Assert.Equal(2, profile.TotalStarsEarned());
		// The expected objective is the one after the stars already earned: 2 stars gives
		// ObjectiveId3 (13), and 0 stars gives ObjectiveId1 (11).
		Assert.Equal(13, profile.CurrentObjectiveForMission(dm.Missions[1]));
		Assert.Equal(11, profile.CurrentObjectiveForMission(dm.Missions[2]));
		Assert.Equal(2, PlayerInventory.StarsEarnedForMap(1));
		// Map 1 holds three missions, each worth 3 stars, so 3 × 3 = 9.
		Assert.Equal(9, dm.GetTotalStarsForMap(1));
		Assert.False(PlayerInventory.LastMissionCompleteOnMap(1));
		Assert.True(PlayerInventory.LastMissionCompleteOnMap(2));
		Assert.True(profile.IsTutorialComplete());
	}

	[Fact]
	public void CurrentCharacterFallsBackToFirstOwned()
	{
		// c9 is added after c1, so c1 remains the map's first entry and stays the fallback.
		profile.Inventory.CharacterMap["c9"] = new TP.Character { InstanceId = "c9", DefinitionId = 3 };
		// With no stored key, the current character falls back to c1 and the choice is written to
		// the pref.
		Assert.Equal("c1", profile.CurrentCharacter.InstanceId);
		Assert.Equal("c1", PlayerPrefs.GetString(prefKey));
		PlayerPrefs.SetString(prefKey, "c9");
		Assert.Equal("c9", profile.CurrentCharacter.InstanceId);
		Assert.Equal(3, profile.CurrentCharacterDefinitionId());
		// An id that names no owned character falls back to c1 again and overwrites the pref.
		PlayerPrefs.SetString(prefKey, "sold");
		Assert.Equal("c1", profile.CurrentCharacter.InstanceId);
		Assert.Equal("c1", PlayerPrefs.GetString(prefKey));
		Assert.Equal("c9", profile.CharacterInstanceIdForCharachterDefinitionId(3));
		// The profile owns no character of definition 2, so the lookup returns "unknown".
		Assert.Equal("unknown", profile.CharacterInstanceIdForCharachterDefinitionId(2));
	}

	[Fact]
	public void BundleIdsTakeTheirTablesOffset()
	{
		// Each expected id is the definition's BundleId plus its table's offset: character +1000,
		// portrait +6000, ranged +2000, melee +3000, armor +111000, item +4000, gacha +5000, enemy
		// +7000, cinematic +8000, map +112000, character set +1130000. Environment ids get no
		// offset.
		DM.Character character = dm.Characters[1];
		Assert.Equal(1005, dm.GetCharacterBundleId(character));
		Assert.Equal(6007, dm.GetPortraitBundleId(character));
		Assert.Equal(2012, dm.GetRangedWeaponBundleId(dm.WeaponsRanged[30]));
		Assert.Equal(3012, dm.GetMeleeWeaponBundleId(dm.WeaponsMelee[20]));
		Assert.Equal(111007, dm.GetArmorBundleId(dm.Armor[10]));
		Assert.Equal(4002, dm.GetItemBundleId(dm.Items[101]));
		Assert.Equal(5002, dm.GetGachaBundleId(new DM.Gacha { BundleId = 2 }));
		Assert.Equal(7009, dm.GetEnemyAssetBundleId(new DM.EnemyAsset { BundleId = 9 }));
		Assert.Equal(8009, dm.GetCinematicBundleId(new DM.Cinematic { BundleId = 9 }));
		Assert.Equal(112007, dm.GetMapBundleId(new DM.Map { BundleId = 7 }));
		Assert.Equal(1130003, dm.GetCharacterSetBundleId(new DM.CharacterSets { BundleId = 3 }));
		Assert.Equal(4, dm.GetEnvironmentBundleId(new DM.EnvironmentAssetDataModel { BundleId = 4 }));
	}

	[Fact]
	public void CharacterLookups()
	{
		Assert.Equal(new Vector3(1f, 2f, 3f), dm.Attack1TargetVectorForCharacterId(1));
		// Only Atk3TargetZ is set, so x and y stay at their default 0.
		Assert.Equal(new Vector3(0f, 0f, 4f), dm.Attack3TargetVectorForCharacterId(1));
		Assert.Equal(0.5f, dm.Attack2TimeLimitForCharacterId(1));
		Assert.Equal("atk3", dm.Attack3AnimationTriggerForCharacterId(1));
		Assert.Equal(1.5f, dm.ChainAttack2DamageMultiplierForCharacterId(1));
		// CanAltMelee = 1 reads as enabled, while CanAltRanged = 2 does not.
		Assert.True(dm.AltMeleeAttackEnabledForCharacterId(1));
		Assert.False(dm.AltRangedAttackEnabledForCharacterId(1));
		// An unknown character id gives 0 rather than throwing.
		Assert.Equal(0, dm.ObstacleBehaviorForCharacterId(99));
		Assert.Equal(101, dm.ItemForName("energon").Id);
		Assert.Null(dm.ItemForName("missing"));
		// The level is the highest row at or below the XP: 0 gives 1, 180 gives 2, and 1000, past
		// the last row, gives 4. Negative XP still maps to level 1.
		Assert.Equal(new[] { 1, 2, 4, 1 }, new[] { dm.GetLevelForXp(0), dm.GetLevelForXp(180), dm.GetLevelForXp(1000), dm.GetLevelForXp(-5) });
	}

	// Wave set 1: three plain waves at 10, 15, 20 s; 2: a boss in the second wave's third group; 3: an unknown wave.
	[Fact]
	public void MissionWaveRules()
	{
		string error;
		// Both expected totals equal the spawn times summed without the final wave's: 10 + 15 = 25
		// for set 1, and 5 for set 2. A mission id that is not a key gives 0.
		Assert.Equal(25f, dm.TotalWaveSpawnTimeForMission(dm.Missions[1]));
		Assert.Equal(5f, dm.TotalWaveSpawnTimeForMissionId(2));
		Assert.Equal(0f, dm.TotalWaveSpawnTimeForMissionId(77));
		Assert.False(dm.IsBossMission(dm.Missions[1]));
		// Mission 2's second wave is wave 2, whose Group3 is spawn group 3, which contains enemy 2
		// with IsBoss. Mission 1 only reaches enemy 1, since group 2 is empty.
		Assert.True(dm.IsBossMission(dm.Missions[2]));
		Assert.True(dm.IsMissionDataValid(dm.Missions[2], out error));
		// A valid mission still sets the out error, to an empty string.
		Assert.Equal("", error);
		// Wave set 3 points at wave 99, which is not a key in Waves. Wave set 50 does not exist at
		// all. Each failure produces its own message format.
		Assert.False(dm.IsMissionDataValid(dm.Missions[3], out error));
		Assert.Equal("wave set id: 3 - (WaveId does not exist) 99", error);
		Assert.False(dm.IsMissionDataValid(new DM.Mission { MissionId = 8, WaveSetId = 50 }, out error));
		Assert.Equal("mission id: 8 - (WavesetId does not exist) 50", error);
	}

	static DM.GearMod Mod(string type, double amount)
	{
		return new DM.GearMod { Type = type, Amount = amount };
	}

	/// <summary>
	/// All three definitions share the same gear, stats and bundle values, differing only in id and
	/// HiddenWhileLocked. A CharacterReqId of -1 is used for all of them.
	/// </summary>
	static DM.Character CharacterDef(int id, bool hidden)
	{
		return new DM.Character { CharacterId = id, CharacterReqId = -1, HiddenWhileLocked = hidden, DefaultArmorId = 10, DefaultMeleeId = 20, DefaultRangedId = 30,
			MeleeCrit = 0.1, RangedCrit = 0.05, Luck = 0.02, PickupRadius = 3, ForwardSpeed = 20, LateralSpeed = 8, CarSpeed = 30.5, CarAcceleration = 2.5,
			BundleId = 5, PortraitBundleId = 7, CanAltMelee = 1, CanAltRanged = 2, Atk2DmgMult = 1.5, Atk1TargetX = 1, Atk1TargetY = 2, Atk1TargetZ = 3,
			Atk3TargetZ = 4, Atk2Time = 0.5, Atk3Trigger = "atk3" };
	}

	/// <summary>
	/// Every mission shares objectives 11, 12 and 13, so only its stars pick which one is current.
	/// </summary>
	static DM.Mission MissionDef(int id, int mapId, int unlockedBy, int waveSetId, int characterReqId)
	{
		return new DM.Mission { MissionId = id, MapId = mapId, UnlockedBy = unlockedBy, WaveSetId = waveSetId, CharacterReqId = characterReqId,
			ObjectiveId1 = 11, ObjectiveId2 = 12, ObjectiveId3 = 13 };
	}

	static DM.DataModel BuildDataModel()
	{
		DM.DataModel dataModel = new DM.DataModel();
		// These caps are what MissionStatsAreCappedAndTakenFromTheDefinition hits for melee crit
		// and luck.
		dataModel.Config = new DM.Config { MaxMeleeCrit = 0.35, MaxRangedCrit = 0.5, MaxLuck = 0.25 };
		// Only the first mod of a type on a piece counts (mod 6 is hidden behind mod 3); ids that are not keys are empty slots.
		dataModel.GearMods = new Dictionary<int, DM.GearMod> { { 1, Mod("hpPercentage", 0.25) }, { 2, Mod("meleeCritPercentage", 0.3) },
			{ 3, Mod("hpUnit", 30) }, { 4, Mod("luck", 0.5) }, { 5, Mod("rangedCritPercentage", 0.02) }, { 6, Mod("hpUnit", 99) } };
		dataModel.Characters = new Dictionary<int, DM.Character> { { 1, CharacterDef(1, true) }, { 2, CharacterDef(2, true) }, { 3, CharacterDef(3, false) } };
		// Armor 10 is the default armor and has no mods. Armor 11 (a1's definition) gets hpUnit 30
		// from mod 3 and luck 0.5 from mod 4, while mod 6 is ignored.
		dataModel.Armor = new Dictionary<int, DM.Armor> {
			{ 10, new DM.Armor { Rarity = 1, MaxLevel = 5, HpMax = 40, BundleId = 7 } },
			{ 11, new DM.Armor { Rarity = 3, MaxLevel = 10, GearMod1 = 3, GearMod2 = 6, GearMod3 = 4 } } };
		// Melee 20 is the default, with mod 2 (meleeCritPercentage 0.3). Melee 21 backs m1.
		dataModel.WeaponsMelee = new Dictionary<int, DM.WeaponMelee> {
			{ 20, new DM.WeaponMelee { MaxLevel = 5, DpMax = 15, GearMod1 = 2, BundleId = 12 } },
			{ 21, new DM.WeaponMelee { Rarity = 2, MaxLevel = 10 } } };
		// Ranged 30 is the default gun, with hpPercentage 0.25 and rangedCritPercentage 0.02.
		// Ranged 31 exists only for the zero fire-rate case.
		dataModel.WeaponsRanged = new Dictionary<int, DM.WeaponRanged> {
			{ 30, new DM.WeaponRanged { RateOfFire = 4, MaxLevel = 5, DpMax = 12, GearMod1 = 1, GearMod2 = 5, BundleId = 12 } },
			{ 31, new DM.WeaponRanged { RateOfFire = 0 } } };
		dataModel.CharacterXP = new List<DM.CharacterXP> { new DM.CharacterXP { Level = 1, CumulativeXP = 0 }, new DM.CharacterXP { Level = 2, CumulativeXP = 100 },
			new DM.CharacterXP { Level = 3, CumulativeXP = 250 }, new DM.CharacterXP { Level = 4, CumulativeXP = 450 } };
		// Only row 3 exists, so the upgrade-cost cases all start at level 2.
		dataModel.GearLevelUp = new Dictionary<int, DM.GearLevelUp> { { 3, new DM.GearLevelUp { Rarity1TotalCoinCost = 100, Rarity2TotalCoinCost = 200,
			Rarity3TotalCoinCost = 300, Rarity4TotalCoinCost = 400, Rarity5TotalCoinCost = 500 } } };
		// Energon (101) is the only item with a cap and a recharge rate. The credits item has
		// neither.
		dataModel.Items = new Dictionary<int, DM.Item> { { 101, new DM.Item { Id = 101, Name = "energon", MaxValue = 10, RechargeRate = 60000, BundleId = 2 } },
			{ 103, new DM.Item { Id = 103, Name = "credits" } } };
		// The missions form an unlock chain 1 → 2 → 3 → 4. Mission 4 is on map 2 and needs
		// character definition 3.
		dataModel.Missions = new Dictionary<int, DM.Mission> { { 1, MissionDef(1, 1, -1, 1, -1) }, { 2, MissionDef(2, 1, 1, 2, -1) },
			{ 3, MissionDef(3, 1, 2, 3, -1) }, { 4, MissionDef(4, 2, 3, 1, 3) } };
		dataModel.Enemies = new Dictionary<int, DM.Enemy> { { 1, new DM.Enemy { EnemyId = 1 } }, { 2, new DM.Enemy { EnemyId = 2, IsBoss = true } } };
		// Spawn group 2 is empty. Group 3 mixes a plain enemy with the boss, enemy 2.
		dataModel.SpawnGroups = new Dictionary<int, List<DM.SpawnGroup>> { { 1, new List<DM.SpawnGroup> { new DM.SpawnGroup { GroupId = 1, EnemyId = 1 } } },
			{ 2, new List<DM.SpawnGroup>() }, { 3, new List<DM.SpawnGroup> { new DM.SpawnGroup { GroupId = 3, EnemyId = 1 }, new DM.SpawnGroup { GroupId = 3, EnemyId = 2 } } } };
		dataModel.Waves = new Dictionary<int, DM.Wave> { { 1, new DM.Wave { Group1 = 1, Group2 = 1, Group3 = 2 } }, { 2, new DM.Wave { Group1 = 2, Group2 = 1, Group3 = 3 } } };
		dataModel.WaveSets = new Dictionary<int, List<DM.WaveSet>> {
			{ 1, new List<DM.WaveSet> { new DM.WaveSet { WaveId = 1, SpawnTime = 10 }, new DM.WaveSet { WaveId = 1, SpawnTime = 15 }, new DM.WaveSet { WaveId = 1, SpawnTime = 20 } } },
			{ 2, new List<DM.WaveSet> { new DM.WaveSet { WaveId = 1, SpawnTime = 5 }, new DM.WaveSet { WaveId = 2, SpawnTime = 8 } } },
			{ 3, new List<DM.WaveSet> { new DM.WaveSet { WaveId = 99 } } } };
		return dataModel;
	}

	// Owns character c1 (definition 1, level 3, 300 XP) wearing armor a1 and the default weapons; owns melee m1 unworn.
	static TP.UserProfile BuildProfile()
	{
		TP.Inventory inventory = new TP.Inventory();
		// Base HP 100, DpMelee 10 and DpRanged 8 are the starting terms of the HP and damage
		// expectations.
		inventory.CharacterMap = new Dictionary<string, TP.Character> { { "c1", new TP.Character { InstanceId = "c1", DefinitionId = 1, Level = 3, Xp = 300, Hp = 100, DpMelee = 10, DpRanged = 8 } } };
		// a1 is definition 11 at level 4 with 20 HP, the "20 armor hp" in the max-HP sum.
		inventory.ArmorMap = new Dictionary<string, TP.Armor> { { "a1", new TP.Armor("a1", 11, 4, 20, 0) } };
		inventory.MeleeWeaponMap = new Dictionary<string, TP.MeleeWeapon> { { "m1", new TP.MeleeWeapon("m1", 21, 2, 0) } };
		// The ranged map is empty, so the only ranged weapon available is the "default" one.
		inventory.RangedWeaponMap = new Dictionary<string, TP.RangedWeapon>();
		TP.UserProfile userProfile = new TP.UserProfile();
		userProfile.Inventory = inventory;
		userProfile.EquipmentByCharacterId = new Dictionary<string, TP.EquippedGear> { { "c1", new TP.EquippedGear { EquippedArmor = "a1", EquippedMeleeWeapon = "default", EquippedRangedWeapon = "default" } } };
		userProfile.MissionProgress = new Dictionary<int, TP.MissionState> { { 1, new TP.MissionState { MissionId = 1, Stars = 2 } }, { 2, new TP.MissionState { MissionId = 2, Stars = 0 } } };
		// The second "credits" entry lets CurrencyCountsByName check which duplicate is read. The
		// energon entry is the one the recharge test edits.
		userProfile.Wallet = new List<TP.CurrencyBalance> { new TP.CurrencyBalance { CurrencyName = "stars", Balance = 7 }, new TP.CurrencyBalance { CurrencyName = "credits", Balance = 500 },
			new TP.CurrencyBalance { CurrencyName = "energon", Balance = 3 }, new TP.CurrencyBalance { CurrencyName = "credits", Balance = 999 } };
		return userProfile;
	}
}
