/*
 * Builds the offer list for the gacha type given by model.gachaTypeId. Once the startup callback
 * confirms offers are loaded, UpdateUI caches the data model's offers, gachas, extras and items.
 * It then creates one detail panel for the gacha, with its name, detail link, image and countdown,
 * and clones the offer prefab for each offer that passes the filters. Offers are walked in display
 * order and skipped when the helper hides them as step-up offers, rejects them in its limit check,
 * or finds them outside their time window. Each clone that is kept gets its labels, extra-item
 * icons, currency icon and the purchase data its buy controller uses.
 */
using System;
using System.Linq;
using ThriftDataModel;
using ThriftProtocol;
using UnityEngine;
using System.Collections.Generic;
using LanguageExtensions = Helpers.LanguageExtensions;

public class StoreGachaOfferSceneController : GameSceneController<StoreGachaOfferSceneModel>
{
	public GameObject gachaDetailPrefab;
	public GameObject gachaOfferPrefab;
	public UIWidget scrollViewParent;
	public GameObject scrollerItemParent;
	public GameObject detailPanelParent;
	public PrefabProxy masterProxy;

	public float scrollItemOffsetScale = 1.1f;
	private Vector2 buttonOffset = new Vector2(0,0);
	
	/// <summary>
	/// Starts at 8, but SyncData overwrites it with the offer count before any list is built; zero
	/// offers builds nothing.
	/// </summary>
	private int itemCount = 8;
	private List<int> nextStepOfferIds;
	private TopHUDController hud;

	/// <summary>
	/// Lookup tables keyed by id and filled from the data model in SyncData; gachaExtras maps an
	/// offer id to its list of extras.
	/// </summary>
	private Dictionary<int, GachaOffer> gachaOffers;
	private Dictionary<int, Gacha> gachas;
	private Dictionary<int, Item> items;
	private Dictionary<int, List<GachaExtra>> gachaExtras;
	private PersistentSceneObjects persistantObjs;
	
	public override void Awake() 
	{
		base.Awake();
		persistantObjs = GetComponent<PersistentSceneObjects>();
		
		Singleton<StartupManager>.Instance.Callback(() => { 
			SessionReadyCallback();
		});
	}
	
	protected void SessionReadyCallback()
	{
		// With no offers loaded, the user gets a retry popup and no UI is built.
		if(Singleton<DataModelManager>.Instance.DataModel.GachaOffers == null)
		{
			StandardPopupDataModel dm =  StandardPopupDataModel.Ok("상점데이터 응답 지연","잠시 후 재시도해주세요", StandardPopupDataModel.StandarPopupType.Normal);
			PopupManager.Show(dm);
			return;
		}
		
		UpdateUI();
	}
	
	void Start()
	{
		hud = persistantObjs.GetPersistentObjectComponent<TopHUDController>();
		hud.heading.text = "스페이스 브릿지";
		hud.subHeading.text = string.Empty;
		hud.heading.color = new Color(1,1,1);
		
		Debug.Log(" gachaId  " + model.gachaTypeId);
		
		List<CurrencyBalance> wallet = Singleton<UserProfileManager>.Instance.UserProfile.Wallet;	
		foreach(CurrencyBalance balance in wallet) {
			Debug.Log("user wallet " + balance);	
		}
		
	}
	
	void UpdateUI()
	{
		SyncData();
		CreateGachaDetail(model.gachaTypeId);
		PopulateStoreList(model.gachaTypeId);
	}

