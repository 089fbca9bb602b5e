using System;
using System.Collections.Generic;
using ThriftDataModel;
using ThriftProtocol;
using UnityEngine;
using Helpers;

public class PlayerInventory
{
    // returns a single armor, melee weapon and ranged weapon
    public struct GearSet
    {
        public MeleeWeapon meleeWeapon;
        public RangedWeapon rangedWeapon;
        public ThriftProtocol.Armor armor;
				
        public GearSet(MeleeWeapon meleeWeapon, RangedWeapon rangedWeapon, ThriftProtocol.Armor armor)
        {
            this.meleeWeapon = meleeWeapon;
            this.rangedWeapon = rangedWeapon;
            this.armor = armor;
        }
    }
	
    // takes in a Character and a GearSet and returns its max health
    // this inefficiently does calculations for all 3 weapons then adds them up
    public static float GetMaxHP(ThriftProtocol.Character character, GearSet gear)
    {
        // total hp from the health arithmetic mod
        float totalHpUnits = GetTotalValueForMod(character.Hp, gear, "hpUnit") + gear.armor.Hp;		
        // total hp from the health percentage boost mods
        float totalHpPercentage = GetTotalValueForMod(0, gear, "hpPercentage");
        // Percentage mods scale the summed flat HP; e.g. 100 base + 20 armor + 30 units with 0.25
        // percentage gives (150)*(1.25) = 187.5, truncated to 187 by the int cast.
        return (int)((totalHpUnits) * (1 + totalHpPercentage));
    }

    // takes in a Character and a Melee Weapon and returns its melee damage amount
    // melee damage amount is the melee damage of the weapon plus the characters melee damage
    public static float GetMeleeDamageAmount(ThriftProtocol.Character character, MeleeWeapon meleeWeapon)
    {
        // Plain sum of character and weapon melee damage; no gear mods or crit are applied here.
        return character.DpMelee + meleeWeapon.DpMelee;
    }

    public static bool IsCharacterSpecificMeleeWeapon(WeaponMelee gear)
    {
        // A requirement id other than the shared "none" constant ties this gear to one character.
        return !gear.CharacterReqId.Equals(SharedConstants.NoCharacterSpecificRequirement);
    }
    public static bool IsCharacterSpecificRangedWeapon(WeaponRanged gear)
    {
        return !gear.CharacterReqId.Equals(SharedConstants.NoCharacterSpecificRequirement);
    }
    public static bool IsCharacterSpecificArmor(ThriftDataModel.Armor gear)
    {
        return !gear.CharacterReqId.Equals(SharedConstants.NoCharacterSpecificRequirement);
    }
    public static bool IsCharacterSpecificMission(Mission mission)
    {
        // Missions with a character requirement are excluded from map completion checks below.
        return !mission.CharacterReqId.Equals(SharedConstants.NoCharacterSpecificRequirement);
    }

    // Takes in a Character and a GearSet and returns the character's melee crit chance.
    // This is the level 1 crit chance plus any bonuses the characters gear give.
    // This assumes an equipped weapon and not our dagger.
    public static float GetMeleeCritChance(ThriftProtocol.Character character, GearSet gear)
    {
        ThriftDataModel.Character characterDef = Singleton<DataModelManager>.Instance.DataModel.CharacterDefinitionForId(character.DefinitionId);
        // The character definition's crit is the base; all three gear pieces add their
        // "meleeCritPercentage" mod on top before the cap.
        float meleeCritPercentage = GetTotalValueForMod((float)characterDef.MeleeCrit, gear, "meleeCritPercentage");
        // cap the crit amount
        return Mathf.Min(meleeCritPercentage, (float)Singleton<DataModelManager>.Instance.DataModel.Config.MaxMeleeCrit);
    }

