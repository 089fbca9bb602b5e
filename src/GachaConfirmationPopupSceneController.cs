/*
 * Extends the purchase confirmation popup for gacha draws. It shows the balance in one of two
 * colors, and when the balance falls short it offers either a help button describing the needed
 * currency or, for model.ItemId 0, a bank item to buy. With three or more bucket items it also
 * runs a carousel that slides gear cards from one anchor point to the next, pausing on each card
 * and waiting for icons to load. Balance events from the bank or the user profile write
 * model.Balance and rebuild the layout only when the enough/not-enough state flips.
 */
using UnityEngine;
using ThriftDataModel;
using ThriftProtocol;
using System.Collections;
using System.Collections.Generic;

public class GachaConfirmationPopupSceneController : ConfirmationPopupSceneController 
{
    public GameObject GearItemParent;
    public GameObject GearItemPrefab;
    public GameObject[] Points;
    public GameObject HelpButton;
    public GameObject HelpButtonIcon;
    public GameObject BankItem;
    public Color EnoughTextColor = new Color (0f, 0.72444445f, 0.6755555f);
    public Color NotEnoughTextColor = new Color (189f / 255, 75f / 255, 75f / 255);
    public string DefaultAscItemSku = "tf2.asc.tier2";

    private GachaBucket[] bucketItems;
    private List<GameObject> items = new List<GameObject>();
    /// <summary>
    /// Carousel speed in local units per second; with a journeyLength of 500, one hop takes 0.25
    /// seconds.
    /// </summary>
    private float speed = 2000f;
    private float startTime;
    /// <summary>
    /// Distance between Points[0] and Points[1], used as the length of every hop.
    /// </summary>
    private float journeyLength;
    private bool paused = false;
    /// <summary>
    /// Index of the item in the first carousel slot; starting at -1 leaves that slot empty on the
    /// first pass.
    /// </summary>
    private int indexOffset = -1;
    /// <summary>
    /// Seconds the carousel rests on each card before moving on.
    /// </summary>
    private float pauseTime = 5f;
    private bool showCarousel;
    /// <summary>
    /// Cached result of Cost &lt;= Balance, which UpdateUI compares against to detect a change.
    /// </summary>
    private bool enoughBalance;
    private bool isAsc;

    void Start()
    {       
        base.Start();
        bucketItems = model.BucketItems;
        // With fewer than three bucket items, no cards are created and Update moves nothing.
        showCarousel = bucketItems.Length >= 3;
        UpdateUIActual();

        if (showCarousel)
        {
            LoadImages();
            journeyLength = Vector3.Distance (Points[0].transform.localPosition, Points[1].transform.localPosition);
            for (int i = 0; i < items.Count; i++)
            {
                items[i].GetComponent<GachaGearInfoController>().ResetAnimation();
            }
            // The carousel starts paused; WaitForStart unpauses it once the first icon has loaded.
            StartCoroutine(WaitForStart(pauseTime)); 
        }
    }

    void Update()
    {
        if (showCarousel)
            MoveItems ();
    }

    IEnumerator WaitForStart(float waitTime)
    {
        bool done = items[0].GetComponent<GachaGearInfoController>().GearIcon.loadingCompleted;
        paused = true;
        yield return new WaitForSeconds(1.5f);
        // Waits at least 1.5 seconds, then polls each frame until item 0's icon has loaded before
        // setting startTime, so the first hop starts from zero progress.
        while (!done)
        {
            yield return 0;
            done = items[0].GetComponent<GachaGearInfoController>().GearIcon.loadingCompleted;
        }
        paused = false;
        startTime = Time.time;
    }

    private new void UpdateUI ()
    {
        BalanceLabel.text = model.Balance.ToString ();       
        // The full refresh happens only when the state flips: with cost 100, balances of 80 then
        // 120 rebuild once, and a later 150 only updates the label.
        if (enoughBalance != (model.Cost <= model.Balance))
        {
            base.UpdateUI ();
            UpdateUIActual();
        }       
    }

