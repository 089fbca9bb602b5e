/*
 * Builds the row of gacha reward models from the ids a purchase returned, loads each model's asset
 * asynchronously, and slides the row so that a chosen item sits at the start position. InitList
 * must run first. It sizes UnlockedGearList, spawns one GachaRevealObject per id through
 * CreateProxyObjects, and lays the objects out end to end. Each spawn raises a pending-load
 * counter that the load callbacks lower, so IsGearLoading stays true until every started load has
 * reported back. Phase scripts then read UnlockedGearList and bonusItems and call OffsetGear to
 * scroll the row.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ThriftDataModel;
using ThriftProtocol;

public class GearModelsHolder : MonoBehaviour
{
    public GameObject masterWeapon;
    public GameObject masterArmor;

    public Transform gearStartPos;

    /// <summary>
    /// List of items that gets presented to the user.
    /// </summary>
    public GachaRevealObject[] UnlockedGearList { get; set; }
    public List<GachaExtraItem> bonusItems;
    

    /// <summary>
    /// Number of started asset loads whose callbacks have not yet run. CreateProxyObject raises it,
    /// and AfterTechLoaded and AfterWeaponLoaded lower it.
    /// </summary>
    private int _gearCurrentlyLoading;

    public bool IsGearLoading { get { return _gearCurrentlyLoading != 0; } }


    #region NEW Gacha Flow
    
    /// <summary>
    /// Gifted definition ids, kept from InitList only so that CheckForGiftsAndNotify can count them
    /// later. A null list counts as zero.
    /// </summary>
    private List<int> _giftedMeleeIds;
    private List<int> _giftedRangeIds;
    private List<int> _giftedTechIds;

    public void InitList(List<string> rangedIds, List<string> meleeIds, List<string> techIds, List<GachaExtraItem> gachaExtraItems, List<int> giftedMeleeIds, List<int> giftedRangeIds, List<int> giftedTechIds)
    {
        // The array length must equal the number of proxies CreateProxyObjects spawns, because
        // each proxy writes to its own slot by a running index. A null list adds 0, so 2 ranged, 1
        // melee and 1 gifted tech id give 4 slots.
        int gachaItemSize = (rangedIds == null ? 0 :rangedIds.Count) + (meleeIds == null ? 0 : meleeIds.Count) + (techIds == null ? 0 : techIds.Count)
            + (giftedMeleeIds == null ? 0 : giftedMeleeIds.Count) + (giftedRangeIds == null ? 0 : giftedRangeIds.Count) + (giftedTechIds == null ? 0 : giftedTechIds.Count);
        
        UnlockedGearList = new GachaRevealObject[gachaItemSize];
        this.bonusItems = gachaExtraItems;
        _gearCurrentlyLoading = 0;

        _giftedMeleeIds = giftedMeleeIds;
        _giftedRangeIds = giftedRangeIds;
        _giftedTechIds = giftedTechIds;

        CreateProxyObjects(rangedIds, meleeIds, techIds, giftedMeleeIds, giftedRangeIds, giftedTechIds);

        // Runs after every slot has been filled by the spawns, so the sort and layout see no empty
        // entries.
        RepositionGear();
    }

    public IEnumerator OffsetGear(int toIndex, float gearTranslateTime)
    {
        float totalTime = 0;

        Vector3 startPos = this.transform.localPosition;
        // Assumes even spacing. The first item's nextGearPos offset times toIndex is how far the
        // row must shift back so that item toIndex sits where item 0 started, and toIndex 0
        // returns the row to the origin.
        Vector3 endPos = -UnlockedGearList[0].nextGearPos.localPosition * toIndex;

        while (totalTime < gearTranslateTime)
        {
            totalTime += Time.deltaTime;
			// Vector3.Lerp clamps t to 1, so the last frame, where totalTime overshoots, lands
			// exactly on endPos.
			this.transform.localPosition = Vector3.Lerp(startPos, endPos, totalTime / gearTranslateTime);
            yield return null;
        }
    }

    private void RepositionGear()
    {
        Vector3 currentPos = this.gearStartPos.position;

        // The sort uses GachaRevealObject's own comparison, so the final order can differ from
        // spawn order. Each item is then placed at the previous item's nextGearPos, chaining them
        // from gearStartPos.
        Array.Sort(this.UnlockedGearList);

        foreach (GachaRevealObject gearObject in this.UnlockedGearList)
        {
            gearObject.transform.position = currentPos;
            currentPos = gearObject.nextGearPos.position;
        }
    }

    public void CheckForGiftsAndNotify()
    {
        int totalGiftCount = (this._giftedMeleeIds == null ? 0 : this._giftedMeleeIds.Count) + (this._giftedRangeIds == null ? 0 : this._giftedRangeIds.Count) + (this._giftedTechIds == null ? 0 : this._giftedTechIds.Count);

        if (totalGiftCount > 0)
        {
            // One gift gives the singular sentence, and 3 gifts give the formatted plural "3 items
            // have been put into your Inbox."
            string message = totalGiftCount == 1 ? "1 item has been put into your Inbox." : string.Format("{0} items have been put into your Inbox.", totalGiftCount);
            StandardPopupDataModel model = StandardPopupDataModel.Ok("Inventory Full", message, StandardPopupDataModel.StandarPopupType.Normal);
            PopupManager.Show(model);
        }
    }

	private void CreateProxyObjects(
		List< string > rangedIds,
		List< string > meleeIds,
		List< string > techIds,
		List<int> giftedMeleeIds,
        List<int> giftedRangeIds,
        List<int> giftedTechIds)
    {
		var dataModel = DataModelManager.Instance.DataModel;
        var userProfile = UserProfileManager.Instance.UserProfile;

        int index = 0;

		// Gifted ids are already definition ids and go first. The owned instance ids in rangedIds
		// are strings, resolved through the user profile to their DefinitionId and appended after
		// them.
		var rangedDefinitionIds = giftedRangeIds != null ? new List<int>( giftedRangeIds ) : new List< int >();

        if (rangedIds != null)
        {
            rangedIds.ForEach(id => rangedDefinitionIds.Add(userProfile.RangedWeaponForId(id).DefinitionId));
        }

        
        var meleeDefintionIds = giftedMeleeIds != null ? new List<int>( giftedMeleeIds ) : new List< int >();

        if (meleeIds != null)
        {
            meleeIds.ForEach(id => meleeDefintionIds.Add(userProfile.MeleeWeaponForId(id).DefinitionId));
        }

        
        var techDefinitionIds = giftedTechIds != null ? new List<int>( giftedTechIds ) : new List< int >();

        if ( techIds != null )
        {
            techIds.ForEach(id => techDefinitionIds.Add(userProfile.ArmorForId(id).DefinitionId));
        }
       


		// Spawn order is ranged, then melee, then tech. index counts up across all three loops, so
		// slots 0 to n-1 fill without gaps.
		foreach (var definitionId in rangedDefinitionIds)
        {
            var weaponRanged = dataModel.WeaponsRanged[definitionId];
			var proxy = CreateProxyObject(masterWeapon, weaponRanged.Asset, dataModel.GetRangedWeaponBundleId(weaponRanged), weaponRanged.Rarity, index++, weaponRanged.Name, weaponRanged.DpMin, new int[] { weaponRanged.GearMod1, weaponRanged.GearMod2, weaponRanged.GearMod3 }, 1, weaponRanged.MaxLevel, ItemType.RangedWeapon, AfterWeaponLoaded);
            // Only ranged entries carry a rate of fire, and ReviewPhase reads it back only for
            // ranged gear.
            proxy.rateOfFire = weaponRanged.RateOfFire;

        }

		foreach ( var definitionId in meleeDefintionIds )
        {
            var weaponMelee = dataModel.WeaponsMelee[definitionId];
			var proxy = CreateProxyObject( masterWeapon, weaponMelee.Asset, dataModel.GetMeleeWeaponBundleId( weaponMelee ), weaponMelee.Rarity, index++, weaponMelee.Name, weaponMelee.DpMin, new int[] { weaponMelee.GearMod1, weaponMelee.GearMod2, weaponMelee.GearMod3 }, 1, weaponMelee.MaxLevel, ItemType.MeleeWeapon, AfterWeaponLoaded );
        }
		
		foreach ( var definitionId in techDefinitionIds )
        {
            var armor = dataModel.Armor[definitionId];
			var proxy = CreateProxyObject( masterArmor, armor.Asset, dataModel.GetArmorBundleId( armor ), armor.Rarity, index++, armor.Name, armor.HpMin, new int[] { armor.GearMod1, armor.GearMod2, armor.GearMod3 }, 1, armor.MaxLevel, ItemType.Armor, AfterTechLoaded );

        }

    }

    private GachaRevealObject CreateProxyObject(GameObject masterGear, string asset, int bundleId, int rarity, int index, string name, int power, int[] mods, int currentLevel, int maxLevel, ItemType type, Action<HolographicPrefabProxy> callback)
    {
        var gearObject = Instantiate(masterGear) as GameObject;
        var revealObject = gearObject.GetComponent< GachaRevealObject >();

        var dataModel = DataModelManager.Instance.DataModel;
        
        // The load starts before the counter is raised below, and the callback passed here is what
        // lowers it again.
        revealObject.proxy.LoadAssetAsync(asset, bundleId, callback);
        revealObject.rarity = rarity;
        revealObject.gearLevel = currentLevel;
        revealObject.gearMaxLevel = maxLevel;
        
        revealObject.gearType = type;
        revealObject.gearName = name;
        revealObject.gearPower = power;
        revealObject.gearStats = mods;

        // Parenting to the holder lets OffsetGear move every item at once by moving this
        // transform.
        gearObject.transform.parent = this.transform;
        gearObject.transform.localScale = Vector3.one;
        
        this.UnlockedGearList[index] = revealObject;
        _gearCurrentlyLoading++;

        return revealObject;
    }

    private void AfterTechLoaded(HolographicPrefabProxy proxy)
    {
        _gearCurrentlyLoading--;
    }

    private void AfterWeaponLoaded(HolographicPrefabProxy proxy)
    {
        // Removes every MonoBehaviour from the loaded weapon and its children, leaving its
        // transforms and rendering components on display.
        var allComponents = proxy.Prefab.GetComponentsInChildren< MonoBehaviour >();

        foreach( var c in allComponents )
        {
            Destroy( c );
        }

        // Shifts the model so its mesh bounds centre sits on the proxy origin. A centre of (0,
        // 0.5, 0) gives a local position of (0, -0.5, 0). This requires a MeshFilter on the prefab
        // root.
        proxy.Prefab.transform.localPosition = -proxy.Prefab.GetComponent < MeshFilter >().mesh.bounds.center;

        _gearCurrentlyLoading--;
    }

    #endregion
}
