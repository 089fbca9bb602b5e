/*
 * Exposes static entry points that each start a coroutine on the singleton instance. Each
 * coroutine turns one or more callback-based platform calls into sequential steps by polling a
 * local done flag once per frame. Balance fetches pass through a leaky bucket: bucket counts the
 * fetches that have started, LeakBucket drains one every six seconds, and a new fetch waits while
 * ten are in the bucket. OnUpdated runs a fetch at Start, on each user-profile update, when the
 * platform UI is hidden and after a completed bank purchase, and stores the result in the static
 * fields read by Balance and CurrencyName. A bank purchase chains item lookup, transaction
 * creation, transaction opening and server completion.
 */
using Ixdalor;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Singleton that wraps the platform bank and item calls as coroutines, caches the premium balance
/// and currency name, and raises IxdalorBalanceUpdated after each balance fetch.
/// </summary>
public class IxdalorPurchaseManager : Singleton<IxdalorPurchaseManager>
{
    /// <summary>
    /// Maximum number of balance fetches that may sit in the bucket at once; GetBankBalanceActual
    /// waits while bucket has reached it.
    /// </summary>
    private const int rateLimit = 10;
    /// <summary>
    /// Incremented by each balance fetch as it proceeds and decremented by LeakBucket, which stops
    /// at zero. Example: ten fetches in one frame fill it to 10, and an eleventh waits until the
    /// next leak brings it to 9, up to six seconds later.
    /// </summary>
    private int bucket;
    /// <summary>
    /// Static so the static Balance property can read it; written only by OnUpdated's callback,
    /// which stores 0 when the fetch fails.
    /// </summary>
    private static int _balance;
    /// <summary>
    /// Cancelled comes only from the purchase paths, where the platform reports a cancelable
    /// status; balance and item lookups return only Success or Error.
    /// </summary>
    public enum Result
    {
        Success,
        Cancelled,
        Error
    }
    public delegate void GetASCItemCallback(Result result, List<ItemData> items);
    public delegate void PurchaseASCItemCallback(Result result);
    public delegate void ASCPurchaseCallback(Result result);
    public delegate void GetBankBalanceCallBack(Result result, int balance, string currencyName);
    public delegate void GetBankItemCallback(Result result, ItemData item);
    public delegate void PurchaseItemCallback(Result result);
    public delegate void IxdalorBalanceUpdatedCallback(int newBalance);
    public delegate void BankPageCloseCallback();

    /// <summary>
    /// Starts empty, which CurrencyName treats as not yet fetched; GetBankBalanceActual overwrites
    /// it from the platform callback, even when that call reports an error.
    /// </summary>
    private static string _currencyName = string.Empty;

    /// <summary>
    /// Raised from OnUpdated after each completed balance fetch, failed ones included, with the
    /// balance that fetch returned.
    /// </summary>
    public event IxdalorPurchaseManager.IxdalorBalanceUpdatedCallback IxdalorBalanceUpdated;

    /// <summary>
    /// True while fewer than ten fetches are in the bucket.
    /// </summary>
    private bool canGetBankBalance
    {
        get { return (this.bucket < IxdalorPurchaseManager.rateLimit); }
    }

    public void Start()
    {
        // Fetches once at startup so Balance and CurrencyName are filled before any profile update
        // arrives.
        this.OnUpdated();
        // Any user-profile update triggers a fresh balance fetch.
        Singleton<UserProfileManager>.Instance.Updated += delegate(ThriftProtocol.UserProfile userProfile) {
            this.OnUpdated();
        };
        // The leak runs for the life of this component; without it bucket would reach ten and
        // every later fetch would wait indefinitely.
        this.StartCoroutine(this.LeakBucket());

        // Refreshes the balance each time the platform's UI reports that it has been hidden.
        Ixdalor.Ixdalor.IxdalorUIVisible += this.IxdalorUIVisibleHandler;
    }