    // takes in a Character and a Ranged Weapon and returns the ranged damage amount
    // ranged damage  mount is the ranged damage of the weapon plus the character's ranged damage
    public static float GetRangedDamageAmount(ThriftProtocol.Character character, RangedWeapon rangedWeapon)
    {
        return character.DpRanged + rangedWeapon.DpRanged;
    }

    // Takes in a Character and a GearSet and returns the character's ranged crit chance.
    // This is the level 1 crit chance plus any bonuses the characters gear give.
    // This assumes an equipped weapon and not our dagger.
    public static float GetRangedCritChance(ThriftProtocol.Character character, GearSet gear)
    {
        ThriftDataModel.Character characterDef = Singleton<DataModelManager>.Instance.DataModel.CharacterDefinitionForId(character.DefinitionId);
        // Same pattern as melee crit, using the ranged definition value and the
        // "rangedCritPercentage" mod, capped by MaxRangedCrit.
        float rangedCritPercentage = GetTotalValueForMod((float)characterDef.RangedCrit, gear, "rangedCritPercentage");
        // cap the crit amount
        return Mathf.Min(rangedCritPercentage, (float)Singleton<DataModelManager>.Instance.DataModel.Config.MaxRangedCrit);
    }

    // Takes in a ranged weapon and returns the rate of fire
    // This is pulled out because the definition serialized into a mission will not pull out the correct fire rate
    public static float GetRateOfFire(RangedWeapon rangedWeapon, DataModel dataModel)
    {
        // RateOfFire from the data model is inverted into seconds between shots; e.g. 4 gives
        // 0.25. A zero RateOfFire yields infinity, so no shot would ever be spaced enough.
        return 1f / dataModel.WeaponsRanged[rangedWeapon.DefinitionId].RateOfFire;
    }

    // Takes in a character and returns the character's pickup radius.
    public static float GetPickupRadius(ThriftProtocol.Character character, DataModel dataModel)
    {
        return dataModel.Characters[character.DefinitionId].PickupRadius;
    }

    // Takes in a character and returns the character's move speed.
    public static float GetMoveSpeed(ThriftProtocol.Character character, DataModel dataModel)
    {
        return dataModel.Characters[character.DefinitionId].ForwardSpeed;
    }

    // Takes in a character and returns the character's car speed.
    public static float GetCarSpeed(ThriftProtocol.Character character, DataModel dataModel)
    {
        return (float)dataModel.Characters[character.DefinitionId].CarSpeed;
    }

    // Takes in a character and returns the character's car acceleration.
    public static float GetCarAcceleration(ThriftProtocol.Character character, DataModel dataModel)
    {
        return (float)dataModel.Characters[character.DefinitionId].CarAcceleration;
    }

    // Takes in a character and returns the character's horizontal speed.
    public static float GetHorizontalSpeed(ThriftProtocol.Character character, DataModel dataModel)
    {
        return dataModel.Characters[character.DefinitionId].LateralSpeed;
    }

    public static int GetLevelXp(ThriftProtocol.Character character, DataModel dataModel)
    {
        return GetLevelXp(character, dataModel, 0, 0);
    }

    public static int GetLevelXp(ThriftProtocol.Character character, DataModel dataModel, int levelAdjustment, int xpAdjustment)
    {
        // if we're at the max level, there is no level xp
        if (character.Level + levelAdjustment >= dataModel.CharacterXP.Count)
        {
            return 0;
        }
		
        // XP within the level is total XP minus the cumulative XP of the previous entry; e.g.
        // level 3 with 450 XP and entry[2] cumulative 400 gives 50. Level 0 with no adjustment
        // would index -1.
        return (character.Xp + xpAdjustment) - dataModel.CharacterXP[character.Level + levelAdjustment - 1].CumulativeXP;
    }

    public static int GetLevelXpRequired(ThriftProtocol.Character character, DataModel dataModel)
    {
        return GetLevelXpRequired(character, dataModel, 0);
    }

