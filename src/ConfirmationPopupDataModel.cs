/*
 * Holds the data for a purchase confirmation popup: currency, item, balance, cost and the
 * callbacks to run. Both constructors go through Init, which also points the popup at the
 * confirmation popup scene. The gacha constructor takes its cost from the offer price and replaces
 * the default title with the offer title.
 */
using System;
using ThriftDataModel;

public class ConfirmationPopupDataModel : PopupController.Model
{
	public int ItemId;
	public int Balance;
	public int Cost;
	public Action ConfirmAction;
	public Action SecondAction;
	public GachaBucket[] BucketItems;
	public string CurrencyName = string.Empty;
	public string Title = "구매 확인";

	public ConfirmationPopupDataModel(string currencyName, int itemId, int balance, int cost, Action confirmAction, Action secondAction = null)
	{
		Init(currencyName, itemId, balance, cost, confirmAction, secondAction);
	}

	public ConfirmationPopupDataModel(GachaOfferBuyParams data, string currencyName, int itemId, int balance, Action firstAction, Action secondAction, GachaBucket[] bucketItems = null)
	{
		Init(currencyName, itemId, balance, data.offerPrice, firstAction, secondAction);
		Title = data.offerTitle;
		BucketItems = bucketItems;
	}

	public override string GetAnalyticsInfo()
	{
		// Builds a one-line key:value summary for analytics; a null CurrencyName concatenates as
		// empty text.
		return "CurrencyName:" + CurrencyName + " itemId:" + ItemId + " Balance:" + Balance + " Cost:" + Cost;
	}

	private void Init(string currencyName, int itemId, int balance, int cost, Action confirmAction, Action secondAction)
	{
		CurrencyName = currencyName;
		ItemId = itemId;
		Balance = balance;
		Cost = cost;
		ConfirmAction = confirmAction;
		SecondAction = secondAction;
		scene = SceneRegistry.Scene.ConfirmationPopupScene;
	}
}