    private void IxdalorUIVisibleHandler(Ixdalor.Ixdalor.IxdalorUIVisibleNotification notification)
    {
        // Only the hide transition refreshes; a notification that the UI became visible does
        // nothing.
        if (!notification.visible)
        {
            UnityEngine.Debug.Log("Ixdalor UI Visible Notification");
            this.OnUpdated();
        }
    }

    /// <summary>
    /// Removes one unit every six seconds, so once ten fetches have started the sustained rate is
    /// one fetch per six seconds.
    /// </summary>
    private IEnumerator LeakBucket()
    {
        while (true)
        {
            yield return new UnityEngine.WaitForSeconds(6f);
            if (this.bucket > 0)
            {
                this.bucket--;
            }
        }
    }

    public void OnUpdated()
    {
        // The callback ignores result: on Error GetBankBalanceActual passes 0 and an empty string,
        // so both caches are reset and subscribers receive 0.
        GetBankBalance(delegate (Result result, int balance, string name)
        {
            _balance = balance;
            _currencyName = name;
            if (this.IxdalorBalanceUpdated != null)
            {
                UnityEngine.Debug.Log("Ixdalor Balance Updated");
                Utilities.SafelyExecuteMultiCastDelegateUsingReflection(this.IxdalorBalanceUpdated, balance);
            }
        });
    }

    public static string CurrencyName
    {
        get
        {
            // A non-empty cached name is returned at once with no platform call.
            if (_currencyName != string.Empty)
            {
                return _currencyName;
            }

            // Starts a fetch with an empty callback purely for its side effect of setting
            // _currencyName; the fetch may not finish before the return below, so the caller can
            // still receive an empty string and should read again later.
            GetBankBalance(delegate(Result result, int balance, string currencyName)
            {
            });
            return _currencyName;
        }
    }

    /// <summary>
    /// Cached value from the last OnUpdated fetch; reading it never calls the platform.
    /// </summary>
    public static int Balance
    {
        get
        {
            return _balance;
        }
    }
    #region Ascension purchase

    /// <summary>
    /// Gets the ASC item list.
    /// </summary>
    /// <param name="callback">Callback.</param>
    public static void GetASCItem(GetASCItemCallback callback)
    {
        // Runs the coroutine on the singleton instance, so callers need no component of their own;
        // the result arrives only through the callback.
        Singleton<IxdalorPurchaseManager>.Instance.StartCoroutine(Singleton<IxdalorPurchaseManager>.Instance.GetASCItemActual(callback));
    }

    /// <summary>
    /// Gets the ASC item.
    /// </summary>
    /// <returns>The ASC item actual.</returns>
    /// <param name="callback">Callback.</param>
    private IEnumerator GetASCItemActual(GetASCItemCallback callback)
    {
        // The popup id is kept so each exit path hides this popup before invoking the callback.
        int id = LoadingPopupManager.Show(0, string.Empty);

        //Some shenanigans to pretend we're running synchronously.
        bool done = false;
        SimpleAPIStatus status = SimpleAPIStatus.SimpleAPIStatusSuccess;
        Ixdalor.Error error = null;
        List<ItemData> items = null;

        // The platform callback only records its arguments and sets done; the loop below yields
        // one frame at a time until it has run.
        SocialService.getASCItems(delegate(SimpleAPIStatus ixdalorStatus, Ixdalor.Error ixdalorError, List<ItemData> ixdalorItems) {
            done = true;
            status = ixdalorStatus;
            error = ixdalorError;
            items = ixdalorItems;
        });

        while (!done)
        {
            yield return 0;
        }

        // Any status other than success counts as failure: the error description is logged and
        // shown in a popup, then the caller gets Error with a null list.
        if (status != SimpleAPIStatus.SimpleAPIStatusSuccess)
        {
            Log.Error("GetASCItemActual failed to getASCItems: " + error.localizedDescription);

            StandardPopupDataModel errorPopup = StandardPopupDataModel.Ok("Error", error.localizedDescription, StandardPopupDataModel.StandarPopupType.Error);
            PopupManager.Show(errorPopup);
            LoadingPopupManager.Hide(id);            
            callback(Result.Error, null);
            yield break;
        }

        LoadingPopupManager.Hide(id);
        callback(Result.Success, items);
    }