    public static int GetLevelXpRequired(ThriftProtocol.Character character, DataModel dataModel, int levelAdjustment)
    {
        // if we're at the max level, there is no level xp required
        if (character.Level + levelAdjustment >= dataModel.CharacterXP.Count)
        {
            return 0;
        }
        // XP needed for this level is the gap between two cumulative entries; e.g. entry[3]=700
        // minus entry[2]=400 gives 300.
        return dataModel.CharacterXP[character.Level + levelAdjustment].CumulativeXP - 
            dataModel.CharacterXP[character.Level + levelAdjustment - 1].CumulativeXP;
    }

    public static float GetNormalizedCurrentLevelXp(ThriftProtocol.Character character, DataModel dataModel)
    {
        return GetNormalizedCurrentLevelXp(character, dataModel, 0, 0);
    }

    public static float GetNormalizedCurrentLevelXp(ThriftProtocol.Character character, DataModel dataModel, int levelAdjustment, int xpAdjustment)
    {
        int currentXp = PlayerInventory.GetLevelXp(character, dataModel, levelAdjustment, xpAdjustment);
        int requiredXp = PlayerInventory.GetLevelXpRequired(character, dataModel, levelAdjustment);

        // if we're at the max level, current xp is normalized to 1
        if (requiredXp == 0)
        {
            return 1f;
        }
		
        // Clamped so XP past the next threshold, or negative adjusted XP, stays within 0..1.
        return Mathf.Clamp01((float)(currentXp) / (float)requiredXp);
    }

    // return the normalized value (between 0 and 1) of the current energon amount the player has
    public static float GetNormalizedCurrentEnergon(Item energonItem)
    {
        // With no item passed in, the energon item is looked up by its "energon" name; a missing
        // entry leaves it null and the next lines throw.
        if (energonItem == null)
        {
            energonItem = Singleton<DataModelManager>.Instance.DataModel.Items.Values.ToList().
                Find(x => x.Name == "energon");
        }

        int currentEnergon = Singleton<UserProfileManager>.Instance.UserProfile.CurrentEnergon(energonItem);
        int maxEnergon = energonItem.MaxValue;
        // Not clamped, so an amount above MaxValue gives more than 1; a MaxValue of 0 gives
        // infinity or NaN.
        return ((float)currentEnergon / (float)maxEnergon); 
    }

    // get the cost to upgrade the melee weapon, cost is based on rarity of the weapon
    public static int GetCostForMeleeUpgrade(MeleeWeapon gear, WeaponMelee gearData, DataModel dataModel)
    {
        // -1 signals that the gear is already at or above its max level and cannot be upgraded.
        if (gear.Level >= gearData.MaxLevel)
        {
            return -1;
        }
		
        // Costs come from the row for the next level; rarities outside 2..5 fall back to the
        // rarity 1 column.
        switch (gearData.Rarity)
        {
            case 2: return dataModel.GearLevelUp[gear.Level + 1].Rarity2TotalCoinCost;
            case 3: return dataModel.GearLevelUp[gear.Level + 1].Rarity3TotalCoinCost;
            case 4: return dataModel.GearLevelUp[gear.Level + 1].Rarity4TotalCoinCost;
            case 5: return dataModel.GearLevelUp[gear.Level + 1].Rarity5TotalCoinCost;
            default: return dataModel.GearLevelUp[gear.Level + 1].Rarity1TotalCoinCost;
        }
    }
	
    // get the cost to upgrade the ranged weapon, cost is based on rarity of the weapon
    public static int GetCostForRangedUpgrade(RangedWeapon gear, WeaponRanged gearData, DataModel dataModel)
    {
        if (gear.Level >= gearData.MaxLevel)
        {
            return -1;
        }
		
        switch (gearData.Rarity)
        {
            case 2: return dataModel.GearLevelUp[gear.Level + 1].Rarity2TotalCoinCost;
            case 3: return dataModel.GearLevelUp[gear.Level + 1].Rarity3TotalCoinCost;
            case 4: return dataModel.GearLevelUp[gear.Level + 1].Rarity4TotalCoinCost;
            case 5: return dataModel.GearLevelUp[gear.Level + 1].Rarity5TotalCoinCost;
            default: return dataModel.GearLevelUp[gear.Level + 1].Rarity1TotalCoinCost;
        }
    }
	
