/*
 * Supplies the armor list and armor-specific behavior for the gear detail scene, on top of the
 * base scene model. FilterRarity builds the private armorList from the player's inventory, and the
 * sort and reverse methods then reorder it in place. ScrollListCount and SetButtonDetails read
 * that list by index, so FilterRarity must run before any of them. When gear is selected, the
 * armor instance comes from the inventory and its static definition from the data model by
 * DefinitionId; together they fill the stats container, turntable and equip button. Equipping is
 * sent to the server through SessionManager, which reports back through a callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ThriftProtocol;
using UnityEngine;

public class ArmorGearDetailSceneModel : GearDetailSceneModel
{
	/// <summary>
	/// Filtered and sorted view of owned armor; it stays null until FilterRarity runs.
	/// </summary>
	private Armor[] armorList;

	public ArmorGearDetailSceneModel()
	{
		headingString = "강화 기술";
		gearType = ItemType.Armor;
	}

	public override void Reset()
	{
		UserProfile userProfile = Singleton<UserProfileManager>.Instance.UserProfile;
		// True when the inventory holds no armor at all, whatever filter is applied later.
		noGearOwned = userProfile.Inventory.ArmorMap.Values.Count <= 0;
		// Starts the highlight on the armor the current character has equipped; the dictionary
		// lookup throws if that character has no entry.
		currentlyHighlightedGearId = userProfile.EquipmentByCharacterId[userProfile.CurrentCharacter.InstanceId].EquippedArmor;
	}

	/// <summary>
	/// Keeps only owned armor whose definition rarity appears in the given array, so an empty array
	/// yields an empty list. Every owned armor's DefinitionId must exist in the data model, or the
	/// lookup throws.
	/// </summary>
	public override void FilterRarity(int[] rarity)
	{
		Dictionary<int, ThriftDataModel.Armor> gearData = Singleton<DataModelManager>.Instance.DataModel.Armor;
		List<Armor> list = new List<Armor>();
		foreach (Armor value in Singleton<UserProfileManager>.Instance.UserProfile.Inventory.ArmorMap.Values)
		{
			Armor gear = value;
			if ((Array.FindIndex(rarity, (int x) => x == gearData[gear.DefinitionId].Rarity)) >= 0)
			{
				list.Add(gear);
			}
		}
		// The order follows the inventory map's enumeration, so a sort is needed afterwards for a
		// defined order.
		armorList = list.ToArray();
	}

	/// <summary>
	/// Sorts by rarity, highest first, then sorts each run of equal rarity by level, highest first.
	/// Example: with rarities 5,5,3 after the first pass, rarity 5 gives start 0, last 1 and length
	/// 2, and rarity 3 gives start 2 and length 1.
	/// </summary>
	public override void SortByRarityThenLevel()
	{
		Dictionary<int, ThriftDataModel.Armor> armorData = Singleton<DataModelManager>.Instance.DataModel.Armor;
		Sort(0, armorList.Length, new ArmorSortByRarity(armorData));
		for (int i = 0; i < RARITY.Length; i++)
		{
			int startIndex = IndexOfRarity(RARITY[i], armorData);
			// When a rarity is absent, both indexes are -1 and length comes out as 1, so only the
			// startIndex check below skips it.
			int length = LastIndexOfRarity(RARITY[i], armorData) - startIndex + 1;
			if (startIndex >= 0)
			{
				// Array.Sort is not stable, so armor with equal rarity and level may come out in
				// any order.
				Sort(startIndex, length, new ArmorSortByLevel());
			}
		}
	}

	public override void SortByPower()
	{
		// Orders by Hp, highest first.
		Sort(0, armorList.Length, new ArmorSortByPower());
	}

	public override void ReverseList()
	{
		// Flips whatever order the last sort or filter produced, for example to show the lowest
		// values first.
		Array.Reverse(armorList);
	}

	/// <summary>
	/// Returns the key of the first character found whose equipped armor is this instance, or null
	/// when no character wears it.
	/// </summary>
	public override string EquippedOnCharacterInServer(string gearInstanceId)
	{
		foreach (KeyValuePair<string, EquippedGear> item in Singleton<UserProfileManager>.Instance.UserProfile.EquipmentByCharacterId)
		{
			if (item.Value.EquippedArmor == gearInstanceId)
			{
				return item.Key;
			}
		}
		return null;
	}

	public override int ScrollListCount
	{
		get
		{
			return armorList.Length;
		}
	}

	/// <summary>
	/// Refreshes only the level shown on an existing button, looking the armor up again by the
	/// instance id stored on it.
	/// </summary>
	public override void SetUpgradedDetails(GearScrollButtonController button)
	{
		Armor armor = Singleton<UserProfileManager>.Instance.UserProfile.ArmorForId(button.gearInstanceId);
		button.ShowGearLevel(armor.Level);
	}

	/// <summary>
	/// index must lie in 0..ScrollListCount-1. The instance id is stored on the button so later
	/// calls can find the armor again.
	/// </summary>
	public override void SetButtonDetails(GearScrollButtonController button, int index)
	{
		Armor armor = armorList[index];
		ThriftDataModel.Armor armorDefinition = Singleton<DataModelManager>.Instance.DataModel.Armor[armor.DefinitionId];
		button.gearInstanceId = armor.InstanceId;
		button.rarity.SetRarity(armorDefinition.Rarity);
		button.ShowGearImage(armorDefinition.ThumbnailAsset, Singleton<DataModelManager>.Instance.DataModel.GetArmorBundleId(armorDefinition));
		button.ShowGearLevel(armor.Level);
	}

	/// <summary>
	/// cb runs when the SetArmor completion delegate fires; it must not be null, or that invocation
	/// throws.
	/// </summary>
	public override void SetGearInServer(string gearInstanceId, string characterId, Action cb)
	{
		ThriftProtocol.Equipment.SetEquipmentRequest setEquipmentRequest = new ThriftProtocol.Equipment.SetEquipmentRequest();
		setEquipmentRequest.CharacterInstanceId = characterId;
		setEquipmentRequest.ItemInstanceId = gearInstanceId;
		SessionManager.Inventory.SetArmor(setEquipmentRequest, delegate
		{
			cb.Invoke();
		});
	}

	/// <summary>
	/// Shows the default armor for the current character's definition, with the equip button
	/// disabled and the character-specific label hidden.
	/// </summary>
	public override void UpdateSceneUIWithDefaultData(GearDetailStatsContainer gearStats, ButtonController equipButton, CharacterTurntableController turntable, GameObject characterSpecificHolder)
	{
		Armor armorForId = PlayerInventory.GetArmorForId(SharedConstants.DefaultGearId, Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacter.DefinitionId);
		ThriftDataModel.Armor armor = Singleton<DataModelManager>.Instance.DataModel.Armor[armorForId.DefinitionId];
		UpdateCommonUIStats(armorForId, armor, gearStats, turntable);
		characterSpecificHolder.SetActive(false);
		equipButton.Enable(false);
	}

	public override void UpdateSceneUIWithData(GearScrollButtonController button, GearDetailStatsContainer gearStats, ButtonController equipButton, UILabel equipButtonText, CharacterTurntableController turntable, GameObject characterSpecificHolder, UILabel characterSpecificText)
	{
		Armor armor = Singleton<UserProfileManager>.Instance.UserProfile.Inventory.ArmorMap[button.gearInstanceId];
		ThriftDataModel.Armor armorDefinition = Singleton<DataModelManager>.Instance.DataModel.Armor[armor.DefinitionId];
		UpdateCommonUIStats(armor, armorDefinition, gearStats, turntable);
		characterSpecificHolder.SetActive(false);
		// The locally equipped armor gets the unequip state and returns before the character
		// check.
		if (currentlyEquippedLocalGearId == button.gearInstanceId)
		{
			MakeUnequipButtonState(equipButton, equipButtonText);
			return;
		}
		MakeEquipButtonState(equipButton, equipButtonText);
		// MakeEquipButtonState enables the button, so disabling it for armor tied to another
		// character set has to come after that call.
		if (PlayerInventory.IsCharacterSpecificArmor(armorDefinition) && armorDefinition.CharacterReqId != PlayerInventory.GetDataModelCharacter(Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacter).CharacterReqId)
		{
			EnableCharacterSpecificText(characterSpecificHolder, characterSpecificText, Singleton<DataModelManager>.Instance.DataModel.CharacterSets[armorDefinition.CharacterReqId].SetName);
			equipButton.Enable(false);
		}
	}

	/// <summary>
	/// Shared by both display paths: it fills the stats container, records the armor's Hp as
	/// currentPower and shows the armor on the turntable.
	/// </summary>
	private void UpdateCommonUIStats(Armor currSelcted, ThriftDataModel.Armor dataSelected, GearDetailStatsContainer gearStats, CharacterTurntableController turntable)
	{
		gearStats.UpdateContainer(currSelcted, dataSelected);
		currentPower = currSelcted.Hp;
		turntable.EnableArmorDisplay(true);
		turntable.ShowArmor(currSelcted.DefinitionId);
	}

	/// <summary>
	/// PlayerInventory computes the cost from the instance, its definition and the whole data
	/// model.
	/// </summary>
	public override int UpgradeCost(GearScrollButtonController button)
	{
		Armor armor = Singleton<UserProfileManager>.Instance.UserProfile.Inventory.ArmorMap[button.gearInstanceId];
		ThriftDataModel.Armor item = Singleton<DataModelManager>.Instance.DataModel.Armor[armor.DefinitionId];
		return PlayerInventory.GetCostForArmorUpgrade(armor, item, Singleton<DataModelManager>.Instance.DataModel);
	}

	/// <summary>
	/// The upgrade animation is chosen by the armor definition's rarity.
	/// </summary>
	public override void OnUpgradeSuccessful(CharacterTurntableController turntable, string instanceId)
	{
		Armor armor = Singleton<UserProfileManager>.Instance.UserProfile.Inventory.ArmorMap[instanceId];
		ThriftDataModel.Armor armorDefinition = Singleton<DataModelManager>.Instance.DataModel.Armor[armor.DefinitionId];
		turntable.PlayGearUpgradeAnimation(armorDefinition.Rarity, ItemType.Armor);
	}

	/// <summary>
	/// The sell price comes straight from the owned instance and is widened to float.
	/// </summary>
	public override float SellCost(GearScrollButtonController button)
	{
		return Singleton<UserProfileManager>.Instance.UserProfile.Inventory.ArmorMap[button.gearInstanceId].SellPrice;
	}

	/// <summary>
	/// Sorts only the range from startIndex through startIndex+length-1 of armorList, in place.
	/// </summary>
	private void Sort(int startIndex, int length, IComparer parameter)
	{
		Array.Sort(armorList, startIndex, length, parameter);
	}

	/// <summary>
	/// Linear scans, one from each end. They bound a contiguous run only because the list has
	/// already been sorted by rarity.
	/// </summary>
	private int IndexOfRarity(int rarity, Dictionary<int, ThriftDataModel.Armor> gearData)
	{
		for (int i = 0; i < armorList.Length; i++)
		{
			if (gearData[armorList[i].DefinitionId].Rarity == rarity)
			{
				return i;
			}
		}
		return -1;
	}

	private int LastIndexOfRarity(int rarity, Dictionary<int, ThriftDataModel.Armor> gearData)
	{
		for (int i = armorList.Length - 1; i >= 0; i--)
		{
			if (gearData[armorList[i].DefinitionId].Rarity == rarity)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Each comparer here compares y to x, which gives descending order: an armor with Hp 200 sorts
	/// before one with Hp 100.
	/// </summary>
	private class ArmorSortByPower : IComparer
	{
		int IComparer.Compare(object x, object y)
		{
			return ((Armor)y).Hp.CompareTo(((Armor)x).Hp);
		}
	}

	/// <summary>
	/// Holds the definition map so that rarity can be read by DefinitionId during comparison.
	/// </summary>
	private class ArmorSortByRarity : IComparer
	{
		private Dictionary<int, ThriftDataModel.Armor> gearData;

		public ArmorSortByRarity(Dictionary<int, ThriftDataModel.Armor> armorDictionary)
		{
			gearData = armorDictionary;
		}

		int IComparer.Compare(object x, object y)
		{
			return gearData[((Armor)y).DefinitionId].Rarity.CompareTo(gearData[((Armor)x).DefinitionId].Rarity);
		}
	}

	private class ArmorSortByLevel : IComparer
	{
		int IComparer.Compare(object x, object y)
		{
			return ((Armor)y).Level.CompareTo(((Armor)x).Level);
		}
	}
}
