/*
 * Supplies the ranged-weapon half of a gear detail screen by overriding GearDetailSceneModel
 * hooks. FilterRarity builds rangedList from the player's inventory, the sort methods and
 * ReverseList reorder it in place, and ScrollListCount and SetButtonDetails read it by position to
 * fill scroll buttons. The UI update methods look gear up by instance id in the profile inventory
 * and look up its definition in the DataModelManager WeaponsRanged table. They then push stats,
 * turntable state and equip button state. SetGearInServer sends a SetEquipmentRequest through
 * SessionManager and passes the caller's callback along.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ThriftDataModel;
using ThriftProtocol;
using ThriftProtocol.Equipment;

public class RangedGearDetailSceneModel : GearDetailSceneModel
{
    /// <summary>
    /// Filled only by FilterRarity, so that must run before any sort, ReverseList, ScrollListCount
    /// or SetButtonDetails call, since these read it by position.
    /// </summary>
    private RangedWeapon[] rangedList;
    
    public RangedGearDetailSceneModel()
    {
        headingString = "사격 무기";
        gearType = ItemType.RangedWeapon;
    }
    
    public override void Reset()
    {
        UserProfile profile = UserProfileManager.Instance.UserProfile;
        // True when the inventory holds no ranged weapons at all, regardless of any rarity filter.
        noGearOwned = profile.Inventory.RangedWeaponMap.Values.Count <= 0;
        // Looks up the current character's equipment by instance id; the dictionary indexer throws
        // KeyNotFoundException if that character has no entry.
        currentlyHighlightedGearId = profile.EquipmentByCharacterId[profile.CurrentCharacter.InstanceId].EquippedRangedWeapon;
    }

    public override void FilterRarity(int[] rarity)
    {
        Dictionary<int, ThriftDataModel.WeaponRanged> gearData = DataModelManager.Instance.DataModel.WeaponsRanged;
        List<RangedWeapon> filtered = new List<RangedWeapon>();
        foreach (RangedWeapon gear in UserProfileManager.Instance.UserProfile.Inventory.RangedWeaponMap.Values)
        {
            // Keeps gear whose definition rarity appears anywhere in the array: with rarity {3,
            // 4}, a rarity 2 weapon is dropped; an empty array keeps nothing.
            if (Array.FindIndex(rarity, x => x == gearData[gear.DefinitionId].Rarity) >= 0)
                filtered.Add(gear);
        }
        // Replaces the previous list, so earlier sorting or reversing is lost.
        rangedList = filtered.ToArray();
    }

    public override void SortByRarityThenLevel()
    {
        Dictionary<int, ThriftDataModel.WeaponRanged> gearData = DataModelManager.Instance.DataModel.WeaponsRanged;
        // Start by sorting by rarity (highest to lowest)
        Sort(0, rangedList.Length, new RangedSortByRarity(gearData));

        // The first pass makes each rarity one contiguous run, so sorting the span from its first
        // to its last index orders only that rarity by level. For example, rarities [5, 5, 3] give
        // rarity 5 a start of 0 and a length of 2. The rarity comparer ignores level, so this
        // second pass is what orders levels.
        for (int i = 0; i < RARITY.Length; i++)
        {
            int startIndex = IndexOfRarity(RARITY[i], gearData);
            int length = LastIndexOfRarity(RARITY[i], gearData) - startIndex + 1;
            // An absent rarity gives -1 for both ends and a length of 1, so the startIndex check
            // is what keeps Sort from getting index -1.
            if (startIndex >= 0) Sort(startIndex, length, new RangedSortByLevel());
        }
    }

    public override void SortByPower()
    {
        // Orders by DpRanged, highest first.
        Sort(0, rangedList.Length, new RangedSortByPower());
    }

    public override void ReverseList()
    {
        Array.Reverse(rangedList);
    }

    public override int ScrollListCount
    {
        get { return rangedList.Length; }
    }

    public override string EquippedOnCharacterInServer(string gearInstanceId)
    {
        // Returns the key of the first character whose ranged slot holds this instance id, or null
        // when none does.
        foreach (KeyValuePair<string, EquippedGear> characterGear in UserProfileManager.Instance.UserProfile.EquipmentByCharacterId)
        {
            if (characterGear.Value.EquippedRangedWeapon == gearInstanceId)
                return characterGear.Key;
        }
        return null;
    }

    public override void SetUpgradedDetails(GearScrollButtonController button)
    {
        // Reads the level fresh from the profile by the button's instance id rather than from
        // rangedList, so a just-upgraded level shows.
        RangedWeapon gear = UserProfileManager.Instance.UserProfile.RangedWeaponForId(button.gearInstanceId);
        button.ShowGearLevel(gear.Level);
    }

    public override void SetButtonDetails(GearScrollButtonController button, int index)
    {
        // index is a position in the filtered and sorted rangedList, not an inventory key.
        RangedWeapon gear = rangedList[index];
        ThriftDataModel.WeaponRanged gearData = DataModelManager.Instance.DataModel.WeaponsRanged[gear.DefinitionId];

        button.gearInstanceId = gear.InstanceId;
        button.rarity.SetRarity(gearData.Rarity);
        button.ShowGearImage(gearData.ThumbnailAsset, DataModelManager.Instance.DataModel.GetRangedWeaponBundleId(gearData));
        button.ShowGearLevel(gear.Level);
    }

    public override void SetGearInServer(string gearInstanceId, string characterId, Action cb)
    {
        SetEquipmentRequest request = new SetEquipmentRequest();
        request.CharacterInstanceId = characterId;
        request.ItemInstanceId = gearInstanceId;
        // The lambda wraps cb for SessionManager; cb runs whenever SetRangedWeapon invokes its
        // callback.
        SessionManager.Inventory.SetRangedWeapon(request, () => cb());
    }

    public override void UpdateSceneUIWithDefaultData
    (
        GearDetailStatsContainer gearStats, ButtonController equipButton, CharacterTurntableController turntable, UnityEngine.GameObject characterSpecificHolder
    )
    {
        // Uses the default gear for the current character's definition; the character-specific
        // panel is hidden and the equip button is disabled.
        RangedWeapon selected = (RangedWeapon)PlayerInventory.GetRangedWeaponForId(SharedConstants.DefaultGearId, UserProfileManager.Instance.UserProfile.CurrentCharacter.DefinitionId);
        ThriftDataModel.WeaponRanged selectedDataModel = DataModelManager.Instance.DataModel.WeaponsRanged[selected.DefinitionId];
        UpdateCommonUIStats(selected, selectedDataModel, gearStats, turntable);
        characterSpecificHolder.SetActive(false);
        equipButton.Enable(false);
    }
    public override void UpdateSceneUIWithData
    (
        GearScrollButtonController button, GearDetailStatsContainer gearStats, ButtonController equipButton,
        UILabel equipButtonText, CharacterTurntableController turntable, UnityEngine.GameObject characterSpecificHolder, UILabel characterSpecificText
    )
    {
        // Throws KeyNotFoundException if the button's instance id is no longer in the inventory
        // map.
        RangedWeapon selected = UserProfileManager.Instance.UserProfile.Inventory.RangedWeaponMap[button.gearInstanceId];
        ThriftDataModel.WeaponRanged selectedDataModel = DataModelManager.Instance.DataModel.WeaponsRanged[selected.DefinitionId];
        UpdateCommonUIStats(selected, selectedDataModel, gearStats, turntable);
        characterSpecificHolder.SetActive(false);
        // Gear matching currentlyEquippedLocalGearId gets the unequip state; any other gear gets
        // the equip state, which may be disabled below.
        if (currentlyEquippedLocalGearId == button.gearInstanceId)
            MakeUnequipButtonState(equipButton, equipButtonText);
        else
        {
            MakeEquipButtonState(equipButton, equipButtonText);

            // disable equip button and show character specific text if gear needs to be equipped by another character
            if (PlayerInventory.IsCharacterSpecificRangedWeapon(selectedDataModel) && selectedDataModel.CharacterReqId != PlayerInventory.GetDataModelCharacter(UserProfileManager.Instance.UserProfile.CurrentCharacter).CharacterReqId)
            {
                EnableCharacterSpecificText(characterSpecificHolder, characterSpecificText, DataModelManager.Instance.DataModel.CharacterSets[selectedDataModel.CharacterReqId].SetName);
                equipButton.Enable(false);
            }
        }
    }
    /// <summary>
    /// Shared by both UI update paths: fills the stats panel, records DpRanged as currentPower and
    /// shows this weapon on the turntable.
    /// </summary>
    private void UpdateCommonUIStats(RangedWeapon currSelcted, ThriftDataModel.WeaponRanged dataSelected, GearDetailStatsContainer gearStats, CharacterTurntableController turntable)
    {
        gearStats.UpdateContainer(currSelcted, dataSelected);
        currentPower = currSelcted.DpRanged;
        turntable.RangedWeaponRefreshOnGearDetail(currSelcted.DefinitionId);
    }
    public override int UpgradeCost(GearScrollButtonController button)
    {
        RangedWeapon gear = UserProfileManager.Instance.UserProfile.Inventory.RangedWeaponMap[button.gearInstanceId];
        ThriftDataModel.WeaponRanged gearData = DataModelManager.Instance.DataModel.WeaponsRanged[gear.DefinitionId];

        // Delegates the cost to PlayerInventory, passing the instance, its definition and the
        // whole data model.
        return PlayerInventory.GetCostForRangedUpgrade(gear, gearData, DataModelManager.Instance.DataModel);
    }

    public override void OnUpgradeSuccessful(CharacterTurntableController turntable, string instanceId)
    {
        RangedWeapon upgradedGear = UserProfileManager.Instance.UserProfile.Inventory.RangedWeaponMap[instanceId];
        ThriftDataModel.WeaponRanged gearData = DataModelManager.Instance.DataModel.WeaponsRanged[upgradedGear.DefinitionId];

        turntable.PlayGearUpgradeAnimation(gearData.Rarity, ItemType.RangedWeapon);
    }

    public override float SellCost(GearScrollButtonController button)
    {
        return UserProfileManager.Instance.UserProfile.Inventory.RangedWeaponMap[button.gearInstanceId].SellPrice;
    }

    public override void SetTurntableAnimationFlags(CharacterTurntableController turntable)
    {
        turntable.playRightHandAnim = true;
    }

    private void Sort(int startIndex, int length, IComparer parameter)
    {
        // Sorts in place only the span from startIndex up to, but not including, startIndex +
        // length.
        Array.Sort((RangedWeapon[])rangedList, startIndex, length, parameter);
    }

    private int IndexOfRarity(int rarity, Dictionary<int, ThriftDataModel.WeaponRanged> gearData)
    {
        // Linear scan from the front; LastIndexOfRarity scans from the back, and each returns -1
        // when no gear has this rarity.
        for (int i = 0; i < rangedList.Length; i++)
        {
            if (gearData[rangedList[i].DefinitionId].Rarity == rarity)
                return i;
        }
        return -1;
    }

    private int LastIndexOfRarity(int rarity, Dictionary<int, ThriftDataModel.WeaponRanged> gearData)
    {
        for (int i = rangedList.Length - 1; i >= 0; i--)
        {
            if (gearData[rangedList[i].DefinitionId].Rarity == rarity)
                return i;
        }
        return -1;
    }

    // #############################################
    // Private Sub Classes
    // #############################################
    private class RangedSortByPower : IComparer
    {
        /// <summary>
        /// Compares y to x to sort descending: DpRanged values of 40 and 25 put 40 first.
        /// </summary>
        int IComparer.Compare(Object x, Object y) { return ((RangedWeapon)y).DpRanged.CompareTo(((RangedWeapon)x).DpRanged); }
    }

    private class RangedSortByRarity : IComparer
    {
        private Dictionary<int, ThriftDataModel.WeaponRanged> gearData;
        public RangedSortByRarity(Dictionary<int, ThriftDataModel.WeaponRanged> rangedDictionary) { gearData = rangedDictionary; }
        /// <summary>
        /// Sorts descending by the definition rarity looked up in gearData, and throws if a
        /// definition id is missing.
        /// </summary>
        int IComparer.Compare(Object x, Object y) { return gearData[((RangedWeapon)y).DefinitionId].Rarity.CompareTo(gearData[((RangedWeapon)x).DefinitionId].Rarity); }
    }

    private class RangedSortByLevel : IComparer
    {
        /// <summary>
        /// Sorts descending by Level, leaving equal levels in no defined order.
        /// </summary>
        int IComparer.Compare(Object x, Object y) { return ((RangedWeapon)y).Level.CompareTo(((RangedWeapon)x).Level); }
    }
}