    // get the cost to upgrade the armor, cost is based on rarity of the armor
    public static int GetCostForArmorUpgrade(ThriftProtocol.Armor gear, ThriftDataModel.Armor gearData, DataModel dataModel)
    {
        if (gear.Level >= gearData.MaxLevel)
        {
            return -1;
        }
		
        switch (gearData.Rarity)
        {
            case 2: return dataModel.GearLevelUp[gear.Level + 1].Rarity2TotalCoinCost;
            case 3: return dataModel.GearLevelUp[gear.Level + 1].Rarity3TotalCoinCost;
            case 4: return dataModel.GearLevelUp[gear.Level + 1].Rarity4TotalCoinCost;
            case 5: return dataModel.GearLevelUp[gear.Level + 1].Rarity5TotalCoinCost;
            default: return dataModel.GearLevelUp[gear.Level + 1].Rarity1TotalCoinCost;
        }
    }

    // get the character's data model instance 
    public static ThriftDataModel.Character GetDataModelCharacter(ThriftProtocol.Character character)
    {
        return Singleton<DataModelManager>.Instance.DataModel.Characters[character.DefinitionId];
    }
	
    // this takes in an instance id for the armor and returns the default armor if the instance id is empty
    public static ThriftProtocol.Armor GetArmorForId(string gearId, int characterDefId)
    {
        ThriftProtocol.Armor gear = Singleton<UserProfileManager>.Instance.UserProfile.ArmorForId(gearId);
        // A null lookup means no owned armor for this id, so a default built at max level from the
        // character's default armor definition is returned instead.
        if (gear == null)
        {
            DataModel dataModel = Singleton<DataModelManager>.Instance.DataModel;
            ThriftDataModel.Armor gearData = dataModel.ArmorDefinitionForId(dataModel.Characters[characterDefId].DefaultArmorId);
            // The default armor has no instance id, so it is never stored in the profile.
            gear = new ThriftProtocol.Armor(null, dataModel.Characters[characterDefId].DefaultArmorId, gearData.MaxLevel, gearData.HpMax, 0);
        }
        return gear;
    }
	
    // this takes in an instance id for the weapon and returns the default weapon if the instance id is empty
    public static MeleeWeapon GetMeleeWeaponForId(string gearId, int characterDefId)
    {
        MeleeWeapon gear = Singleton<UserProfileManager>.Instance.UserProfile.MeleeWeaponForId(gearId);
        if (gear == null)
        {
            DataModel dataModel = Singleton<DataModelManager>.Instance.DataModel;
            WeaponMelee gearData = dataModel.MeleeWeaponDefinitionForId(dataModel.Characters[characterDefId].DefaultMeleeId);
            // Default melee is created at max level with the definition's max damage, since it has
            // no owned instance.
            gear = new MeleeWeapon(null, dataModel.Characters[characterDefId].DefaultMeleeId, gearData.MaxLevel, 0); 
            gear.DpMelee = gearData.DpMax;
        }
        return gear;
    }
	
    // this takes in an instance id for the weapon and returns the default weapon if the instance id is empty
    public static RangedWeapon GetRangedWeaponForId(string gearId, int characterDefId)
    {
        RangedWeapon gear = Singleton<UserProfileManager>.Instance.UserProfile.RangedWeaponForId(gearId);
        if (gear == null)
        {
            DataModel dataModel = Singleton<DataModelManager>.Instance.DataModel;
            WeaponRanged gearData = dataModel.RangedWeaponDefinitionForId(dataModel.Characters[characterDefId].DefaultRangedId);
            // Default ranged is created at max level with the definition's max damage, since it
            // has no owned instance.
            gear = new RangedWeapon(null, dataModel.Characters[characterDefId].DefaultRangedId, gearData.MaxLevel, 0);
            gear.DpRanged = gearData.DpMax;
        }
        return gear;
    }
	