	private void PopulateStoreList(int gachaId)
	{
		if(itemCount > 0)
		{
			GameObject firstItem = null;
			GameObject lastItem = null;
			
			nextStepOfferIds = GachaHelper.GetNextStepOfferIdList();

			List<GachaOffer> sortedOfferList = SortGachaOffersByDisplayOrder();
			
			// i walks every sorted offer while counter counts only the offers actually shown, so
			// firstItem is the first offer that passes every filter.
			for(int i=0, counter = 0; i<sortedOfferList.Count; i++)
			{
				GachaOffer offer = sortedOfferList[i];
				if (GachaHelper.IsStepUpHiddenOffer (offer, nextStepOfferIds)) {
					continue;
				}
				if ( !GachaHelper.AvailableLimitOffer(offer.GachaOfferId)) {
					continue;
				}
       			// Missing dates become empty strings so that Replace below can run on them.
       			if (offer.StartAt == null) {
        			offer.StartAt = string.Empty;
				}
				if (offer.EndAt == null) {
					offer.EndAt = string.Empty;
				}
				// The sorted list holds offers of every gacha, so only offers of the current gacha
				// type whose dates pass the time-range check are shown; quote characters in the
				// dates become spaces before the check.
				if ((offer.GachaId == model.gachaTypeId) && GachaHelper.IsTimeRangeValid (offer.StartAt.Replace ("\"", " "), offer.EndAt.Replace ("\"", " "))) {
					lastItem = CreateScrollButtonWithDefaults(gachaOfferPrefab);
					if(counter == 0) {
						firstItem = lastItem;
					}
					
					// Labels are matched by object name; a label with any other name, including
					// SpinLabel, keeps its prefab text.
					UILabel[] labels = lastItem.GetComponentsInChildren<UILabel>();
					for(int l=0; l<labels.Length; l++) {
						if(labels[l].name == "NameLabel") {
							labels[l].text = UpperCaseEveryFirstLetter(offer.Name);
						} else if(labels[l].name == "DetailLabel") {
							labels[l].text = offer.Description;
						} else if(labels[l].name == "PriceLabel") {
							labels[l].text = offer.Price.ToString();
						} else if(labels[l].name == "SpinLabel") {
						}
					}
					
					DisplayGachaExtra(offer.GachaOfferId, lastItem);
					
					GachaOfferBuyController buyButtonCtrler = lastItem.GetComponentInChildren<GachaOfferBuyController>();
					buyButtonCtrler.offerData.gachaId = gachaId;
					buyButtonCtrler.offerData.offerId = offer.GachaOfferId;
					buyButtonCtrler.offerData.currencyId = offer.CurrencyId;
					buyButtonCtrler.offerData.paymentType = offer.PaymentType;
					buyButtonCtrler.offerData.offerPrice = offer.Price;
					buyButtonCtrler.offerData.SKU = offer.SKU;
					buyButtonCtrler.offerData.offerLimit = offer.OfferClaimLimit;
					buyButtonCtrler.offerData.offerTitle = offer.Name;
					
					int currencyId = offer.CurrencyId;
					// A positive currency id found in items uses that item's name and display
					// name; id 0 takes its name from item 0 but uses a fixed display name; any
					// other id only logs a warning and leaves both names unset.
					if( items.ContainsKey(currencyId) && currencyId > 0)
					{
						buyButtonCtrler.offerData.currencyName = items[currencyId].Name;
						buyButtonCtrler.offerData.displayName = items[offer.CurrencyId].DisplayName;
					} else if(currencyId == 0) {
						buyButtonCtrler.offerData.currencyName = items[currencyId].Name;
						buyButtonCtrler.offerData.displayName = "Energon Shard";
					} else {
						Debug.LogWarning("Can not find item by currency Id: " + currencyId); 
					}
					
					SetItemIcon(currencyId, lastItem, "CurrencyIcon");
					counter ++;
				}
			}
		}
	}
	
	/// <summary>
	/// Adds the extras box height to the banner and offer widget heights when the box is active;
	/// for example 40 + 120 + 60 gives 220.
	/// </summary>
	private int GetOfferObjectHeightWithBonusBox(GameObject obj)
	{
		int height = 0;
		height += GetOfferObjectHeight(obj);
		
		GameObject producttObj = obj.transform.Find("GachaExtraBox").gameObject;
		if(producttObj != null && producttObj.activeSelf) {
			height += producttObj.GetComponent<UIWidget>().height;
		}
		return height;
	}

	private int GetOfferObjectHeight(GameObject obj)
	{
		int height = 0;
		
		GameObject bannerObj = obj.transform.Find("Banner").gameObject;
		height += bannerObj.GetComponent<UIWidget>().height;
		height += obj.GetComponent<UIWidget>().height;
		return height;
	}
	
