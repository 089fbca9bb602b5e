/*
 * Value type carrying one gacha offer purchase: ids, payment type, currency, price, limit and
 * display text.
 */
using UnityEngine;
using ThriftDataModel;

public struct GachaOfferBuyParams {
	public int gachaId;
	public int offerId;
	public int paymentType;
	public string currencyName;
	public int currencyId;
	public int offerPrice;
	public string displayName;
	public string SKU;
	public int offerLimit;
	public string offerTitle;
}
