/*
 * Fills the gear detail panel: type icon and label, name, level, max level, power, rarity display,
 * and up to three modifier rows, each shown by a GearDetailModHolder. The typed UpdateContainer
 * overloads gather the three modifier ids from the definition and pass the instance's level and
 * power to the shared overload. That overload looks each id up in the data model's GearMods table.
 * StartLevelUpTween and AfterLevelUpTween form a pair that swap the static level and power labels
 * for tweened ones and then back.
 */
using ThriftProtocol;
using ThriftDataModel;

using UnityEngine;

public class GearDetailModHolder : MonoBehaviour
{
	public UILabel statName;
	public UILabel statValue;
	
	/// <summary>
	/// Shows this row and writes the modifier name, plus its amount as formatted by the data model
	/// for the modifier's unit.
	/// </summary>
	public void SetStatDetails(GearMod gearMod, DataModel dataModel) 
	{
		gameObject.SetActive( true );
		
		statName.text = gearMod.Name;
		statValue.text = dataModel.GetGearModAmountForType( gearMod.Unit, gearMod.Amount );
	}
	
	public void HideStatDetails() 
	{
		gameObject.SetActive( false );
	}
}

public class GearDetailStatsContainer : MonoBehaviour
{
    public UILabel gearName;
    public UILabel gearLevel;
    public UILabel gearMaxLevel;
    public UILabel gearPower;
    public UILabel gearType;
    public TweenStat tweenPower;
    public TweenColor tweenLevel;

    public GearDetailModHolder[] gearMods;          // the stat of the weapon/armor, must always be 3 of these
    public GameObject gearModsContainer;            // this gameobject must be disable/enable based on whether there are any modifers.


    public RarityController rarity;

	public GameObject rateOfFireHolder;
    public UILabel rateOfFire;

	public GameObject meleeIcon;
	public GameObject rangedIcon;
	public GameObject armorIcon;
	public void SetType(ItemType itemType)
    {
		// All icons and the rate-of-fire row are hidden first, so only the matching one is turned
		// back on. An item type outside the three cases leaves them all hidden and the gearType
		// text unchanged.
		meleeIcon.SetActive( false );
		armorIcon.SetActive( false );
		rangedIcon.SetActive( false );
        rateOfFireHolder.SetActive(false);		
		
        switch (itemType)
        {
        case ItemType.Armor:            
            armorIcon.SetActive(true);
            gearType.text = "체력";
            break;
        case ItemType.MeleeWeapon:
            meleeIcon.SetActive(true);
            gearType.text = "격투 공격력";
            break;
        case ItemType.RangedWeapon:            
            rangedIcon.SetActive(true);
            gearType.text = "사격 공격력";
            rateOfFireHolder.SetActive(true);
            break;
        }        
    }

    public void UpdateContainer(
        string name,
        int level,
        int maxLevel,
        int power,
        int gearRarity,
        int[] gearModIDs) 
    {
        gearName.text = name;
        gearLevel.text = level.ToString();
        gearMaxLevel.text = "MAX: " + maxLevel.ToString();
        // N0 adds group separators and no decimals, so 12345 under an en-US culture shows as
        // +12,345.
        gearPower.text = "+" + power.ToString("N0");

        var dataModel = DataModelManager.Instance.DataModel;
        UpdateGearStats(dataModel, gearMods, gearModIDs, gearModsContainer);

        rarity.SetRarity(gearRarity);
    }
	
	public void SetRateOfFire(int rof) {
		rateOfFire.text = rof.ToString();
	}
	
	public void UpdateContainer(RangedWeapon gear, WeaponRanged gearData) 
	{
		var gearModIDs = new int[] { gearData.GearMod1, gearData.GearMod2, gearData.GearMod3 };
		// Only the ranged overload sets rate of fire, and SetType shows the row holding it only
		// for ranged items.
		SetRateOfFire( gearData.RateOfFire );
		
		UpdateContainer(gearData.Name, gear.Level, gearData.MaxLevel, gear.DpRanged, gearData.Rarity, gearModIDs);
	}
	
	public void UpdateContainer(MeleeWeapon gear, WeaponMelee gearData) 
	{		
		var gearModIDs = new int[] { gearData.GearMod1, gearData.GearMod2, gearData.GearMod3 };		
		
        UpdateContainer(gearData.Name, gear.Level, gearData.MaxLevel, gear.DpMelee, gearData.Rarity, gearModIDs);     	
	}
	
	public void UpdateContainer( ThriftProtocol.Armor gear, ThriftDataModel.Armor gearData)
	{
        var gearModIDs = new int[] { gearData.GearMod1, gearData.GearMod2, gearData.GearMod3 };
		
        UpdateContainer(gearData.Name, gear.Level, gearData.MaxLevel, gear.Hp, gearData.Rarity, gearModIDs);
	}

    private void UpdateGearStats(DataModel dataModel, GearDetailModHolder[] gearStats, int[] gearModIds, GameObject gearModsContainer)
    {
        // The container starts hidden and is turned on by the first id found in GearMods, so it
        // stays off when no id matches. Unmatched ids hide their own row. gearStats must have at
        // least as many entries as gearModIds, and the overloads always pass three ids.
        gearModsContainer.SetActive(false);

        for (int i = 0; i < gearModIds.Length; i++)
        {
            if (!dataModel.GearMods.ContainsKey(gearModIds[i]))
            {
                gearStats[i].HideStatDetails();
                continue;
            }

            gearModsContainer.SetActive(true);
            gearStats[i].SetStatDetails(dataModel.GearMods[gearModIds[i]], dataModel);
        }
    }

    public void StartLevelUpTween(int startVal, int endVal)
    {
        // A non-null eventReceiver marks a tween in progress, so repeated calls are ignored until
        // AfterLevelUpTween clears it.
        if (tweenLevel.eventReceiver != null)
            return;
        // When it ends, the tween calls AfterLevelUpTween by name on this GameObject.
        tweenLevel.callWhenFinished = "AfterLevelUpTween";
        tweenLevel.eventReceiver = this.gameObject;

        tweenLevel.gameObject.SetActive(true);
        tweenPower.gameObject.SetActive(true);
        gearPower.gameObject.SetActive(false);
        gearLevel.gameObject.SetActive(false);

        // The tweened label starts from the level text currently shown.
        tweenLevel.GetComponent<UILabel>().text = gearLevel.text;


        tweenLevel.ResetToBeginning();

        tweenPower.startVal = startVal;
        tweenPower.endVal = endVal;
        tweenPower.ResetToBeginning();

        tweenLevel.PlayForward();
        tweenPower.PlayForward();
    }

    public void AfterLevelUpTween()
    {
        tweenLevel.gameObject.SetActive(false);
        tweenPower.gameObject.SetActive(false);
        gearPower.gameObject.SetActive(true);
        gearLevel.gameObject.SetActive(true);

        // Clearing the receiver lets the next StartLevelUpTween run.
        tweenLevel.eventReceiver = null;
    }
}
