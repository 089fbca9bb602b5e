/*
 * Handles buying a gacha offer, from the buy click to the reveal scene. A click checks for open
 * popups and a full inventory, then shows a confirmation popup whose data depends on
 * offerData.paymentType: type 1 fetches the bank balance asynchronously, and type 2 reads a
 * currency count from the profile. Confirming plays a sound and sends a spin request. A successful
 * response records analytics and pushes the reveal scene; a failure shows an error popup. Balance
 * and profile events refresh a label showing how many times the offer can be afforded, and the
 * popup also gets carousel buckets drawn at random from the offer's gacha weights.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ThriftProtocol;
using ThriftDataModel;

public class GachaOfferBuyController : MonoBehaviour
{
	[HideInInspector]
	public GachaOfferBuyParams offerData;

	/// <summary>
	/// Assigned only in OnBuyButtonClick, so PurchaseByCurrency depends on a buy click having run
	/// first.
	/// </summary>
	UISceneAudioController audioController;

	public UILabel PurchaseTimesLabel;

	void Start()
	{
		UpdateUI();
	}

	void OnEnable()
	{
		IxdalorPurchaseManager.Instance.IxdalorBalanceUpdated += IxdalorBalanceUpdatedHandler;
		UserProfileManager.Instance.Updated += UserProfileUpdatedHandler;
	}

	void OnDestroy()
	{
		IxdalorPurchaseManager.Instance.IxdalorBalanceUpdated -= IxdalorBalanceUpdatedHandler;
		UserProfileManager.Instance.Updated -= UserProfileUpdatedHandler;
	}

	/// <summary>
	/// On buy button click
	/// </summary>
	public void OnBuyButtonClick()
	{
		UICamera.StartBlockingInput();
		// Input is blocked during this check and released on both the early-return path and the
		// continuing path.
		if (GachaDetailButtonController.IsWebViewOpen() || PopupManager.PopupCount > 0) // A web view is already open or a popup
		{
			UICamera.StopBlockingInput();
			Debug.LogWarning("A popup/webview is already open, will not open GachaBuyOffer popup!");
			return;
		}
		// Found by walking up the parent transforms on each click, and used later when the
		// purchase is confirmed.
		audioController = Utilities.GetComponentInParents<UISceneAudioController>(transform);
		UICamera.StopBlockingInput();
		Debug.Log("Gacha Offer buy button click, offerId " + offerData.offerId);
		Debug.Log("Gacha Offer buy button click, SKU " + offerData.SKU);
		// Any single gear map reaching 50 entries blocks the purchase; for example, 50 armor
		// pieces with empty weapon maps still counts as full.
		if (UserProfileManager.Instance.UserProfile.Inventory.ArmorMap.Count >= 50 ||
			UserProfileManager.Instance.UserProfile.Inventory.RangedWeaponMap.Count >= 50 ||
			UserProfileManager.Instance.UserProfile.Inventory.MeleeWeaponMap.Count >= 50)
		{
			string message = "Your inventory is full.  You need to sell some gear before you can use the Space Bridge to get more.";
			StandardPopupDataModel data = StandardPopupDataModel.Ok("Inventory Full", message);
			PopupManager.Show(data);
			return;
		}
		ShowConfirmationPopup();
	}

	/// <summary>
	/// Send gacha spin request
	/// </summary>
	void SendGachaSpinRequest()
	{
		// The returned id is kept so that both callback branches can hide this loading popup.
		int lpid = LoadingPopupManager.Show(0, string.Empty);
		GachaSpinRequest req = new GachaSpinRequest();
		req.GachaOfferId = offerData.offerId;
		Debug.LogWarning("Sending gacha spin request to server: " + offerData.offerId);
		SessionManager.Instance.GachaSpin(req, (Error err, GachaSpinResponse response) =>
			{
				if (err == null)
				{
					Singleton<TF2Analytics>.Instance.Gacha(offerData.gachaId,
						offerData.offerId,
						offerData.currencyId,
						offerData.offerPrice,
						response.MeleeWeaponList,
						response.RangedWeaponList,
						response.ArmorList);
					Debug.Log("Gacha spine response " + response);
					LoadingPopupManager.Hide(lpid);
					GachaReveal(response);
				}
				else
				{
					LoadingPopupManager.Hide(lpid);
					Debug.LogError("Gacha Sping Err: " + err.ErrorString);
					StandardPopupDataModel data = StandardPopupDataModel.Ok("Error", "Something went wrong, please try again.");
					PopupManager.Show(data);
					IxdalorPurchaseManager.Instance.OnUpdated();
				}
			});
	}

	/// <summary>
	/// On asc yes buttone click
	/// </summary>
	void ASCYes()
	{
		IxdalorPurchaseManager.ShowIxdalorBankPage();
	}

	/// <summary>
	/// Play the purchase sound and send the gacha spin request
	/// </summary>
	void PurchaseByCurrency()
	{
		audioController.PlayOneShot(audioController.GetClip("Purchase"));
		SendGachaSpinRequest();
	}

	/// <summary>
	/// Navigate To Gacha Reveal Scene
	/// </summary>
	void GachaReveal(GachaSpinResponse response)
	{
		if (response != null)
		{
			GachaRevealSceneModel model = new GachaRevealSceneModel();
			model.rangedIds = response.RangedWeaponList;
			model.meleeIds = response.MeleeWeaponList;
			model.techIds = response.ArmorList;
			model.bonusItems = response.GachaExtraItems;
			model.giftedMeleeIds = response.GiftedMeleeWeaponList;
			model.giftedRangeIds = response.GiftedRangedWeaponList;
			model.giftedTechIds = response.GiftedArmorList;
			SceneTransitionManagerHelper.PushToScene(SceneRegistry.Scene.GachaReveal, model, true); // GachaReveal scene
		}
		else
		{
			Debug.LogWarning("Gacha spin response is NULL");
		}
	}

	void ShowConfirmationPopup()
	{
		int ownedCount = 0;
		// Show confirmation popup
		if (offerData.paymentType == 1) // Payment Type is: SC Tech
		{
			// The popup appears only when the balance lookup succeeds; any other result shows
			// nothing. The callback's name and balance fill the popup, with 0 passed as the
			// currency id.
			IxdalorPurchaseManager.GetBankBalance((result, balance, name) =>
				{
					if (result == IxdalorPurchaseManager.Result.Success)
					{
						System.Action f = PurchaseByCurrency;
						// ASCYes is the second action and opens the bank page; payment type 2
						// passes null in this slot.
						System.Action a = ASCYes;
						ConfirmationPopupDataModel confirmModel = new ConfirmationPopupDataModel(offerData, name, 0, balance, f, a, GetCarouselIds(
										   offerData.offerId).ToArray());
						confirmModel.scene = SceneRegistry.Scene.GachaConfirmationPopupScene;
						PopupManager.Show(confirmModel);
					}
				}, true);
		}
		else if (offerData.paymentType == 2)
		{
			// Payment types other than 1 and 2 match neither branch, so a click shows no
			// confirmation popup.
			ownedCount = UserProfileManager.Instance.UserProfile.GetCurrencyCount(offerData.currencyName);
			System.Action f = PurchaseByCurrency;
			System.Action a = null;
			ConfirmationPopupDataModel confirmModel = new ConfirmationPopupDataModel(offerData, offerData.displayName, offerData.currencyId, ownedCount, f, a, GetCarouselIds(
								   offerData.offerId).ToArray());
			confirmModel.scene = SceneRegistry.Scene.GachaConfirmationPopupScene;
			PopupManager.Show(confirmModel);
		}
	}

	void IxdalorBalanceUpdatedHandler(int newBalance)
	{
		UpdateUI();
	}

	/// <summary>
	/// Update the purchase times label when the user profile changes
	/// </summary>
	void UserProfileUpdatedHandler(UserProfile newUserProfile)
	{
		UpdateUI();
	}

	/// <summary>
	/// Integer division rounds down, so a balance of 250 at a price of 100 gives 2. Payment types
	/// other than 1 and 2 return 0, which hides the label.
	/// </summary>
	int GetAvailablePurchaseTimes(int price)
	{
		int result = 0;
		if (offerData.paymentType == 1) // Payment Type is: SC Tech
		{
			result = IxdalorPurchaseManager.Balance / price;
		}
		else if (offerData.paymentType == 2)
		{
			int ownedCount = UserProfileManager.Instance.UserProfile.GetCurrencyCount(offerData.currencyName);
			result = ownedCount / price;
		}
		return result;
	}

	public void UpdateUI()
	{
		// Called from Start and from both update handlers, so the count reflects the latest
		// balance or profile.
		int canPurchaseTimes = GetAvailablePurchaseTimes(offerData.offerPrice);
		if (PurchaseTimesLabel != null)
		{

			if (canPurchaseTimes > 0)
			{
				// Limit the purchase times is the offer purchase times limitaiton
				if (offerData.offerLimit != 0 && canPurchaseTimes > offerData.offerLimit)
				{
					canPurchaseTimes = offerData.offerLimit;
				}
				PurchaseTimesLabel.gameObject.SetActive(true);
				PurchaseTimesLabel.text = canPurchaseTimes.ToString();
			}
			else
			{
				PurchaseTimesLabel.gameObject.SetActive(false);
			}
		}
	}

	//Randomly pick buckets for the carousel of each gacha weight
	public List<GachaBucket> GetCarouselIds(int offerId)
	{
		// Maps the offer id to a weight id and then to a list of weights; each weight adds
		// Carousel buckets from its own bucket id, in list order.
		int gachaWeightId = DataModelManager.Instance.DataModel.GachaOffers[offerId].GachaWeightId;
		List<GachaWeight> weights = DataModelManager.Instance.DataModel.GachaWeight[gachaWeightId];
		List<GachaBucket> newList = new List<GachaBucket>();
		for (int i = 0; i < weights.Count; i++)
		{
			RandomPick(weights[i].GachaBucketId, weights[i].Carousel, ref newList);
		}
		return newList;
	}


	//Use random function to decide the results
	public void RandomPick(int bucketId, int carousel, ref List<GachaBucket> newList)
	{
		// Copying the list lets picks be removed without changing the data model, so no bucket is
		// picked twice within one call; for example, 2 picks from [A,B,C] could give C and then A.
		List<GachaBucket> Buckets = new List<GachaBucket>(DataModelManager.Instance.DataModel.GachaBucket[bucketId]);
		for (int j = 0; j < carousel; j++)
		{
			// The integer overload excludes the upper bound, so r is always a valid index into the
			// remaining buckets.
			int r = UnityEngine.Random.Range(0, Buckets.Count);

			newList.Add(Buckets[r]);
			Buckets.RemoveAt(r);
		}
	}

}
