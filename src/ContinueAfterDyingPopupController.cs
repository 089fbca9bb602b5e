/*
 * Revive offer shown after the player dies: it shows the ASC balance against the configured
 * ContinueAscCost and lets the player pay to continue or give up. The right button locks both
 * buttons through isProcessingTransaction. It then either buys the revive store item or, when the
 * balance is short, opens the bank page. The buttons unlock when the bank page closes or a
 * purchase fails. A successful purchase closes the popup and calls the model's resumeAction, while
 * Cancel replays the stored death and calls cancelAction. Both paths clear
 * ContinueAfterDyingPopupModel.Instance.
 */
using UnityEngine;
using System.Linq;
using Helpers;

public class ContinueAfterDyingPopupController : StandardPopupController
{
	private int costCurrencyRight;
	private int currentCurrencyRight;

	private bool isRightCurrencyAvailable; // ASC
	private bool isProcessingTransaction; // Whether a purchase operation is in process
	
	private ThriftDataModel.StoreItem storeReviveItem;

	public GameObject cancelButton; // Continue and Cancel buttons

	public string messagePreText; // "{e.Killer} has killed you."


	public override void Start() { }

	public override void Awake()
    {
        base.Awake();
        
        // We need to wait for the game data to load before attempting
        // to access it!
        Singleton<StartupManager>.Instance.Callback(() =>
        {
			SessionReadyCallback();
        });
    }

    protected void SessionReadyCallback()
    {
        if (Singleton<UserProfileManager>.Instance.UserProfile == null)
        {
            StandardPopupDataModel failurePopup = StandardPopupDataModel.Ok(
                                                            "Character load timeout",
                                                            "Please retry",
                                                            StandardPopupDataModel.StandarPopupType.Normal);
            PopupManager.Show(failurePopup);
        }
        else
        {
			storeReviveItem = Singleton<DataModelManager>.Instance.DataModel.Store.Values.ToList<int, ThriftDataModel.StoreItem>().Find(x => x.Id == 2); // id 2 = ASC
            UpdateUI();
        }
    }

	private void UpdateUI()
	{

		Debug.LogWarning("ContinueAfterDying UpdateUI");

		ThriftDataModel.Character charDM = Singleton<DataModelManager>.Instance.DataModel.Characters.Values.ToList<int, ThriftDataModel.Character>().Find(x => x.CharacterId == Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacter.DefinitionId);
		costCurrencyRight = Singleton<DataModelManager>.Instance.DataModel.Config.ContinueAscCost;

		rightLabel.text = currentCurrencyRight.ToString("N0") + "/" + costCurrencyRight.ToString("N0");

		currentCurrencyRight = IxdalorPurchaseManager.Balance;
		// Equal amounts are enough: a cost of 50 with a balance of 50 allows a direct purchase.
		isRightCurrencyAvailable = (costCurrencyRight <= currentCurrencyRight) ? true : false;
		// "N0" adds group separators and no decimals for the current culture, so 1500 shows as
		// "1,500" under an English culture.
		rightLabel.text = currentCurrencyRight.ToString("N0") + "/" + costCurrencyRight.ToString("N0");
		message.text = messagePreText;
	}

	private void ToggleUI()
	{
		// The buttons stay disabled through the whole purchase or bank visit, so a second press
		// cannot start another transaction.
		if (isProcessingTransaction)
		{
			DisableButtons(true);
		} else
		{
			DisableButtons(false);
		}
	}

	private void DisableButtons(bool status)
	{
		if (status)
		{
			this.rightButton.GetComponent<ButtonController>().Enable(false);
			this.cancelButton.GetComponent<ButtonController>().Enable(false);
		} else
		{
			this.rightButton.GetComponent<ButtonController>().Enable(true);
			this.cancelButton.GetComponent<ButtonController>().Enable(true);
		}
	}

