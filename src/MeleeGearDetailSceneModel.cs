/*
 * Supplies the melee weapon list and melee-specific behavior for the gear detail scene, on top of
 * the base scene model. FilterRarity builds the private meleeList from the player's inventory, and
 * the sort and reverse methods then reorder it in place. ScrollListCount and SetButtonDetails read
 * that list by index, so FilterRarity must run before any of them. When a weapon is selected, its
 * instance comes from the inventory and its static definition from the WeaponsMelee map by
 * DefinitionId; these fill the stats container, turntable and equip button. Equipping is sent to
 * the server through SessionManager, which reports back through a callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ThriftDataModel;
using ThriftProtocol;
using UnityEngine;

public class MeleeGearDetailSceneModel : GearDetailSceneModel
{
	/// <summary>
	/// Filtered and sorted view of owned melee weapons; it stays null until FilterRarity runs.
	/// </summary>
	private MeleeWeapon[] meleeList;

	public MeleeGearDetailSceneModel()
	{
		headingString = "격투 무기";
		gearType = ItemType.MeleeWeapon;
	}

	public override void Reset()
	{
		UserProfile userProfile = Singleton<UserProfileManager>.Instance.UserProfile;
		// True when the inventory holds no melee weapon at all, whatever filter is applied later.
		noGearOwned = userProfile.Inventory.MeleeWeaponMap.Values.Count <= 0;
		// Starts the highlight on the melee weapon the current character has equipped; the
		// dictionary lookup throws if that character has no entry.
		currentlyHighlightedGearId = userProfile.EquipmentByCharacterId[userProfile.CurrentCharacter.InstanceId].EquippedMeleeWeapon;
	}

	/// <summary>
	/// Keeps only owned weapons whose definition rarity appears in the given array, so an empty
	/// array yields an empty list. Every owned weapon's DefinitionId must exist in WeaponsMelee, or
	/// the lookup throws.
	/// </summary>
	public override void FilterRarity(int[] rarity)
	{
		Dictionary<int, WeaponMelee> gearData = Singleton<DataModelManager>.Instance.DataModel.WeaponsMelee;
		List<MeleeWeapon> list = new List<MeleeWeapon>();
		foreach (MeleeWeapon value in Singleton<UserProfileManager>.Instance.UserProfile.Inventory.MeleeWeaponMap.Values)
		{
			MeleeWeapon gear = value;
			if ((Array.FindIndex(rarity, (int x) => x == gearData[gear.DefinitionId].Rarity)) >= 0)
			{
				list.Add(gear);
			}
		}
		// The order follows the inventory map's enumeration, so a sort is needed afterwards for a
		// defined order.
		meleeList = list.ToArray();
	}

	/// <summary>
	/// Sorts by rarity, highest first, then sorts each run of equal rarity by level, highest first.
	/// Example: with rarities 4,2,2,1 after the first pass, rarity 2 gives start 1, last 2 and
	/// length 2, and rarity 1 gives start 3 and length 1.
	/// </summary>
	public override void SortByRarityThenLevel()
	{
		Dictionary<int, WeaponMelee> meleeData = Singleton<DataModelManager>.Instance.DataModel.WeaponsMelee;
		Sort(0, meleeList.Length, new MeleeSortByRarity(meleeData));
		for (int i = 0; i < RARITY.Length; i++)
		{
			int startIndex = IndexOfRarity(RARITY[i], meleeData);
			// When a rarity is absent, both indexes are -1 and length comes out as 1, so only the
			// startIndex check below skips it.
			int length = LastIndexOfRarity(RARITY[i], meleeData) - startIndex + 1;
			if (startIndex >= 0)
			{
				// Array.Sort is not stable, so weapons with equal rarity and level may come out in
				// any order.
				Sort(startIndex, length, new MeleeSortByLevel());
			}
		}
	}

	public override void SortByPower()
	{
		// Orders by DpMelee, highest first.
		Sort(0, meleeList.Length, new MeleeSortByPower());
	}

	public override void ReverseList()
	{
		// Flips whatever order the last sort or filter produced, for example to show the lowest
		// values first.
		Array.Reverse(meleeList);
	}

	public override int ScrollListCount
	{
		get
		{
			return meleeList.Length;
		}
	}

	/// <summary>
	/// Returns the key of the first character found whose equipped melee weapon is this instance,
	/// or null when no character holds it.
	/// </summary>
	public override string EquippedOnCharacterInServer(string gearInstanceId)
	{
		foreach (KeyValuePair<string, EquippedGear> item in Singleton<UserProfileManager>.Instance.UserProfile.EquipmentByCharacterId)
		{
			if (item.Value.EquippedMeleeWeapon == gearInstanceId)
			{
				return item.Key;
			}
		}
		return null;
	}

	/// <summary>
	/// Refreshes only the level shown on an existing button, looking the weapon up again by the
	/// instance id stored on it.
	/// </summary>
	public override void SetUpgradedDetails(GearScrollButtonController button)
	{
		MeleeWeapon meleeWeapon = Singleton<UserProfileManager>.Instance.UserProfile.MeleeWeaponForId(button.gearInstanceId);
		button.ShowGearLevel(meleeWeapon.Level);
	}

	/// <summary>
	/// index must lie in 0..ScrollListCount-1. The instance id is stored on the button so later
	/// calls can find the weapon again.
	/// </summary>
	public override void SetButtonDetails(GearScrollButtonController button, int index)
	{
		MeleeWeapon meleeWeapon = meleeList[index];
		WeaponMelee weaponMelee = Singleton<DataModelManager>.Instance.DataModel.WeaponsMelee[meleeWeapon.DefinitionId];
		button.gearInstanceId = meleeWeapon.InstanceId;
		button.rarity.SetRarity(weaponMelee.Rarity);
		button.ShowGearImage(weaponMelee.ThumbnailAsset, Singleton<DataModelManager>.Instance.DataModel.GetMeleeWeaponBundleId(weaponMelee));
		button.ShowGearLevel(meleeWeapon.Level);
	}

	/// <summary>
	/// cb runs when the SetMeleeWeapon completion delegate fires; it must not be null, or that
	/// invocation throws.
	/// </summary>
	public override void SetGearInServer(string gearInstanceId, string characterId, Action cb)
	{
		ThriftProtocol.Equipment.SetEquipmentRequest setEquipmentRequest = new ThriftProtocol.Equipment.SetEquipmentRequest();
		setEquipmentRequest.CharacterInstanceId = characterId;
		setEquipmentRequest.ItemInstanceId = gearInstanceId;
		SessionManager.Inventory.SetMeleeWeapon(setEquipmentRequest, delegate
		{
			cb.Invoke();
		});
	}

	/// <summary>
	/// Shows the default melee weapon for the current character's definition, with the equip button
	/// disabled and the character-specific label hidden.
	/// </summary>
	public override void UpdateSceneUIWithDefaultData(GearDetailStatsContainer gearStats, ButtonController equipButton, CharacterTurntableController turntable, GameObject characterSpecificHolder)
	{
		MeleeWeapon meleeWeaponForId = PlayerInventory.GetMeleeWeaponForId(SharedConstants.DefaultGearId, Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacter.DefinitionId);
		WeaponMelee weaponMelee = Singleton<DataModelManager>.Instance.DataModel.WeaponsMelee[meleeWeaponForId.DefinitionId];
		UpdateCommonUIStats(meleeWeaponForId, weaponMelee, gearStats, turntable);
		characterSpecificHolder.SetActive(false);
		equipButton.Enable(false);
	}

	public override void UpdateSceneUIWithData(GearScrollButtonController button, GearDetailStatsContainer gearStats, ButtonController equipButton, UILabel equipButtonText, CharacterTurntableController turntable, GameObject characterSpecificHolder, UILabel characterSpecificText)
	{
		MeleeWeapon meleeWeapon = Singleton<UserProfileManager>.Instance.UserProfile.Inventory.MeleeWeaponMap[button.gearInstanceId];
		WeaponMelee weaponMelee = Singleton<DataModelManager>.Instance.DataModel.WeaponsMelee[meleeWeapon.DefinitionId];
		UpdateCommonUIStats(meleeWeapon, weaponMelee, gearStats, turntable);
		characterSpecificHolder.SetActive(false);
		// The locally equipped weapon gets the unequip state and returns before the character
		// check.
		if (currentlyEquippedLocalGearId == button.gearInstanceId)
		{
			MakeUnequipButtonState(equipButton, equipButtonText);
			return;
		}
		MakeEquipButtonState(equipButton, equipButtonText);
		// MakeEquipButtonState enables the button, so disabling it for a weapon tied to another
		// character set has to come after that call.
		if (PlayerInventory.IsCharacterSpecificMeleeWeapon(weaponMelee) && weaponMelee.CharacterReqId != PlayerInventory.GetDataModelCharacter(Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacter).CharacterReqId)
		{
			EnableCharacterSpecificText(characterSpecificHolder, characterSpecificText, Singleton<DataModelManager>.Instance.DataModel.CharacterSets[weaponMelee.CharacterReqId].SetName);
			equipButton.Enable(false);
		}
	}

	/// <summary>
	/// Shared by both display paths: it fills the stats container, records DpMelee as currentPower
	/// and refreshes the turntable with this weapon's definition.
	/// </summary>
	private void UpdateCommonUIStats(MeleeWeapon currSelcted, WeaponMelee dataSelected, GearDetailStatsContainer gearStats, CharacterTurntableController turntable)
	{
		gearStats.UpdateContainer(currSelcted, dataSelected);
		currentPower = currSelcted.DpMelee;
		turntable.MeleeWeaponRefreshOnGearDetail(currSelcted.DefinitionId);
	}

	/// <summary>
	/// PlayerInventory computes the cost from the instance, its definition and the whole data
	/// model.
	/// </summary>
	public override int UpgradeCost(GearScrollButtonController button)
	{
		MeleeWeapon meleeWeapon = Singleton<UserProfileManager>.Instance.UserProfile.Inventory.MeleeWeaponMap[button.gearInstanceId];
		WeaponMelee item = Singleton<DataModelManager>.Instance.DataModel.WeaponsMelee[meleeWeapon.DefinitionId];
		return PlayerInventory.GetCostForMeleeUpgrade(meleeWeapon, item, Singleton<DataModelManager>.Instance.DataModel);
	}

	/// <summary>
	/// The upgrade animation is chosen by the weapon definition's rarity.
	/// </summary>
	public override void OnUpgradeSuccessful(CharacterTurntableController turntable, string instanceId)
	{
		MeleeWeapon meleeWeapon = Singleton<UserProfileManager>.Instance.UserProfile.Inventory.MeleeWeaponMap[instanceId];
		WeaponMelee weaponMelee = Singleton<DataModelManager>.Instance.DataModel.WeaponsMelee[meleeWeapon.DefinitionId];
		turntable.PlayGearUpgradeAnimation(weaponMelee.Rarity, ItemType.MeleeWeapon);
	}

	/// <summary>
	/// The sell price comes straight from the owned instance and is widened to float.
	/// </summary>
	public override float SellCost(GearScrollButtonController button)
	{
		return Singleton<UserProfileManager>.Instance.UserProfile.Inventory.MeleeWeaponMap[button.gearInstanceId].SellPrice;
	}

	/// <summary>
	/// Only melee overrides this hook, turning on the turntable's left-hand animation flag.
	/// </summary>
	public override void SetTurntableAnimationFlags(CharacterTurntableController turntable)
	{
		turntable.playLeftHandAnim = true;
	}

	/// <summary>
	/// Sorts only the range from startIndex through startIndex+length-1 of meleeList, in place.
	/// </summary>
	private void Sort(int startIndex, int length, IComparer parameter)
	{
		Array.Sort(meleeList, startIndex, length, parameter);
	}

	/// <summary>
	/// Linear scans, one from each end. They bound a contiguous run only because the list has
	/// already been sorted by rarity.
	/// </summary>
	private int IndexOfRarity(int rarity, Dictionary<int, WeaponMelee> gearData)
	{
		for (int i = 0; i < meleeList.Length; i++)
		{
			if (gearData[meleeList[i].DefinitionId].Rarity == rarity)
			{
				return i;
			}
		}
		return -1;
	}

	private int LastIndexOfRarity(int rarity, Dictionary<int, WeaponMelee> gearData)
	{
		for (int i = meleeList.Length - 1; i >= 0; i--)
		{
			if (gearData[meleeList[i].DefinitionId].Rarity == rarity)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Each comparer here compares y to x, which gives descending order: DpMelee 80 sorts before
	/// DpMelee 50.
	/// </summary>
	private class MeleeSortByPower : IComparer
	{
		int IComparer.Compare(object x, object y)
		{
			return ((MeleeWeapon)y).DpMelee.CompareTo(((MeleeWeapon)x).DpMelee);
		}
	}

	/// <summary>
	/// Holds the definition map so that rarity can be read by DefinitionId during comparison.
	/// </summary>
	private class MeleeSortByRarity : IComparer
	{
		private Dictionary<int, WeaponMelee> gearData;

		public MeleeSortByRarity(Dictionary<int, WeaponMelee> meleeDictionary)
		{
			gearData = meleeDictionary;
		}

		int IComparer.Compare(object x, object y)
		{
			return gearData[((MeleeWeapon)y).DefinitionId].Rarity.CompareTo(gearData[((MeleeWeapon)x).DefinitionId].Rarity);
		}
	}

	private class MeleeSortByLevel : IComparer
	{
		int IComparer.Compare(object x, object y)
		{
			return ((MeleeWeapon)y).Level.CompareTo(((MeleeWeapon)x).Level);
		}
	}
}