    /// <summary>
    /// Purchases the ASC item.
    /// </summary>
    /// <param name="theItem">The item.</param>
    /// <param name="callback">Callback.</param>
    public static void PurchaseASCItem(ItemData theItem, PurchaseASCItemCallback callback)
    {
        // Same coroutine pattern as GetASCItem.
        Singleton<IxdalorPurchaseManager>.Instance.StartCoroutine(Singleton<IxdalorPurchaseManager>.Instance.PurchaseASCItemActual(theItem, callback));
    }

    /// <summary>
    /// Purchases the ASC item.
    /// </summary>
    /// <returns>The ASC item actual.</returns>
    /// <param name="theItem">The item.</param>
    /// <param name="callback">Callback.</param>
    private IEnumerator PurchaseASCItemActual(ItemData theItem, PurchaseASCItemCallback callback)
    {
        int id = LoadingPopupManager.Show(0, string.Empty);

        //Some shenanigans to pretend we're running synchronously.
        bool done = false;
        CancelableAPIStatus status = CancelableAPIStatus.CancelableAPIStatusSuccess;
        Ixdalor.Error error = null;

        SocialService.purchaseASCItem(theItem, delegate(CancelableAPIStatus ixdalorStatus, Ixdalor.Error ixdalorError) {
            done = true;
            status = ixdalorStatus;
            error = ixdalorError;
        });

        while (!done)
        {
            yield return 0;
        }

        // Only the explicit error status shows a popup; cancel and success both fall through, hide
        // the loader and are told apart below.
        if (status == CancelableAPIStatus.CancelableAPIStatusError)
        {
            Log.Error("PurchaseASCItemActual failed to purchaseASCItem: " + error.localizedDescription);

            StandardPopupDataModel errorPopup = StandardPopupDataModel.Ok("Error", error.localizedDescription, StandardPopupDataModel.StandarPopupType.Error);
            PopupManager.Show(errorPopup);
            LoadingPopupManager.Hide(id);
            callback(Result.Error);
            yield break;
        }

        LoadingPopupManager.Hide(id);

        if (status == CancelableAPIStatus.CancelableAPIStatusCancel)
        {
            callback(Result.Cancelled);
        }
        else
        {
            callback(Result.Success);
        }
    }

    /// <summary>
    /// Shows the ixdalor bank page.
    /// </summary>
    /// <param name="callback">Callback.</param>
    public static void ShowIxdalorBankPage(ASCPurchaseCallback callback = null, BankPageCloseCallback closeCallback = null)
    {
        // Both callbacks travel inside the popup data model; this method returns immediately and
        // invokes neither of them itself.
        PopupManager.Show(new BankPagePopupDataModel(callback, closeCallback) { scene = SceneRegistry.Scene.BankPage });
    }

    #endregion

    #region Bank purchase

    /// <summary>
    /// Gets the player's Ixdalor banknut account balance.
    /// </summary>
    /// <param name="callback">the callback for the result</param>
    /// <param name="showLoading">bool to show the loading popup</param>
    public static void GetBankBalance(GetBankBalanceCallBack callback, bool showLoading = false)
    {
        // showLoading defaults to false, so the fetches from OnUpdated and CurrencyName show no
        // loading popup.
        Singleton<IxdalorPurchaseManager>.Instance.StartCoroutine(Singleton<IxdalorPurchaseManager>.Instance.GetBankBalanceActual(callback, showLoading));
    }

