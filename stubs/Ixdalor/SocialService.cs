// Stand-in for the Ixdalor platform SDK (SocialService, BankInventory, BankDebit, ItemData, Transaction): sign-in of the local test user, and billing that answers unpaid.
using System;
using System.Collections.Generic;

namespace Ixdalor
{
	public class ItemData
	{
		public string itemId;
		public string name;
		public string currency;
		public string imageUrl;
		public string originPriceLabel;
		public int price;
	}

	public class Transaction
	{
		public string transactionId;
	}

	public static class SocialService
	{
		public delegate void showPromotions_onCompleteCallback(DismissableAPIStatus status, Error error);

		/// <summary>
		/// The billing answers unpaid: a zero balance, refused purchases and transactions. Only a test sets these otherwise.
		/// </summary>
		public static int balance = 0;
		public static bool paying = false;
		public static string currencyName = "Banknut";

		/// <summary>
		/// The premium packs getASCItems lists (ids carry the ".android" suffix the callers strip).
		/// </summary>
		public static readonly List<ItemData> ascItems = new List<ItemData>
		{
			new ItemData { itemId = "tf2.asc.tier1.android", name = "Banknut x10", currency = "KRW", imageUrl = string.Empty, originPriceLabel = "1,100", price = 1100 },
			new ItemData { itemId = "tf2.asc.tier2.android", name = "Banknut x30", currency = "KRW", imageUrl = string.Empty, originPriceLabel = "3,300", price = 3300 },
			new ItemData { itemId = "tf2.asc.tier3.android", name = "Banknut x50", currency = "KRW", imageUrl = string.Empty, originPriceLabel = "5,500", price = 5500 },
		};

		/// <summary>
		/// Signs in the local test user whatever the login type.
		/// </summary>
		public static void executeLoginWithParams(List<string> paramNames, List<string> paramValues, Action<CancelableAPIStatus, Error> callback)
		{
			People.currentUser = new User { uid = "100001" };
			UnityEngine.Debug.Log("Ixdalor: logged in " + People.currentUser.uid + " (" + string.Join(",", paramValues) + ")");
			callback(CancelableAPIStatus.CancelableAPIStatusSuccess, null);
		}

		public static void executeLogout(Action<SimpleAPIStatus, Error> callback)
		{
			People.currentUser = null;
			callback(SimpleAPIStatus.SimpleAPIStatusSuccess, null);
		}

		public static void showPromotions(List<string> paramNames, List<string> paramValues, showPromotions_onCompleteCallback callback)
		{
			callback(DismissableAPIStatus.DismissableAPIStatusDismiss, null);
		}

		public static void openCustomerRelationPage(string page)
		{
			UnityEngine.Debug.Log("Ixdalor: customer relation page " + page);
		}

		public static void showCommunityButton(Gravity gravity, string style)
		{
		}

		public static void hideCommunityButton()
		{
		}

		public static void getASCItems(Action<SimpleAPIStatus, Error, List<ItemData>> callback)
		{
			callback(SimpleAPIStatus.SimpleAPIStatusSuccess, null, new List<ItemData>(ascItems));
		}

		/// <summary>
		/// The payment screen opens and closes; the purchase is refused unless a test set paying.
		/// </summary>
		public static void purchaseASCItem(ItemData item, Action<CancelableAPIStatus, Error> callback)
		{
			Ixdalor.notifyUIVisible(true);
			Ixdalor.notifyUIVisible(false);
			if (!paying)
			{
				callback(CancelableAPIStatus.CancelableAPIStatusError, new Error("Payment is not available"));
				return;
			}
			callback(CancelableAPIStatus.CancelableAPIStatusSuccess, null);
		}

		public static void getCurrentBalance(Action<SimpleAPIStatus, Error, string, string, int> callback)
		{
			callback(SimpleAPIStatus.SimpleAPIStatusSuccess, null, currencyName, string.Empty, balance);
		}
	}

	public static class BankInventory
	{
		public static void getItemForId(string itemId, Action<SimpleAPIStatus, Error, ItemData> callback)
		{
			callback(SimpleAPIStatus.SimpleAPIStatusSuccess, null, new ItemData { itemId = itemId, name = itemId, currency = SocialService.currencyName, imageUrl = string.Empty, originPriceLabel = string.Empty });
		}
	}

	public static class BankDebit
	{
		private static int lastTransaction;

		/// <summary>
		/// Refused unless a test set SocialService.paying.
		/// </summary>
		public static void createTransactionForItem(ItemData item, int quantity, string reference, Action<CancelableAPIStatus, Error, Transaction> callback)
		{
			if (!SocialService.paying)
			{
				callback(CancelableAPIStatus.CancelableAPIStatusError, new Error("Payment is not available"), null);
				return;
			}
			lastTransaction++;
			callback(CancelableAPIStatus.CancelableAPIStatusSuccess, null, new Transaction { transactionId = "txn-" + lastTransaction });
		}

		public static void openTransaction(Transaction transaction, Action<SimpleAPIStatus, Error, Transaction> callback)
		{
			if (!SocialService.paying)
			{
				callback(SimpleAPIStatus.SimpleAPIStatusError, new Error("Payment is not available"), transaction);
				return;
			}
			callback(SimpleAPIStatus.SimpleAPIStatusSuccess, null, transaction);
		}
	}
}