	/// <summary>
	/// Upper-cases the first character and each character after a space by jumping from one space
	/// to the next with IndexOf. For "red star gacha" the spaces sit at 3 and 8, so positions 0, 4
	/// and 9 change, giving "Red Star Gacha"; a space directly after another space is left alone.
	/// </summary>
	private string UpperCaseEveryFirstLetter(string str)
	{
		int index = 0;
		int tempIndex = 0;
		char[] charList = new char[0];
		
		charList = str.ToCharArray();
		
		char c = ' ';
		do
		{
			if(charList[index] != ' ')
			{
				c = System.Char.ToUpper(str[index]);
				charList[index] = c;
			}

			tempIndex = str.IndexOf(' ', tempIndex);
			if(tempIndex == -1)
			{
				break;
			}
			
			index = tempIndex + 1;
			tempIndex += 1;
		} while (tempIndex < str.Length && tempIndex > -1);
		
		return new string(charList);
	}


	/// <summary>
	/// Does nothing without a detail prefab; otherwise places one clone under the detail panel at
	/// unit scale and the origin and fills it from the gacha entry.
	/// </summary>
	private void CreateGachaDetail(int gachaId)
	{
		if(gachaDetailPrefab != null)
		{
			GameObject gachaDetProxy = (GameObject)Instantiate(gachaDetailPrefab);
			
			gachaDetProxy.transform.parent = detailPanelParent.transform;
			gachaDetProxy.transform.localScale = new Vector3(1,1,1);
			gachaDetProxy.transform.localPosition = new Vector3(0,0,0);

			UILabel[] labels = gachaDetProxy.GetComponentsInChildren<UILabel>();
			
			UILabel nameLabel = Array.Find(labels, x => x.name == "NameLabel");
			nameLabel.text = gachas[gachaId].Name;
			
			GachaDetailButtonController detailButtonController = gachaDetProxy.GetComponentInChildren<GachaDetailButtonController>();
			detailButtonController.Url = gachas[gachaId].DetailsURL;

			DisplayCountDown(gachas[model.gachaTypeId], gachaDetProxy.transform.Find("GachaDetailPanel/TimeLeft").gameObject);

			detailButtonController.masterProxy = masterProxy;
			detailButtonController.ShowImage(model.gachaTypeImage, gachas[gachaId]);
		}
	}
	/// <summary>
	/// List.Sort is not stable, so offers with equal DisplayOrder may come out in any relative
	/// order.
	/// </summary>
	private List<GachaOffer> SortGachaOffersByDisplayOrder() {
		// Gacha has dispplay order but only within type of gacha
		List<GachaOffer> sortedOffers = LanguageExtensions.ToList<int, GachaOffer>(gachaOffers.Values);
		
		sortedOffers.Sort ((currentValue, nextValue) => {
			return currentValue.DisplayOrder.CompareTo(nextValue.DisplayOrder);
		});
		
		return sortedOffers;
	}

	/// <summary>
	/// A CountDown of 0 hides the time-left object; any other value shows it with the days and
	/// hours left until the gacha's end, measured against the server clock.
	/// </summary>
	private void DisplayCountDown(Gacha gacha, GameObject timeLeftObj)
	{
		if(timeLeftObj == null) {
			return;
		}
		if(gacha.CountDown == 0) {
			timeLeftObj.SetActive(false);
		} else {
			timeLeftObj.SetActive(true);
			timeLeftObj.GetComponentInChildren<UILabel>().text = GetTimeLeft(gacha.EndAt.Replace("\"", " "), TimeUtility.ServerDateTime.ToString());
		}
	}
	