    // returns the armor def id for a character that doesnt have the armor instance id set.
    public static int GetArmorDefIdForCharacterId(string instanceId)
    {
        UserProfile profile = Singleton<UserProfileManager>.Instance.UserProfile;
		
        // The default armor has no owned instance, so its id comes from the character definition
        // instead of the equipment map.
        if (profile.IsDefaultArmorEquipped(instanceId))
        {
            return Singleton<DataModelManager>.Instance.DataModel.Characters[profile.CharacterForId(instanceId).DefinitionId].DefaultArmorId;
        }
		
        return (profile.ArmorForId(profile.EquipmentByCharacterId[instanceId].EquippedArmor)).DefinitionId;
		
    }
	
    public static int GetRangedWeaponDefIdForCharacterId(string instanceId)
    {
        UserProfile profile = Singleton<UserProfileManager>.Instance.UserProfile;
		
        if (profile.IsDefaultRangedEquipped(instanceId))
        {
            return Singleton<DataModelManager>.Instance.DataModel.Characters[profile.CharacterForId(instanceId).DefinitionId].DefaultRangedId;
        }
		
        return (profile.RangedWeaponForId(profile.EquipmentByCharacterId[instanceId].EquippedRangedWeapon)).DefinitionId;
    }
	
    public static int GetMeleeWeaponDefIdForCharacterId(string instanceId)
    {
        UserProfile profile = Singleton<UserProfileManager>.Instance.UserProfile;
		
        if (profile.IsDefaultMeleeEquipped(instanceId))
        {
            return Singleton<DataModelManager>.Instance.DataModel.Characters[profile.CharacterForId(instanceId).DefinitionId].DefaultMeleeId;
        }
		
        return (profile.MeleeWeaponForId(profile.EquipmentByCharacterId[instanceId].EquippedMeleeWeapon)).DefinitionId;
    }

    public static float GetLuckySparkChance(ThriftProtocol.Character character, GearSet gear)
    {
        ThriftDataModel.Character characterDef = Singleton<DataModelManager>.Instance.DataModel.CharacterDefinitionForId(character.DefinitionId);
        float luckySparkChance = GetTotalValueForMod((float)characterDef.Luck, gear, "luck");
        return Mathf.Min(luckySparkChance, (float)Singleton<DataModelManager>.Instance.DataModel.Config.MaxLuck);
    }

    /// <summary>
    /// Sums a named mod across melee, ranged and armor definitions plus the character's base; each
    /// stat getter passes its own base and mod name.
    /// </summary>
    private static float GetTotalValueForMod(float characterVal, GearSet gear, string modName)
    {
        WeaponMelee meleeGearData = Singleton<DataModelManager>.Instance.DataModel.MeleeWeaponDefinitionForId(gear.meleeWeapon.DefinitionId);
        WeaponRanged rangedGearData = Singleton<DataModelManager>.Instance.DataModel.RangedWeaponDefinitionForId(gear.rangedWeapon.DefinitionId);
        ThriftDataModel.Armor armorGearData = Singleton<DataModelManager>.Instance.DataModel.ArmorDefinitionForId(gear.armor.DefinitionId);
        float meleeVal = Singleton<DataModelManager>.Instance.DataModel.ValueForMod(meleeGearData, modName);			
        float rangedVal = Singleton<DataModelManager>.Instance.DataModel.ValueForMod(rangedGearData, modName);
        float armorVal = Singleton<DataModelManager>.Instance.DataModel.ValueForMod(armorGearData, modName);
        return characterVal + meleeVal + rangedVal + armorVal;		
    }

