/*
 * Shows an out-of-energy popup that offers either to use an owned full-recharge consumable or to
 * buy one from the store, and counts down to the next play when none is owned. Awake registers
 * SessionReadyCallback with the startup manager, which fills the item and store fields through
 * UpdateUI and picks the button layout. That layout sets showTimer, which ResetEnergonTimer reads
 * before starting the EnergonTimer coroutine. Profile updates repeat UpdateUI and the timer reset,
 * so the count and buttons follow the server state.
 */
using UnityEngine;
using ThriftDataModel;
using ThriftProtocol;
using Helpers;

public class EnergonRechargePopupController : PopupController
{
	public GameObject UseButton;
	public GameObject AddButton;
	public UILabel ItemCountLabel;
	public UILabel Message;
	public UILabel TimeRemainLabel;
	public UISceneAudioController AudioController;
	
	private float waitTime;
	private Item energon = null;
	private Item energonRecharge = null;
	private StoreItem storeEnergonItem = null;
	private Color red = new Color(0.9647059f, 0.31764707f, 0.11764706f);
	private Color yellow = new Color(1f, 0.77254903f, 0.23921569f);
	/// <summary>
	/// Cleared when recharges are owned so ResetEnergonTimer starts no countdown; set again when
	/// none are owned.
	/// </summary>
	private bool showTimer = true;
	
	protected EnergonRechargePopupModel model;
	
	public void Start()
	{
		AudioController.PlayOneShot(AudioController.GetClip("Out_Of_Energy"));
		model = sceneModel as EnergonRechargePopupModel;	
			// energon is assigned only in UpdateUI, so the timer starts here only if the session
			// callback has already run.
			if (energon != null) {
				ResetEnergonTimer ();
			} else {
				Debug.LogError ("No currency found for Energon in Items");
			}


		//add local event handler to user profile. So if user profile updated, we reset the timer.
		Singleton<UserProfileManager>.Instance.Updated += OnUserProfileUpdated;
	}
	
	private void OnUserProfileUpdated (ThriftProtocol.UserProfile newUserProfile)
	{
		ResetEnergonTimer();
		UpdateUI();
	}
	
	private void OnDestroy()
	{
		// Removes the handler from the singleton event so profile updates stop calling into this
		// destroyed popup.
		Singleton<UserProfileManager>.Instance.Updated -= OnUserProfileUpdated;
	}
	
	public override void Awake()
	{
		base.Awake();
		// The callback may run after this frame, so everything that needs the data model waits for
		// it.
		Singleton<StartupManager>.Instance.Callback( () => {
            SessionReadyCallback();  
		});
	}
	
	protected void SessionReadyCallback()
	{
		// A missing profile, item table or store means the data has not loaded, so the popup
		// reports it and closes instead of building the UI.
		if (Singleton<UserProfileManager>.Instance.UserProfile == null || Singleton<DataModelManager>.Instance.DataModel.Items == null 
            || Singleton<DataModelManager>.Instance.DataModel.Store == null)
		{
            StandardPopupDataModel popupModel = StandardPopupDataModel.Ok("Data load timeout", "Please retry", StandardPopupDataModel.StandarPopupType.Normal);
            PopupManager.Show(popupModel);
			Close();
		}
		else
		{
			UpdateUI();
			// The timer reads model.MissionEnergon, so it is only started once the model is set.
			if (model != null) {
				ResetEnergonTimer ();
			}
		}
	}
	
	private void UpdateUI()
	{
		// Unity's overloaded equality makes a destroyed component compare equal to null, so a late
		// callback after the popup has closed does nothing.
		if (this == null)
		{
			return;
		}
		
        energon = Singleton<DataModelManager>.Instance.DataModel.Items.Values.ToList().Find(x => x.Name == "energon");
        energonRecharge = Singleton<DataModelManager>.Instance.DataModel.Items.Values.ToList().Find(x => x.Name == "energonFull");
        // The store entry with key 1 supplies the Price shown on the add button and the Id sent in
        // the purchase request.
        storeEnergonItem = Singleton<DataModelManager>.Instance.DataModel.Store[1];
		
		//if user have models, client don't change amount of item energon immediately.
		//variable iteamsOwned represent amout of model consumable acquired.
		int iteamsOwned = Singleton<UserProfileManager>.Instance.UserProfile.GetCurrencyCount(energonRecharge.Name);
		ItemCountLabel.text = "X" + iteamsOwned;
		
		// With any recharge owned, the use button shows; with none, the add button and price show
		// and the countdown may run.
		if (iteamsOwned > 0)
			EnergonRechargesAvailable();
		else
			EnergonRechargesNotAvailable();
	}
	
