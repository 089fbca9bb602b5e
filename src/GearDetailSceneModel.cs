/*
 * Base model for the gear detail scene, made up of shared state fields plus virtual hooks that
 * each gear kind overrides. The defaults give an empty list (count 0), an upgrade cost of -1, no
 * owning character (null) and a sell price of 0, and every other hook does nothing. The public
 * helpers set the equip button's label and handler name, and show a label naming the character set
 * that gear is limited to.
 */
using System;
using ThriftProtocol;
using UnityEngine;

public class GearDetailSceneModel : SceneModel
{
	public string currentlyHighlightedGearId;

	/// <summary>
	/// Subclasses compare this with a button's instance id to choose between the equip and unequip
	/// states.
	/// </summary>
	public string currentlyEquippedLocalGearId;

	public int waitingForServerChangeStatus;

	public string headingString;

	public ItemType gearType;

	/// <summary>
	/// Set by subclasses from the selected gear's stat each time the stats are shown.
	/// </summary>
	public int currentPower;

	public bool noGearOwned;

	/// <summary>
	/// Rarity values 1 through 5, which subclasses walk when sorting each rarity run by level.
	/// </summary>
	protected readonly int[] RARITY = new int[5] { 1, 2, 3, 4, 5 };

	public virtual int ScrollListCount
	{
		get
		{
			return 0;
		}
	}

	public virtual void Reset()
	{
	}

	public virtual void UpdateSceneUIWithDefaultData(GearDetailStatsContainer gearStats, ButtonController equipButton, CharacterTurntableController turntable, GameObject characterSpecificHolder)
	{
	}

	public virtual void SetButtonDetails(GearScrollButtonController button, int index)
	{
	}

	public virtual void SetUpgradedDetails(GearScrollButtonController button)
	{
	}

	public virtual void UpdateSceneUIWithData(GearScrollButtonController button, GearDetailStatsContainer gearStats, ButtonController equipButton, UILabel equipButtonText, CharacterTurntableController turntable, GameObject characterSpecificHolder, UILabel characterSpecificText)
	{
	}

	public virtual void SetGearInServer(string gearInstanceId, string characterId, Action cb)
	{
	}

	public virtual int UpgradeCost(GearScrollButtonController button)
	{
		return -1;
	}

	public virtual string EquippedOnCharacterInServer(string gearInstanceId)
	{
		return null;
	}

	public virtual float SellCost(GearScrollButtonController button)
	{
		return 0f;
	}

	public virtual void SetTurntableAnimationFlags(CharacterTurntableController turntable)
	{
	}

	public virtual void OnUpgradeSuccessful(CharacterTurntableController turntable, string instanceId)
	{
	}

	public virtual void ReverseList()
	{
	}

	public virtual void SortByRarityThenLevel()
	{
	}

	public virtual void SortByPower()
	{
	}

	public virtual void FilterRarity(int[] rarity)
	{
	}

	/// <summary>
	/// Enables the button and selects its equip handler by name.
	/// </summary>
	public void MakeEquipButtonState(ButtonController button, UILabel buttonText)
	{
		button.Enable(true);
		buttonText.text = "장착";
		button.functionName = "OnEquipButtonPressed";
	}

	/// <summary>
	/// Enables the button and selects its unequip handler by name.
	/// </summary>
	public void MakeUnequipButtonState(ButtonController button, UILabel buttonText)
	{
		button.Enable(true);
		buttonText.text = "장착 해제";
		button.functionName = "OnUnequipButtonPressed";
	}

	/// <summary>
	/// Appends a fixed suffix to the set name and makes the holder visible.
	/// </summary>
	public void EnableCharacterSpecificText(GameObject holder, UILabel label, string characterReqName)
	{
		label.text = characterReqName + " 전용";
		holder.SetActive(true);
	}
}