    private void UpdateUIActual()
    {
        BalanceLabel.text = model.Balance.ToString();       
        enoughBalance = (model.Cost <= model.Balance);
        // ItemId 0 selects the bank item path instead of the item help button, and profile updates
        // then leave the balance alone.
        isAsc = (model.ItemId == 0);
        HelpButton.SetActive(!enoughBalance && !isAsc);
        BankItem.SetActive (false);
        if (enoughBalance)
        {      
            BalanceLabel.color = EnoughTextColor;
            // With enough balance, the right button moves to x = 0 at its current height, and the
            // popup closes after purchase.
            Vector3 newRightButtonPos = new Vector3(0f, RightButton.transform.localPosition.y, 0f);
            RightButton.transform.localPosition = newRightButtonPos;
            closeAfterPurchase = true;
        }
        else
        {
            TitleLabel.text = model.Title;
            BalanceLabel.color = NotEnoughTextColor;
            // If not enough balance, upon press purchase and goes to bank and then comes back
            // The popup shouldnt be discarded
            closeAfterPurchase = false;

            if (isAsc)
            {
                DisplayASCItem();                
            }
            else
            {
                DisplayHelpButton();
            }
        }
    }
   
    private void DisplayHelpButton()
    {
        Item kreds = Singleton<DataModelManager>.Instance.DataModel.Items[model.ItemId];
        HelpButton.GetComponentInChildren<ItemDescriptionButtonController>().SetDetails(kreds.AssetName, Singleton<DataModelManager>.Instance.DataModel.GetItemBundleId(kreds), kreds.DisplayName, kreds.Description, null, null, null);
        SetItemIcon(kreds.Id, HelpButtonIcon);
    }

    private void DisplayASCItem()
    {        
        IxdalorPurchaseManager.GetASCItem(AfterGetASCItem);
    }
    
    private void AfterGetASCItem(IxdalorPurchaseManager.Result result, List<Ixdalor.ItemData> itemList)
    {
        // The bank item list arrives asynchronously; Unity reports a destroyed popup as null, so a
        // late reply is dropped.
        if (this == null)
        {
            return;
        }
        if (result != IxdalorPurchaseManager.Result.Success)
        {
            Debug.LogWarning("BankPageController: Fail to get ixdalor asc item");
            return;
        }       
        string sku = DefaultAscItemSku;       
        sku += ".android";
        // List.Find returns null when no item has this SKU, and that null is passed to Initialize
        // as it is.
        Ixdalor.ItemData data = itemList.Find(x => x.itemId == sku);
        BankItem.SetActive (true);
        BankItem.GetComponent<ASCItemController>().Initialize(data, PurchaseItemCallback);
    }

    private void PurchaseItemCallback (IxdalorPurchaseManager.Result res)
    {
        // Only Error shows a popup; any other result leaves this popup unchanged.
        if (res == IxdalorPurchaseManager.Result.Error)
        {
            StandardPopupDataModel popupModel = StandardPopupDataModel.Ok("에러 발생", "구입이 실패했습니다", StandardPopupDataModel.StandarPopupType.Error);
            PopupManager.Show(popupModel);
        }
    }
       
    #region Events
    void OnEnable()
    {
        // Both sources can change the shown balance while the popup is open.
        Singleton<IxdalorPurchaseManager>.Instance.IxdalorBalanceUpdated += IxdalorBalanceUpdatedHandler;
        Singleton<UserProfileManager>.Instance.Updated += UserProfileUpdatedHandler;
    }

    void OnDestroy()
    {
        Singleton<IxdalorPurchaseManager>.Instance.IxdalorBalanceUpdated -= IxdalorBalanceUpdatedHandler;
        Singleton<UserProfileManager>.Instance.Updated -= UserProfileUpdatedHandler;
    }

    private void IxdalorBalanceUpdatedHandler (int newBalance)
    {
        model.Balance = newBalance;
        UpdateUI ();
    }

    private void UserProfileUpdatedHandler (UserProfile newUserProfile)
    {
        //update balance depending on which item we're using
        if (model.ItemId == 0)
            return;
        // Other items take the profile's count of the currency named by that item, while item 0's
        // balance comes only from the bank event.
        string currency = Singleton<DataModelManager>.Instance.DataModel.Items[model.ItemId].Name;
        model.Balance = newUserProfile.GetCurrencyCount (currency);
        UpdateUI ();
    }
    #endregion

    #region ImageLoading
    private void LoadImages ()
    {
        GachaGearInfoController [] infoController = new GachaGearInfoController [bucketItems.Length];
        for (int i = 0; i < bucketItems.Length; i++)
        {
            GameObject item = (GameObject)Instantiate(GearItemPrefab);
            infoController[i] = item.GetComponent<GachaGearInfoController>();
            item.transform.parent = GearItemParent.transform;
            item.transform.localScale = Vector3.one;
            // New cards start at the last point, from which MoveItems slides them toward the
            // lower-indexed points.
            item.transform.localPosition = Points[Points.Length-1].transform.localPosition;
            items.Add(item);
        }
        StartCoroutine(LoadImagesIcons(infoController, bucketItems));
    }

