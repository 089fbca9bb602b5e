/*
 * Builds the list of rewards for inviting friends. Once startup completes and gacha offers are
 * loaded, it finds the invite gifting campaign, reads that campaign's gifts and the item table,
 * and lays out one row per gift. Rows are sorted by the number of invites needed, stacked one
 * below another, and given an icon looked up by product type. Start separately sets the top HUD
 * title. If gacha offers are missing, the scene shows a timeout popup and builds nothing.
 */
using UnityEngine;
using ThriftDataModel;
using ThriftProtocol;
using System.Collections.Generic;

public class FriendInviteSceneController : SceneController<FriendInviteSceneModel>
{
    public UIPanel RootPanel;
    public GameObject ScrollView;
    public GameObject ItemPrefab;
	
	private int itemCount;
	private List<CampaignGift> campaignGifts;
	private Dictionary<int, Item> items;
	
	public override void Awake()
    {
		base.Awake();
	    Singleton<StartupManager>.Instance.Callback( () => {
            SessionReadyCallback();    
		});
	}
	
	protected void SessionReadyCallback()
	{
		// Only GachaOffers is checked before UpdateUI reads GiftingCampaigns, CampaignGifts and
		// Items.
		if (Singleton<DataModelManager>.Instance.DataModel.GachaOffers == null)
		{
            StandardPopupDataModel popupModel = StandardPopupDataModel.Ok("Load timeout", "Please retry", StandardPopupDataModel.StandarPopupType.Normal);
            PopupManager.Show(popupModel);
		}
		else
		{
			UpdateUI();
		}
    }
	
	private void Start()
	{
		PersistentSceneObjects persistentObjs = GetComponent<PersistentSceneObjects>();
		TopHUDController topController = persistentObjs.GetPersistentObjectComponent<TopHUDController>();
        topController.heading.text = "친구초대";
        topController.subHeading.text = string.Empty;
        topController.heading.color = new Color(1f, 1f, 1f);
	}
	
	//data is ready.
	private void UpdateUI()
    {
		SyncData();
        PopulateButtonList();
    }
	
	private void SyncData()
	{
		string campaignId = string.Empty;
		Dictionary<string, GiftingCampaign> giftingCampaigns = Singleton<DataModelManager>.Instance.DataModel.GiftingCampaigns;
		// If several campaigns have type fbInvite, the last one enumerated wins.
		foreach(var gift in giftingCampaigns.Values) 
		{
			if (gift.CampaignType == "fbInvite") 
			{
				campaignId = gift.CampaignId;
			}
		}
		
		campaignGifts = Singleton<DataModelManager>.Instance.DataModel.CampaignGifts[campaignId];		
		items = Singleton<DataModelManager>.Instance.DataModel.Items;
		itemCount = campaignGifts.Count;
	}

    private void PopulateButtonList()
    {
        Vector3 localPos = new Vector3(0, 0, 0);
		float itemHeight = 0;

        List<CampaignGift> sortedCampaignGifts = SortItemById();
		ListUtil.AnchorWidth(RootPanel.transform, ItemPrefab.GetComponent<UIWidget>());
		itemHeight = ItemPrefab.GetComponent<UIWidget>().height;
        foreach (var campaignGift in sortedCampaignGifts)
		{
			// Gifts needing zero invites get no row and do not advance the y position, so the
			// following rows close the gap.
			if (campaignGift.InviteNum == 0)
			{
				continue;
			}
			int itemId = campaignGift.ProductId;
			GameObject item = NGUITools.AddChild(ScrollView, ItemPrefab);
			// Products not in Items, such as gear or a character, are shown with an empty name.
			Item displayItem;
			string displayName = items.TryGetValue(itemId, out displayItem) ? displayItem.DisplayName : string.Empty;
			item.GetComponent<RewardItemController>().Initialize(displayName, campaignGift);
			item.transform.localPosition = localPos;
			// Each row sits one prefab height below the previous one; with height 80, rows go to y
			// = 0, -80, -160.
			localPos.y -= itemHeight;
			
			SetItemIcon(itemId, campaignGift.ProductType, item);
		}
    }
	
	private List<CampaignGift> SortItemById()
	{
        // sorted is the same list object as campaignGifts, so the field itself is reordered in
        // place by ascending InviteNum, e.g. 5, 1, 3 becomes 1, 3, 5. List.Sort is not stable, so
        // gifts with equal counts may swap.
        List<CampaignGift> sorted = campaignGifts;
		sorted.Sort(delegate(CampaignGift currentValue, CampaignGift nextValue) {
            return currentValue.InviteNum.CompareTo(nextValue.InviteNum);
        });
		return sorted;
	}
	
	private void SetItemIcon(int itemId, ThriftProtocol.ItemType itemType, GameObject obj)
	{
        UITexture icon = obj.GetComponentInChildren<UITexture>();
        // A row whose prefab has no UITexture child keeps no icon; only a warning is logged.
        if (icon == null)
		{
			Debug.LogWarning("Can not find item icon texture");	
			return;
		}
		
        ItemIcon itemIcon = icon.GetComponent<ItemIcon>();		
		DataModel d = Singleton<DataModelManager>.Instance.DataModel;
		
		// Each product type has its own table and bundle lookup. Currency and Boost both read
		// Items, and any other type leaves the icon unset.
		switch(itemType)
		{
			case ItemType.Armor :
				ThriftDataModel.Armor a = d.Armor[itemId];
				itemIcon.setIcon(a.ThumbnailAsset, d.GetArmorBundleId(a));
				break;
			case ItemType.MeleeWeapon :
				WeaponMelee wm = d.WeaponsMelee[itemId];
				itemIcon.setIcon(wm.ThumbnailAsset, d.GetMeleeWeaponBundleId(wm));
				break;
			case ItemType.RangedWeapon :
				WeaponRanged wr = d.WeaponsRanged[itemId];
				itemIcon.setIcon(wr.ThumbnailAsset, d.GetRangedWeaponBundleId(wr));
				break;
            case ItemType.Currency:
            case ItemType.Boost:
				Item i = d.Items[itemId];
                itemIcon.setIcon(i.AssetName, d.GetItemBundleId(i));
                break;
			case ItemType.Character:
				ThriftDataModel.Character c = d.Characters[itemId];
				itemIcon.setIcon (c.Portrait, d.GetPortraitBundleId(c));
				break;
			default:
				break;
		}
	}
}