	private void EnergonRechargesNotAvailable()
	{
		UseButton.SetActive(false);
		AddButton.SetActive(true);
		Message.text = energonRecharge.DisplayName + " 추가하기";
		AddButton.GetComponentInChildren<UILabel>().text = storeEnergonItem.Price.ToString();
		showTimer = true;
	}
	
	private void EnergonRechargesAvailable()
	{
		UseButton.SetActive(true);
		AddButton.SetActive(false);
		Message.text = energonRecharge.DisplayName + " 사용하기";
		// Stops a running EnergonTimer so the countdown no longer writes to the label.
		StopAllCoroutines();
		TimeRemainLabel.text = "  ";
		showTimer = false;
	}
	
	public void RequestEnergonRefill()
	{
		// The button is disabled before the request so a second tap cannot send another consume.
		// The popup closes without waiting for the reply, whose callback only logs.
		UseButton.GetComponentInChildren<ButtonController>().Enable(false);
		ThriftProtocol.ConsumeCurrencyRequest request = new ThriftProtocol.ConsumeCurrencyRequest();
		request.CurrencyName = energonRecharge.Name;
		request.Amount = 1;
		SessionManager.Inventory.ConsumeCurrency(request, ()=>
		{
			Debug.Log("Energon Recharge Successfull");
		});
		Close();
	}
	
	public virtual void Update()
	{
		if (UICamera.IsBlockingInput())
		{
			return;
		}
	}
	
	public void OnCloseButton()
	{
		Close();
	}
	
	public void OnUseButton()
	{
		RequestEnergonRefill();
	}
	
	public void OnAddButton()
	{
		// Only a successful balance query opens the confirmation popup; its first action sends the
		// store purchase and its second opens the bank page.
		IxdalorPurchaseManager.GetBankBalance((res, balance, name) => {
            if (res == IxdalorPurchaseManager.Result.Success)
            {
                ConfirmationPopupDataModel confirmModel = new ConfirmationPopupDataModel(name, 0, balance, storeEnergonItem.Price,
                    () => SendServerRequest(), () => AddASC());
                PopupManager.Show(confirmModel);                
            }
        }, true);
	}
    
    private void SendServerRequest()
    {
        // The loading popup id is kept so the reply handler hides that same popup after both
        // success and error.
        int id = LoadingPopupManager.Show();
        ThriftProtocol.Equipment.PurchaseCurrencyRequest request = new ThriftProtocol.Equipment.PurchaseCurrencyRequest();
        request.OfferId = storeEnergonItem.Id;
        Singleton<SessionManager>.Instance.PurchaseStoreItem(request,
            (err, response) =>
            {
                if (err == null)
                {
                    AfterPurchase();
                }
                else
                {
                    Debug.LogError(err.ErrorString);
                    StandardPopupDataModel confirmModel = StandardPopupDataModel.Ok("Something went wrong!", "Please try again later.", StandardPopupDataModel.StandarPopupType.Normal);
                    PopupManager.Show(confirmModel);
                }
                LoadingPopupManager.Hide(id);
            });
    }
	
	private void AfterPurchase()
	{		
		AudioController.PlayOneShot(AudioController.GetClip("Purchase"));
    }
    
    public void AddASC()
    {
        IxdalorPurchaseManager.ShowIxdalorBankPage(null, null);
    }
	
	public void ResetEnergonTimer()
	{
		if (this == null)
		{
			return;
		}
        // Stopping first keeps at most one EnergonTimer coroutine writing to the label.
        StopAllCoroutines ();
		if (showTimer == true) {	
			StartCoroutine (EnergonTimer ());
		}
	}
	
	public System.Collections.IEnumerator EnergonTimer()
	{
        // Rate and elapsed time are divided by 1000 to get seconds, e.g. MissionEnergon 5, current
        // 3, rate 60000 and 30000 elapsed give (2*60000-30000)/1000 = 90 seconds.
        float timeRemaining = ((model.MissionEnergon - Singleton<UserProfileManager>.Instance.UserProfile.CurrentEnergon(energon)) * energon.RechargeRate - Singleton<UserProfileManager>.Instance.UserProfile.TimeDifferenceFromLastRecharge()) / 1000f;
		if (timeRemaining > 0)
		{
            float timeGap = 1;
			int hours = 0, mins = 0, sec = 0;
			// Ticks once per second; from 90 it shows 00:01:30 down to 00:00:00 and stops when the
			// value reaches -1.
			while (timeRemaining >= 0)
			{
                sec = (int)timeRemaining % 60;
                mins = ((int)(timeRemaining / 60)) % 60;
                hours = ((int)(timeRemaining / 3600)) % 60;

				TimeRemainLabel.text = "다음 플레이까지: " + hours.ToString("D2") + ":" + mins.ToString("D2") + ":" + sec.ToString("D2");
				
				yield return  new WaitForSeconds(timeGap);
				timeRemaining -= timeGap;
			}
		}
	}
}