    public static CharacterLevelEvolution GetNextCharacterEvolution(ThriftProtocol.Character character)
    {
        CharacterLevelEvolution evolution = null;
        // Matches on MaxLevel, not the current Level, so the evolution found is the one that
        // unlocks at the current level cap.
        int characterLevel = character.MaxLevel;
        List<CharacterLevelEvolution> characterLevelEvolutions = Singleton<DataModelManager>.Instance.DataModel.CharacterLevelEvolution[character.DefinitionId];
        foreach (CharacterLevelEvolution characterLevelEvolution in characterLevelEvolutions)
        {
            if (characterLevelEvolution.RequiredLevel == characterLevel)
            {
                // Of several entries with the same required level, the last one in the list wins.
                if (evolution != null && characterLevelEvolution.RequiredLevel < evolution.RequiredLevel)
                    continue;

                evolution = characterLevelEvolution;
            }
        }
        return evolution;
    }

    /// <summary>
    /// A null definition counts as unlocked; otherwise the character is locked when the profile
    /// owns no character with that definition id.
    /// </summary>
    public static bool IsCharacterLocked(ThriftDataModel.Character character)
    {
        if (character == null)
            return false;

        Dictionary<string, ThriftProtocol.Character> derp = Singleton<UserProfileManager>.Instance.UserProfile.Inventory.CharacterMap;
        ThriftProtocol.Character profileCharacter = derp.Values.ToList().Find(x => x.DefinitionId == character.CharacterId);
        if (profileCharacter == null)
            return true;

        return false;
    }

    public static bool IsCharacterHidden(int definitionId)
    {
        // Only characters flagged HiddenWhileLocked can be hidden, and only until the profile owns
        // one.
        if (Singleton<DataModelManager>.Instance.DataModel.Characters[definitionId].HiddenWhileLocked)
        {
            ThriftProtocol.Character profileCharacter = Singleton<UserProfileManager>.Instance.UserProfile.Inventory.CharacterMap.Values.ToList().Find(c => c.DefinitionId == definitionId);
            if (profileCharacter == null)
                return true;
        }

        return false;
    }

    public static bool IsCharacterLocked(ThriftProtocol.Character character)
    {
        if (character == null)
            return false;

        Dictionary<string, ThriftProtocol.Character> derp = Singleton<UserProfileManager>.Instance.UserProfile.Inventory.CharacterMap;
        ThriftProtocol.Character profileCharacter = derp.Values.ToList().Find(x => x.DefinitionId == character.DefinitionId);
        if (profileCharacter == null)
            return true;

        return false;
    }

    public static bool LastMissionCompleteOnMap(int mapId)
    {
        UserProfile profile = Singleton<UserProfileManager>.Instance.UserProfile;
        DataModel dataModel = Singleton<DataModelManager>.Instance.DataModel;
        foreach (Mission mission in dataModel.Missions.Values)
        {
            if (mission.MapId == mapId && !PlayerInventory.IsCharacterSpecificMission(mission))
            {
                // A non-character-specific mission on the map with no progress entry or zero stars
                // means the map is incomplete; a map with no such missions counts as complete.
                if (!profile.MissionProgress.ContainsKey(mission.MissionId) || profile.MissionProgress[mission.MissionId].Stars <= 0)
                {
                    return false;
                }
            }
        }
        return true;
    }

    public static int StarsEarnedForMap(int mapId)
    {
        int stars = 0;
        UserProfile profile = Singleton<UserProfileManager>.Instance.UserProfile;
        DataModel dataModel = Singleton<DataModelManager>.Instance.DataModel;
        if (profile.MissionProgress == null || profile.MissionProgress.Count == 0)
        {
            return 0;
        }
        foreach (MissionState missionState in profile.MissionProgress.Values)
        {
            // Every progress entry must exist in Missions, or the lookup throws.
            stars += dataModel.Missions[missionState.MissionId].MapId == mapId ? missionState.Stars : 0;
        }
        return stars;
    }
}
