/*
 * Fills a gacha result card for a melee weapon, ranged weapon or armor item from the shared data
 * model: name, type label, stat text and icon, rarity icon, background, name colour and thumbnail.
 * SetGearInfo looks the item up by product type and id, writes the labels, then hands off to
 * SetGearImage for the thumbnail and SetRarity for the rarity visuals. PlayAnimation and
 * ResetAnimation run every child alpha and position tween forward or backward.
 */
using UnityEngine;

public class GachaGearInfoController : MonoBehaviour {
	public GameObject GearItem;
	public UILabel GearName;
	public UILabel Rarity;
	public UILabel GearType;
	public UILabel GearInfo1;
	public UILabel GearInfo2;
	public GameObject GearInfo2Obj;
	public UITexture RarityIcon;
	public UITexture Info1Icon;
	public UITexture Backgroud;
	public Texture[] InfoIcons;
	
	private string gearName;
	private string gearType;
	private string gearInfo1;
	private string gearInfo2;
	private int rarityIndex;
	
	private ItemIcon gearIcon;
	/// <summary>
	/// Looks up the ItemIcon on GearItem on first access and keeps it for later calls.
	/// </summary>
	public ItemIcon GearIcon
	{
		get
		{
			if (gearIcon == null)
			{
				gearIcon = GearItem.GetComponent<ItemIcon>();
			}
			
			return gearIcon;
		}
	}

	// Use this for initialization
	void Start () {
	}
	
	public void PlayAnimation()
	{
		// The children are searched on every call, so tweens added after an earlier call are
		// included too.
		var alphaAnimations = GetComponentsInChildren<TweenAlpha>()  as TweenAlpha[];
		var posAnimations = GetComponentsInChildren<TweenPosition>()  as TweenPosition[];
		
		foreach (var animation in alphaAnimations)
		{
			animation.Play();
		}
		
		foreach (var animation in posAnimations)
		{
			animation.Play();
		}
	}
	
	public void ResetAnimation()
	{
		var alphaAnimations = GetComponentsInChildren<TweenAlpha>()  as TweenAlpha[];
		var posAnimations = GetComponentsInChildren<TweenPosition>()  as TweenPosition[];
		
		foreach (var animation in alphaAnimations)
		{
			// Plays the same tweens backward, returning them toward their start values.
			animation.PlayReverse();
		}
		
		foreach (var animation in posAnimations)
		{
			animation.PlayReverse();
		}
	}
	
	public void SetGearInfo(ThriftDataModel.GachaBucket bucketItem)
	{
        ThriftDataModel.DataModel dataModel = DataModelManager.Instance.DataModel;
        int itemId = bucketItem.ProductId;
        
        // A product type outside these three cases leaves the fields from any earlier call, or
        // their defaults, in place, and those are still written to the labels below.
        switch (bucketItem.ProductType)
        {
            case ThriftProtocol.ItemType.MeleeWeapon:
                gearName = dataModel.WeaponsMelee[itemId].Name;
                gearInfo1 = dataModel.WeaponsMelee[itemId].DpMin.ToString();
                gearType = "격투 무기";
                // Rarity in the data starts at 1 while RarityMap starts at 0, so rarity 3 selects
                // RarityMap[2].
                rarityIndex = dataModel.WeaponsMelee[itemId].Rarity-1;
                break;
            case ThriftProtocol.ItemType.RangedWeapon:
                gearName = dataModel.WeaponsRanged[itemId].Name;
                gearInfo1 = dataModel.WeaponsRanged[itemId].DpMin.ToString();
                // Only ranged weapons set gearInfo2, which is what makes the second stat row
                // appear below.
                gearInfo2 = dataModel.WeaponsRanged[itemId].RateOfFire.ToString();
                gearType = "사격 무기";
                rarityIndex = dataModel.WeaponsRanged[itemId].Rarity-1;
                break;
            case ThriftProtocol.ItemType.Armor:
                gearName = dataModel.Armor[itemId].Name;
                gearInfo1 = dataModel.Armor[itemId].HpMin.ToString();
                gearType = "강화 기술";
                rarityIndex = dataModel.Armor[itemId].Rarity-1;
                break;
        }
        
        GearName.text = gearName;
        GearType.text = gearType;
        GearInfo1.text = "+" + gearInfo1;
        // The stat icon index is the enum's numeric value minus one, so an ItemType whose value is
        // 1 uses InfoIcons[0]; InfoIcons must be ordered to match.
        int idx = System.Convert.ToInt32(bucketItem.ProductType);
        Info1Icon.mainTexture = InfoIcons[idx - 1];
        if (gearInfo2 != null)
        {
            // The second stat row is only switched on here; nothing in this class switches it off.
            GearInfo2Obj.SetActive(true);
            GearInfo2.text = gearInfo2;
        }
        
        SetGearImage(bucketItem, GearItem);
        SetRarity(rarityIndex);
	}

    /// <summary>
    /// One entry per rarity level, filled in the Inspector; SetRarity applies all four fields
    /// together.
    /// </summary>
    [System.Serializable]
    public class RarityData
    {
        public string name;
        public Texture icon;
        public Texture background;
        public Color color;
    }
    public RarityData[] RarityMap;
    void SetRarity(int idx)
    {
        // idx must fall inside RarityMap; it arrives as the item's rarity minus one.
        RarityIcon.mainTexture = RarityMap[idx].icon;
        Rarity.text = RarityMap[idx].name;
        Backgroud.mainTexture  = RarityMap[idx].background;
        GearName.color = RarityMap[idx].color;
    }
    void SetGearImage(ThriftDataModel.GachaBucket bucketItem, GameObject obj)
    {
        var icon = obj.GetComponent<ItemIcon>();
        var dataModel = DataModelManager.Instance.DataModel;
        // assetName stays null for other product types, which skips setIcon and leaves the current
        // icon as it was.
        string assetName = null;
        int bundleId = 0;
        int itemId = bucketItem.ProductId;
        
        // Icon
        switch (bucketItem.ProductType)
        {
            case ThriftProtocol.ItemType.MeleeWeapon:
                assetName = dataModel.WeaponsMelee[itemId].ThumbnailAsset;
                bundleId = dataModel.GetMeleeWeaponBundleId(dataModel.WeaponsMelee[itemId]);
                break;
            case ThriftProtocol.ItemType.RangedWeapon:
                assetName = dataModel.WeaponsRanged[itemId].ThumbnailAsset;
                bundleId = dataModel.GetRangedWeaponBundleId(dataModel.WeaponsRanged[itemId]);

                break;
            case ThriftProtocol.ItemType.Armor:
                assetName = dataModel.Armor[itemId].ThumbnailAsset;
                bundleId = dataModel.GetArmorBundleId(dataModel.Armor[itemId]);

                break;

        }
        
        if (assetName != null)
        {
            icon.setIcon(assetName,bundleId);
        }
        
    }
}