    /// <summary>
    /// Gets the bank balance.
    /// </summary>
    /// <returns>The bank balance actual.</returns>
    /// <param name="callback">Callback.</param>
    /// <param name="showLoading">bool to show the loading popup</param>
    private IEnumerator GetBankBalanceActual(GetBankBalanceCallBack callback, bool showLoading)
    {
        // Rate limit: yields a frame at a time until the bucket drops below ten, then the
        // increment right after claims a slot before the platform call.
        while (!this.canGetBankBalance)
        {
            yield return null;
        }

        this.bucket++;
        // -1 marks that no loading popup was shown; it is passed to Hide only when showLoading is
        // true.
        int id = -1;
        if (showLoading)
        {
            id = LoadingPopupManager.Show(0, string.Empty);
        }

        // Never changed afterwards, so every path that is not the error branch reports Success.
        Result result = Result.Success;

        //Some shenanigans to pretend we're running synchronously.
        bool done = false;
        SimpleAPIStatus status = SimpleAPIStatus.SimpleAPIStatusSuccess;
        Ixdalor.Error error = null;
        int balance = 0;

        SocialService.getCurrentBalance(delegate(SimpleAPIStatus ixdalorStatus, Ixdalor.Error ixdalorError, string ixdalorCurrencyName, string currencyIconUrl, int ixdalorBalance) {
            status = ixdalorStatus;
            error = ixdalorError;
            balance = ixdalorBalance;
            // Written straight into the static cache, so the name changes even if this fetch then
            // takes the error branch.
            _currencyName = ixdalorCurrencyName;
            done = true;
        });

        while (!done)
        {
            yield return 0;
        }

        // Only the explicit error status is treated as failure here, whereas the item lookups
        // reject any status other than success.
        if (status == SimpleAPIStatus.SimpleAPIStatusError)
        {
            Log.Error("Check current balance failed : " + error.localizedDescription);
            
            StandardPopupDataModel errorPopup = StandardPopupDataModel.Ok("Error", error.localizedDescription, StandardPopupDataModel.StandarPopupType.Error);
            PopupManager.Show(errorPopup);
            if (showLoading)
            {
                LoadingPopupManager.Hide(id);
            }
            callback(Result.Error, 0, string.Empty);
            yield break;
        }
        if (showLoading)
        {
            LoadingPopupManager.Hide(id);
        }

        // Passes the static name that this fetch's platform callback stored.
        callback(result, balance, _currencyName);
    }

    /// <summary>
    /// Purchases the Ixdalor Bank item.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="callback">Callback.</param>
    public static void PurchaseItem(string name, PurchaseItemCallback callback)
    {
        // Callers pass the item name without the platform suffix; GetBankItemActual appends it.
        Singleton<IxdalorPurchaseManager>.Instance.StartCoroutine(Singleton<IxdalorPurchaseManager>.Instance.PurchaseItemActual(name, callback));
    }

    /// <summary>
    /// Purchases the bank item.
    /// </summary>
    /// <returns>The bank item actual.</returns>
    /// <param name="name">Name.</param>
    /// <param name="callback">Callback.</param>
    private IEnumerator PurchaseItemActual(string name, PurchaseItemCallback callback)
    {
        // Input stays blocked for the whole lookup-and-purchase chain; each exit below unblocks it
        // before calling back.
        UICamera.StartBlockingInput();
        int id = LoadingPopupManager.Show(0, string.Empty);

        Result result = Result.Success;

        ItemData itemData = null;
        bool done = false;
        // Step one resolves the name to platform item data.
        GetBankItem(name, delegate(Result res1, ItemData item)
        {
            done = true;
            result = res1;
            itemData = item;
        });

        while (!done)
        {
            yield return 0;
        }
        // A failed lookup has already shown its own error popup in GetBankItemActual; this path
        // only hides the loader, unblocks input and passes the result on.
        if (result != Result.Success)
        {
            LoadingPopupManager.Hide(id);
            UICamera.StopBlockingInput();
            callback(result);
            yield break;
        }

        done = false;
        // Step two reuses done and result and passes itemId as reportingName;
        // PurchaseBankItemActual shows its own loading popup on top of the one above.
        PurchaseBankItem(itemData, itemData.itemId, delegate(Result res2)
        {
            done = true;
            result = res2;
        });

        while (!done)
        {
            yield return 0;
        }

        // Reached after any outcome of step two, so Success, Cancelled and Error all arrive here.
        LoadingPopupManager.Hide(id);
        UICamera.StopBlockingInput();
        callback(result);
    }

