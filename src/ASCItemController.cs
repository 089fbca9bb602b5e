/*
 * Shows one purchasable currency item in the bank list. It fills the labels from the item, shows a
 * bonus badge when one applies, downloads the item image, and starts a purchase through
 * IxdalorPurchaseManager with the callback stored at setup. One of the Initialize overloads must
 * run first, because both purchase handlers use the stored item and callback.
 */
using UnityEngine;
using System.Collections;

public class ASCItemController : MonoBehaviour {

    public UILabel NameLabel;
    public UILabel PriceLabel;
    public UILabel CurrencyLabel;
    public UILabel OrginPriceLabel;
    public UILabel BonusLabel;
    public UITexture ItemImage;
    public TweenAlpha loadingIcon;

    private string displayName;
    private Ixdalor.ItemData ascItem;
    private IxdalorPurchaseManager.PurchaseASCItemCallback callback;
    private BankPageController parentController;

	/// <summary>
	/// Full setup used by the bank page. The bonus panel, which is the parent of BonusLabel, is
	/// switched on only when a bonus exists and its DisplayFlg is 1; otherwise the panel keeps its
	/// prefab state.
	/// </summary>
	public void Initialize(Ixdalor.ItemData item, ThriftDataModel.AscBonus bonus, IxdalorPurchaseManager.PurchaseASCItemCallback callback, BankPageController bankPageController) {
        this.displayName = displayName;
        this.ascItem = item;
        CurrencyLabel.text = item.currency;
        NameLabel.text = item.name;
        PriceLabel.text = item.price.ToString();
        OrginPriceLabel.text = item.originPriceLabel;
        this.callback = callback;
        this.parentController = bankPageController;

		if (bonus != null && bonus.DisplayFlg == 1) {
			this.BonusLabel.gameObject.transform.parent.gameObject.SetActive(true);
			this.BonusLabel.text = bonus.Text;
		}
		
		StartCoroutine(UpdateImage(item.imageUrl));
	}

	/// <summary>
	/// Lighter setup that sets only the price labels, item and callback. No parent controller is
	/// set, so OnBuy skips the loading and success-amount steps.
	/// </summary>
	public void Initialize(Ixdalor.ItemData item, IxdalorPurchaseManager.PurchaseASCItemCallback callback) {
		this.ascItem = item;
        PriceLabel.text = item.price.ToString();
        OrginPriceLabel.text = item.originPriceLabel;
        this.callback = callback;
	}

#region Internal
    public void OnQuickPurchase() {
        IxdalorPurchaseManager.PurchaseASCItem(ascItem, callback);
    }

    /// <summary>
    /// The loading display is switched on and the success popup's AmountLabel is filled before the
    /// purchase starts, so the result popup already shows the price. The parent's
    /// PurchaseItemCallback switches loading off again.
    /// </summary>
    public void OnBuy() {
		if (this.parentController != null) {
            this.parentController.DisplayLoading(true);
            this.parentController.SuccessResult.transform.Find("AmountLabel").GetComponent<UILabel>().text = ascItem.price.ToString();
        }
        IxdalorPurchaseManager.PurchaseASCItem(ascItem, callback);
    }

    /// <summary>
    /// If the download yields no texture, the loading icon stays visible and the image is left
    /// unchanged.
    /// </summary>
    IEnumerator UpdateImage(string url) {
        var www = new WWW(url);
        yield return www;
		
		if(www.texture != null) {
            this.loadingIcon.gameObject.SetActive(false);
            this.ItemImage.mainTexture = www.texture;
        }
    }
#endregion

}