    IEnumerator LoadImagesIcons(GachaGearInfoController [] gearInfoControllers, GachaBucket [] bucketItems)
    {
        // Nothing is set unless both arrays are non-empty and the same length.
        if(gearInfoControllers.Length <= 0 || bucketItems.Length <= 0 || gearInfoControllers.Length != bucketItems.Length)
            yield break;

        gearInfoControllers[0].SetGearInfo(bucketItems[0]);
        // The first card's gear info is set one frame before the rest, so the icon that
        // WaitForStart waits on starts loading first.
        yield return 0;
        for(int i = 1; i < gearInfoControllers.Length; i++)
        {
            gearInfoControllers[i].SetGearInfo(bucketItems[i]);
        }
    }

    #endregion

    #region Animation
    private void MoveItems ()
    {	
        if (paused)
            return;

        // Progress of the current hop, e.g. 0.1 seconds elapsed at speed 2000 over a 500-unit hop
        // gives 0.4.
        float distCovered = (Time.time - startTime) * speed;
        float fracJourney = distCovered / journeyLength;
        // At a full hop, Reset pauses further movement. This frame still places the items, and
        // Vector3.Lerp clamps the fraction to 1, so they land exactly on their points.
        if (fracJourney >= 1f)
        {
            Reset ();
        }

        for (int i = 0; i < Points.Length - 1; i++)
        {
            int index = i + indexOffset;
            // Indices past the end wrap: with 5 items, 4 points and indexOffset 3, the three slots
            // hold items 3, 4 and 0. Only index -1 from the first pass is skipped.
            index = index > items.Count - 1 ? index % items.Count : index;
            if (index < 0)
                continue;
            // Slot i moves its item from Points[i+1] to Points[i].
            items [index].transform.localPosition = Vector3.Lerp (Points [i + 1].transform.localPosition, Points [i].transform.localPosition, fracJourney);
        }
    }
	
	void Reset()
	{
        paused = true;
        int preIdx = indexOffset;
        //pattern is idx, idx+1, idx+2 where idx is parent item at left
        int curIdx = 1 + indexOffset;
        int nextIdx = 2 + indexOffset;
        // Wrapped as in MoveItems; with 3 items and indexOffset 2 this gives pre 2, cur 0 and next
        // 1, while preIdx stays -1 on the first pass.
        preIdx = preIdx > items.Count - 1 ? preIdx % items.Count : preIdx;
        curIdx = curIdx > items.Count - 1 ? curIdx % items.Count : curIdx;
        nextIdx = nextIdx > items.Count - 1 ? nextIdx % items.Count : nextIdx;

		StartCoroutine (WaitAndPlay (pauseTime, preIdx, curIdx, nextIdx));
	}
	
	IEnumerator WaitAndPlay (float waitTime, int preIdx, int curIdx, int nextIdx)
	{
        GameObject preItem = null;
        GameObject curItem = null;
        GameObject nextItem = null;
        bool done = false;
        curItem = items[curIdx];
        nextItem = items[nextIdx];
        if (preIdx >= 0)
        {
            preItem = items[preIdx];
        }
        // done is read before the pause and again each frame after it, so the carousel moves on
        // only when the next card's icon has loaded. Meanwhile the card in the middle slot plays
        // its animation.
        done = nextItem.GetComponent<GachaGearInfoController>().GearIcon.loadingCompleted;
		curItem.GetComponent<GachaGearInfoController>().PlayAnimation();
		
		yield return new WaitForSeconds (waitTime);
        //wait for the icon of next item before go
		while (!done)
        {
            yield return 0;
            done = nextItem.GetComponent<GachaGearInfoController>().GearIcon.loadingCompleted;
        }
		startTime = Time.time;
		indexOffset ++;
		// indexOffset wraps back to 0 after the last item, so the carousel loops.
		if (indexOffset > items.Count - 1)
		{
			indexOffset = 0;
		}
		paused = false;
        if (preItem != null)
        {
		    // The card in the first slot, which the next hop no longer moves, has its animation
		    // reset for its next pass.
		    preItem.GetComponent<GachaGearInfoController>().ResetAnimation();
        }
	}
	#endregion
}
