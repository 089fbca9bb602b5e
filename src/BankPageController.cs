/*
 * Popup that lists purchasable currency items with the user's name and balance. Awake takes the
 * callbacks from the current popup data model and defers loading until StartupManager runs its
 * callbacks. SessionReadyCallback then caches the bonus table and calls UpdateUI. UpdateUI
 * requests the item list; AfterGetASCItem builds one ASCItemController row per item, laid out left
 * to right. Purchases started from a row return to PurchaseItemCallback, which either shows a
 * result popup whose OK button reports the result, or reports a cancel directly. While the popup
 * is enabled, the balance refreshes whenever the Ixdalor UI hides.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Ixdalor;

public class BankPageController : PopupController {

    /// <summary>
    /// The horizontal step between rows is the first item's width multiplied by this value.
    /// </summary>
    public float OffsetScale = 1.0f;
    /// <summary>
    /// Only y is read: the panel height divided by it gives the row height.
    /// </summary>
    public Vector2 ContainerScale = new Vector2(1.67f, 2.3f);
    public float animationTime = 0.2f;

    public GameObject ItemPrefab;
    public GameObject ScrollView;
    public GameObject FrontGround;

    public UILabel UserNameLabel;
    public UILabel CurrentBalanceLabel;

    public GameObject ResultPopup;
    public GameObject SuccessResult;
    public GameObject FailResult;

    /// <summary>
    /// Last purchase result, kept between PurchaseItemCallback and the result popup's OK button.
    /// </summary>
    IxdalorPurchaseManager.Result purchaseResult;
    IxdalorPurchaseManager.ASCPurchaseCallback completeCallback;
    IxdalorPurchaseManager.BankPageCloseCallback closeCallback;

    /// <summary>
    /// Bonus entries keyed by item id without the ".android" suffix; null when the data model had
    /// no bonus data.
    /// </summary>
    Dictionary<string, ThriftDataModel.AscBonus> ascBonus;
    
    public GameObject ScrollViewContainer;

    public UISceneAudioController audioController;

    protected BankPagePopupDataModel model;

    public UnityEngine.Transform frameRoot;
    public UISprite overlay;

    public void Start() {
        model = this.sceneModel as BankPagePopupDataModel;

        ScrollView.GetComponent<UIScrollView>().onDragFinished = delegate() {
            TimeScaler.Instance.ForceFixedUpdate();
        };
    }

    /// <summary>
    /// The subscription is paired with the removal in OnDisable, so a disabled page gets no
    /// visibility events.
    /// </summary>
    void OnEnable() {
        Ixdalor.Ixdalor.IxdalorUIVisible += IxdalorUIVisibleHandler;
    }

    void OnDisable() {
        Ixdalor.Ixdalor.IxdalorUIVisible -= IxdalorUIVisibleHandler;
    }

    /// <summary>
    /// The balance refreshes whenever the Ixdalor UI closes, because a purchase there can change it.
    /// </summary>
    void IxdalorUIVisibleHandler(Ixdalor.Ixdalor.IxdalorUIVisibleNotification notification) {
        if (!notification.visible) {
            this.UpdateBalance();
        }
    }


    public void OnCloseButton() {
        Close();
        if (closeCallback != null)
        {
            closeCallback();
        }
    }


    public virtual void Update()
    {
        if (UICamera.IsBlockingInput())
        {
            return;
        }

    }

    /// <summary>
    /// Callbacks are read here because PopupManager.CurrentPopupDM describes the popup being
    /// created; without a matching model both callbacks stay null.
    /// </summary>
    public void Awake() {
        base.Awake();

        BankPagePopupDataModel popupDM = PopupManager.CurrentPopupDM as BankPagePopupDataModel;
        if (popupDM != null)
        {
            this.completeCallback = popupDM.Callback;
            this.closeCallback = popupDM.CloseCallback;
        }

            StartupManager.Instance.Callback(() => {
                this.SessionReadyCallback();
            });

    }

    protected void SessionReadyCallback() {
        // On missing bonus data a retry popup is shown, but UpdateUI still runs, so items are
        // listed without bonuses.
        if (DataModelManager.Instance.DataModel.AscBonus == null)
        {
            StandardPopupDataModel popupModel = StandardPopupDataModel.Ok("Bank page load timeout", "Please retry", StandardPopupDataModel.StandarPopupType.Normal);
            PopupManager.Show(popupModel);
            UnityEngine.Debug.LogWarning("DataModel: AscBonus can not be loaded.");
        }
        else
        {
            this.ascBonus = DataModelManager.Instance.DataModel.AscBonus;
        }

        this.UpdateUI();
    }

    void UpdateUI() {
        this.DisplayASCItems();
        this.UserNameLabel.text = UserProfileManager.Instance.UserProfile.UserStats.UserName;
        this.UpdateBalance();
    }

    void UpdateBalance() {
        // On failure the label is set to a single space, which clears any earlier balance.
        IxdalorPurchaseManager.GetBankBalance(delegate(IxdalorPurchaseManager.Result result, int balance, string name) {
            if (result == IxdalorPurchaseManager.Result.Success) {
                CurrentBalanceLabel.text = "현재 잔고: " + balance;
                return;
            }

            CurrentBalanceLabel.text = " ";

        }, false);
    }

    void DisplayASCItems() {
        IxdalorPurchaseManager.GetASCItem(AfterGetASCItem);
    }

    void AfterGetASCItem(IxdalorPurchaseManager.Result result, List<ItemData> itemList) {
	    // Unity overloads == so that a destroyed component compares equal to null; this stops the
	    // work if the list arrives after the popup has closed.
	    if (this == null) return;

        if(result != IxdalorPurchaseManager.Result.Success) {
            UnityEngine.Debug.LogWarning("BankPageController: Fail to get ixdalor asc item");
            return;
        }

        Vector3 position = new Vector3(0,0,0);
        float offsetX = 0;
        // Example: a panel height of 460 with ContainerScale.y of 2.3 gives rows 200 high.
        int itemRowHeight = (int)(base.GetComponent<UIPanel>().height / ContainerScale.y);

        ScrollViewContainer.GetComponent<UIWidget>().height = itemRowHeight;
        for (int i = 0; i < itemList.Count; i++) {
            GameObject itemContainer = NGUITools.AddChild(ScrollView, ItemPrefab);
            string itemID = itemList[i].itemId;
            // Bonus keys lack the platform suffix, so it is stripped before the lookup.
            itemID = itemID.Replace(".android", string.Empty);

            ThriftDataModel.AscBonus bonus = null;
            if(this.ascBonus != null && this.ascBonus.ContainsKey(itemID))
            {
                bonus = this.ascBonus[itemID];
            }
            else
            {
                // This warning is logged for each item without a bonus entry, not only when the
                // whole table is null.
                UnityEngine.Debug.LogWarning(" DataModel: AscBonus is NULL! ");
            }
			
            itemContainer.GetComponent<ASCItemController>().Initialize(itemList[i], bonus, PurchaseItemCallback, base.GetComponent<BankPageController>());
            itemContainer.GetComponent<UIWidget>().height = itemRowHeight;

            // Example: a container width of 1000 and an item width of 300 put the first item at x
            // = -350. With OffsetScale 1 the following items go to -50, 250 and so on.
            if (i == 0) { //Set offset to each items
                position.x = -((ScrollViewContainer.GetComponent<UIWidget>().width - itemContainer.GetComponent<UIWidget>().width)/2);
                offsetX = itemContainer.GetComponent<UIWidget>().width * OffsetScale;
            }

            itemContainer.transform.localPosition = position;

            position.x += offsetX;
        }
    }

    /// <summary>
    /// Loading is cleared first. Cancelled skips the result popup and reports at once; any other
    /// non-success result shows the fail popup.
    /// </summary>
    void PurchaseItemCallback(IxdalorPurchaseManager.Result res) {
        DisplayLoading(false);
        this.purchaseResult = res;
		if (res != IxdalorPurchaseManager.Result.Cancelled) {
	       DisplayResultPopup(res == IxdalorPurchaseManager.Result.Success);
        } else if (this.completeCallback != null) {
	       this.completeCallback(this.purchaseResult);
        }
    }

    /// <summary>
    /// FrontGround is hidden while loading and shown again otherwise.
    /// </summary>
    public void DisplayLoading(bool isLoading)
    {
        FrontGround.SetActive(!isLoading);
    }

    void DisplayResultPopup(bool isSuccessed) {
        this.FrontGround.SetActive(false);
        ResultPopup.SetActive(true);
        SuccessResult.SetActive(isSuccessed);
        FailResult.SetActive(!isSuccessed);

        if (isSuccessed) {
            this.audioController.PlayOneShot(this.audioController.GetClip("Purchase"));
        } else {
            this.audioController.PlayOneShot(this.audioController.GetClip("Error"));
        }
    }

    /// <summary>
    /// The result is reported only after the user dismisses the popup, and the front layer is
    /// restored afterwards.
    /// </summary>
    public void OnResultPopupOkButton() {
        ResultPopup.SetActive(false);

        if (this.completeCallback != null) {
            this.completeCallback(this.purchaseResult);
        }
        FrontGround.SetActive(true);
    }
}


/// <summary>
/// Handed to the page through PopupManager.CurrentPopupDM; both callbacks are optional and default
/// to null.
/// </summary>
public class BankPagePopupDataModel : PopupController.Model
{
    public IxdalorPurchaseManager.ASCPurchaseCallback Callback;
    public IxdalorPurchaseManager.BankPageCloseCallback CloseCallback;

    public BankPagePopupDataModel(IxdalorPurchaseManager.ASCPurchaseCallback callback = null, IxdalorPurchaseManager.BankPageCloseCallback closeCallback = null)
    {
        this.Callback = callback;
        this.CloseCallback = closeCallback;
    }
}