    /// <summary>
    /// Gets the bank item.
    /// </summary>
    /// <returns>The bank item.</returns>
    /// <param name="name">Name.</param>
    /// <param name="callback">Callback.</param>
    public static void GetBankItem(string name, GetBankItemCallback callback)
    {
        Singleton<IxdalorPurchaseManager>.Instance.StartCoroutine(Singleton<IxdalorPurchaseManager>.Instance.GetBankItemActual(name, callback));
    }

    /// <summary>
    /// Gets the bank item host.
    /// </summary>
    /// <returns>The bank item host.</returns>
    /// <param name="name">Name.</param>
    /// <param name="callback">Callback.</param>
    private IEnumerator GetBankItemActual(string name, GetBankItemCallback callback)
    {
        // Example: name "gold_pack" becomes sku "gold_pack.android".
        string sku = name + ".android";

        //Some shenanigans to pretend we're running synchronously.
        bool done = false;
        SimpleAPIStatus status = SimpleAPIStatus.SimpleAPIStatusSuccess;
        Ixdalor.Error error = null;
        ItemData itemData = null;

        // Shows no loading popup of its own; PurchaseItemActual's popup covers the lookup.
        BankInventory.getItemForId(sku, delegate(SimpleAPIStatus ixdalorStatus, Ixdalor.Error ixdalorError, ItemData ixdalorItem) {
            done = true;
            status = ixdalorStatus;
            error = ixdalorError;
            itemData = ixdalorItem;
        });

        while (!done)
        {
            yield return 0;
        }

        // Any status other than success fails; the callback then gets Error and null instead of
        // item data.
        if (status != SimpleAPIStatus.SimpleAPIStatusSuccess)
        {
            Log.Error("PurchaseItem failed to getItemForId: " + error.localizedDescription);
            StandardPopupDataModel errorPopup = StandardPopupDataModel.Ok("Error", error.localizedDescription, StandardPopupDataModel.StandarPopupType.Error);
            PopupManager.Show(errorPopup);
            callback(Result.Error, null);
            yield break;
        }

        callback(Result.Success, itemData);
    }

    /// <summary>
    /// Purchases the bank item.
    /// </summary>
    /// <param name="itemData">Item data.</param>
    /// <param name="reportingName">Reporting name.</param>
    /// <param name="callback">Callback.</param>
    public static void PurchaseBankItem(ItemData itemData, string reportingName, PurchaseItemCallback callback)
    {
        // Entry point for callers that already hold ItemData; PurchaseItem uses it after its own
        // lookup.
        Singleton<IxdalorPurchaseManager>.Instance.StartCoroutine(Singleton<IxdalorPurchaseManager>.Instance.PurchaseBankItemActual(itemData, reportingName, callback));
    }