	/// <summary>
	/// Subtracts the parsed server time from the parsed end time and reports whole days plus
	/// leftover hours, so an end 2 days, 5 hours and 30 minutes away shows 2 and 5. An empty end,
	/// or either date failing to parse, gives an empty string.
	/// </summary>
	private string GetTimeLeft(string endAt, string now)
	{
		if (endAt != string.Empty) {
			DateTime endTime, nowTime;
			if(DateTime.TryParse(endAt, out endTime) && DateTime.TryParse(now, out nowTime))
			{
				TimeSpan timeLeft = endTime - nowTime;
				return string.Format("{0}일 {1}시간 남았습니다", timeLeft.Days.ToString(), timeLeft.Hours.ToString());
			}
			else
			{
				Log.Warning("GachaOffer dates are not in right formats");
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// For an offer with extras, the extra at index i fills GiftIcon and GiftQuantity with suffix
	/// i+1, showing x followed by the quantity. The title gets the bonus text only when every extra
	/// has a Probability of 100 or more, and the other text otherwise. Offers without extras hide
	/// the extras box instead.
	/// </summary>
	private void DisplayGachaExtra(int offerId, GameObject offerObj)
	{	
		if(gachaExtras.ContainsKey(offerId)) 
		{
			List<GachaExtra> extraList = gachaExtras[offerId];
			GachaExtra extra = null;
			bool isBonusExtra = true;
			UILabel[] labels = offerObj.GetComponentsInChildren<UILabel>();

			string iconObjName = "GiftIcon";
			string labelObjName = "GiftQuantity";
			for(int i=0; i<extraList.Count; i++) 
			{	
				extra = extraList[i];
				SetItemIcon(extra.ProductId, offerObj, iconObjName + (i+1).ToString());
				
				int itemAmount = extra.Quantity;
				
				UILabel itemLabel = Array.Find(labels, x => x.name == labelObjName + (i+1).ToString());
				if(itemLabel != null) {
					itemLabel.text = "x"+itemAmount.ToString();	
				}
				if(extraList[i].Probability < 100) {
					isBonusExtra = false;
				}
			}
			
			// Bonus box title
			UILabel bonusGiftLabel = Array.Find(labels, x => x.name == "GiftTitle");
			if (bonusGiftLabel != null) {
				if(isBonusExtra) {
					bonusGiftLabel.text = "보너스";
				} else {
					bonusGiftLabel.text = "찬스";
				}
			}
		} else {
			offerObj.transform.Find("GachaExtraBox").gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Finds the child texture by object name and points its ItemIcon at the item's asset and
	/// bundle from the data model; a missing texture only logs a warning.
	/// </summary>
	private void SetItemIcon(int itemId, GameObject obj, string iconObjName)
	{
		UITexture[] itemTextures = obj.GetComponentsInChildren<UITexture>();
		UITexture itemIconTexture = null;
		
		itemIconTexture = Array.Find(itemTextures, x => x.name == iconObjName);
		
		if(itemIconTexture == null) {
			Debug.LogWarning("Can not find object " + iconObjName);
			return;
		}

		ItemIcon iconScript = itemIconTexture.GetComponent<ItemIcon>();		
		DataModel dm = Singleton<DataModelManager>.Instance.DataModel;
		Item item = dm.Items[itemId];
		iconScript.setIcon(item.AssetName, dm.GetItemBundleId(item));
	}
	
	/// <summary>
	/// Clones the prefab under the scroll item parent at unit scale and the origin, then anchors
	/// its width to the scroll view.
	/// </summary>
	private GameObject CreateScrollButtonWithDefaults(GameObject prefab)
	{
		GameObject scrollButton = (GameObject)GameObject.Instantiate(prefab);
		scrollButton.transform.parent = scrollerItemParent.transform;
		scrollButton.transform.localScale = Vector3.one;
		scrollButton.transform.localPosition = Vector3.zero;
		int width = scrollViewParent.width;
		
		ListUtil.AnchorWidth(scrollViewParent.transform, scrollButton.GetComponent<UIWidget>());
		
		return scrollButton;
	}
	
	private void SyncData()
	{
		gachaOffers = Singleton<DataModelManager>.Instance.DataModel.GachaOffers;
		gachas = Singleton<DataModelManager>.Instance.DataModel.Gachas;
		gachaExtras = Singleton<DataModelManager>.Instance.DataModel.GachaExtra;
		items = Singleton<DataModelManager>.Instance.DataModel.Items;
		
		// Counts offers across all gachas, so itemCount can be positive even when the current
		// gacha has no offers.
		itemCount = gachaOffers.Count;
	}
}