    public override void OnRightButton()
    {
		isProcessingTransaction = true; // Transaction in process
		ToggleUI();

		if (isRightCurrencyAvailable)
        {
			BuyContinueAfterDyingItem(); // Purchase Continue item with ASC
        } else
        {
			// A successful bank purchase only refreshes the balance. The revive still needs
			// another press, which takes the direct-purchase branch if the new balance covers the
			// cost.
			IxdalorPurchaseManager.ShowIxdalorBankPage(new IxdalorPurchaseManager.ASCPurchaseCallback((IxdalorPurchaseManager.Result res) =>
			{
				if (res == IxdalorPurchaseManager.Result.Success)
				{
					RefreshASCBalance();
				}
			}),
			new IxdalorPurchaseManager.BankPageCloseCallback(() =>
			{
				isProcessingTransaction = false;  // Transaction over
				this.ToggleUI();
			}));
        }
    }
	private void BuyContinueAfterDyingItem()	// Bought for ASC
	{
		// A loading popup covers the request, and both callback branches hide it by the returned
		// id.
		int loadingId = LoadingPopupManager.Show(0.0f, string.Empty);

		ThriftProtocol.Equipment.PurchaseCurrencyRequest request = new ThriftProtocol.Equipment.PurchaseCurrencyRequest();
		request.OfferId = storeReviveItem.Id;
		Singleton<SessionManager>.Instance.PurchaseStoreItem(request, (err, response) =>
		{
			if (err == null)
			{
				Debug.LogWarning("ContinueAfterDying purchase success!");

				Singleton<TF2Analytics>.Instance.ReviveEnd(true, "coinOnly", storeReviveItem.Price);

				// The popup closes before ResumeGame runs, and the buttons stay locked on this
				// path.
				Close();
				ResumeGame("ASC");
				LoadingPopupManager.Hide(loadingId);
			}
			else
			{
				Debug.LogError("ContinueAfterDying purchase failed: " + err.ErrorString);
				LoadingPopupManager.Hide(loadingId);
				StandardPopupDataModel failed = StandardPopupDataModel.Ok("Something went wrong!", "Please try again later.", StandardPopupDataModel.StandarPopupType.Normal);
				PopupManager.Show(failed);
				Singleton<TF2Analytics>.Instance.ReviveEnd(true, "coinOnly", -1);						// -1 = failed

				isProcessingTransaction = false;
				this.ToggleUI();	
				// Unlocks the buttons and re-reads the balance so the player can retry or cancel.
				this.UpdateUI();
			
			}
		});
	}

	private void RefreshASCBalance()
	{
		IxdalorPurchaseManager.GetBankBalance(new IxdalorPurchaseManager.GetBankBalanceCallBack((IxdalorPurchaseManager.Result result, int balance, string name) =>
		{
			// Updates the shown balance and the availability flag, so the next right-button press
			// picks the branch that matches the new balance.
			currentCurrencyRight = balance;
			isRightCurrencyAvailable = (costCurrencyRight <= currentCurrencyRight) ? true : false;
			rightLabel.text = currentCurrencyRight.ToString("N0") + "/" + costCurrencyRight.ToString("N0");
		}),
			false);
	}
	// Cancel button
	public void OnCancelButton()	
	{
		Singleton<VolumeController>.Instance.ResumeSFXTemporary();
		// Unpauses time and reports the death stored in the model (damage, source and collision)
		// to EventObserver. Then it clears the static Instance and calls cancelAction before
		// closing.
		ContinueAfterDyingPopupModel cadpm = (ContinueAfterDyingPopupModel)sceneModel;
		Singleton<TimeScaler>.Instance.Unpause();
		Singleton<EventObserver>.Instance.PlayerDied(cadpm.damage, cadpm.sourceObject, cadpm.collision);
		ContinueAfterDyingPopupModel.Instance = null;

		Singleton<TF2Analytics>.Instance.ReviveEnd(false, string.Empty, 0);											// Cancel

		cadpm.cancelAction();
		this.Close();
	}

	private void ResumeGame(string currency)
    {
		Debug.LogWarning("Resume Game: " + currency);

		// Runs only after a successful purchase: resumeAction runs first, then Instance is cleared
		// and sound effects resume.
		ContinueAfterDyingPopupModel cadpm = (ContinueAfterDyingPopupModel)sceneModel;
		cadpm.resumeAction();
		ContinueAfterDyingPopupModel.Instance = null;
		Singleton<VolumeController>.Instance.ResumeSFXTemporary();	// Resume SFX

    }
}