    /// <summary>
    /// Purchases the bank item.
    /// </summary>
    /// <returns>The bank item actual.</returns>
    /// <param name="itemData">Item data.</param>
    /// <param name="reportingName">Reporting name.</param>
    /// <param name="callback">Callback.</param>
    private IEnumerator PurchaseBankItemActual(ItemData itemData, string reportingName, PurchaseItemCallback callback)
    {
        int id = LoadingPopupManager.Show(0, string.Empty);

        bool done = false;
        CancelableAPIStatus cstatus = CancelableAPIStatus.CancelableAPIStatusSuccess;
        Ixdalor.Error error = null;
        Transaction transaction = null;

        // Creates a transaction for one unit of the item; the status is cancelable, so the user
        // may back out at this step.
        BankDebit.createTransactionForItem(itemData, 1, "A", delegate(CancelableAPIStatus ixdalorStatus, Ixdalor.Error ixdalorError, Transaction ixdalorTransaction) {
            done = true;
            cstatus = ixdalorStatus;
            error = ixdalorError;
            transaction = ixdalorTransaction;
        });

        while (!done)
        {
            yield return 0;
        }

        // Error shows a popup and Cancel hides the loader silently; in both cases no transaction
        // is opened.
        if (cstatus == CancelableAPIStatus.CancelableAPIStatusError)
        {
            Log.Error("PurchaseItem failed to createTransactionForItem: " + error.localizedDescription);
            StandardPopupDataModel errorPopup = StandardPopupDataModel.Ok("Error", error.localizedDescription, StandardPopupDataModel.StandarPopupType.Error);
            PopupManager.Show(errorPopup);
            LoadingPopupManager.Hide(id);
            callback(Result.Error);
            yield break;
        }
        if (cstatus == CancelableAPIStatus.CancelableAPIStatusCancel)
        {
            LoadingPopupManager.Hide(id);
            callback(Result.Cancelled);
            yield break;
        }
        Log.Info("TransactionId: " + transaction.transactionId);

        done = false;
        SimpleAPIStatus sstatus = SimpleAPIStatus.SimpleAPIStatusSuccess;

        // Opening replaces transaction with the instance the platform returns, and that instance's
        // id is sent to the server below.
        BankDebit.openTransaction(transaction, delegate(SimpleAPIStatus ixdalorStatus, Ixdalor.Error ixdalorError, Transaction ixdalorTransaction) {
            done = true;
            sstatus = ixdalorStatus;
            error = ixdalorError;
            transaction = ixdalorTransaction;
        });

        while (!done)
        {
            yield return 0;
        }
        if (sstatus != SimpleAPIStatus.SimpleAPIStatusSuccess)
        {
            Log.Error("PurchaseItem failed to openTransaction: " + error.localizedDescription);
            StandardPopupDataModel errorPopup = StandardPopupDataModel.Ok("Error", error.localizedDescription, StandardPopupDataModel.StandarPopupType.Error);
            PopupManager.Show(errorPopup);
            LoadingPopupManager.Hide(id);
            callback(Result.Error);
            yield break;
        }


        UnityEngine.Debug.LogWarning("TransactionId: " + transaction.transactionId);

        ThriftProtocol.TransactionMessage request = new ThriftProtocol.TransactionMessage();
        request.TransactionId = transaction.transactionId;

        // The game server completes the purchase from the transaction id; the coroutine ends right
        // after this call, so the final callback comes from the session manager's response.
        Singleton<SessionManager>.Instance.CompleteIAPTransaction(request,
            (err, response) =>
        {
            // A server error reports Error even though the platform transaction was already
            // opened.
            if (err != null)
            {
                Log.Error("PurchaseItem failed to CompleteIAP: " + err.ErrorString);
                StandardPopupDataModel errorPopupI = StandardPopupDataModel.Ok("Error", err.ErrorString, StandardPopupDataModel.StandarPopupType.Error);
                PopupManager.Show(errorPopupI);
                LoadingPopupManager.Hide(id);
                callback(Result.Error);
                return;
            }

            UnityEngine.Debug.LogWarning("Success: " + transaction.transactionId);


            LoadingPopupManager.Hide(id);
            callback(Result.Success);
            // Refreshes after the caller has been told of success, so IxdalorBalanceUpdated
            // subscribers see the new amount once that fetch completes.
            this.OnUpdated();
        });

    }

    #endregion
}
