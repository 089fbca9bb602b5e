using System.Linq;
using Ixdalor;
using UnityEngine;
using Xunit;
using static SceneTestHelpers;
using Result = IxdalorPurchaseManager.Result;

// The bank (premium balance, pack purchase) through the Ixdalor billing stand-in.
[Collection("Game")]
public class BankTests
{
	/// <summary>
	/// Plays the bank popup scene's part: the page root with the widgets and item prefab it reads,
	/// built inactive and then woken, as a loaded scene's objects are.
	/// </summary>
	static BankPageController Page()
	{
		// The popup manager has to be showing the bank's data model before the page object exists,
		// since the controller works on that popup once it wakes.
		Assert.True(Engine.RunUntil(() => PopupManager.Acting && PopupManager.CurrentPopupDM is BankPagePopupDataModel, 20f));
		GameObject go = new GameObject("BankPage");
		go.SetActive(false);
		go.AddComponent<Camera>();
		go.AddComponent<UIPanel>();
		BankPageController page = go.AddComponent<BankPageController>();
		GameObject item = Child(go, "ItemPrefab");
		item.AddComponent<UIWidget>();
		ASCItemController asc = item.AddComponent<ASCItemController>();
		asc.NameLabel = ServerTest.Widget<UILabel>(item, "Name");
		asc.PriceLabel = ServerTest.Widget<UILabel>(item, "Price");
		asc.CurrencyLabel = ServerTest.Widget<UILabel>(item, "Currency");
		asc.OrginPriceLabel = ServerTest.Widget<UILabel>(item, "OriginPrice");
		asc.BonusLabel = ServerTest.Widget<UILabel>(Child(item, "Bonus"), "Text");
		asc.ItemImage = ServerTest.Widget<UITexture>(item, "Image");
		asc.loadingIcon = ServerTest.Widget<TweenAlpha>(item, "Loading");
		page.ItemPrefab = item;
		page.ScrollView = ServerTest.Widget<UIScrollView>(go, "ScrollView").gameObject;
		page.ScrollViewContainer = ServerTest.Widget<UIWidget>(go, "Container").gameObject;
		page.FrontGround = Child(go, "FrontGround");
		page.ResultPopup = Child(go, "Result");
		page.SuccessResult = Child(page.ResultPopup, "Success");
		// This label is created but not assigned to a field; the amount check near the end finds
		// it by name under SuccessResult.
		ServerTest.Widget<UILabel>(page.SuccessResult, "AmountLabel");
		page.FailResult = Child(page.ResultPopup, "Fail");
		page.UserNameLabel = ServerTest.Widget<UILabel>(go, "UserName");
		page.CurrentBalanceLabel = ServerTest.Widget<UILabel>(go, "Balance");
		page.audioController = Child(go, "Audio").AddComponent<UISceneAudioController>();
		// An empty array gives the audio controller nothing to play.
		page.audioController.AudioDatas = new AudioData[0];
		go.SetActive(true);
		// An empty balance label means the page has not finished loading, so the test waits for it
		// to change.
		Assert.True(Engine.RunUntil(() => page.CurrentBalanceLabel.text != "", 10f));
		return page;
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void TheBankPageShowsBalanceAndPacksAndTheOutcomeOfABuy(bool paying)
	{
		Result? result = null;
		bool closed = false;
		IxdalorPurchaseManager.ShowIxdalorBankPage(r => result = r, () => closed = true);
		BankPageController page = Page();
		ASCItemController[] items = page.ScrollView.GetComponentsInChildren<ASCItemController>();
		// One item is expected for each entry of SocialService.ascItems, in the same order.
		Assert.Equal(SocialService.ascItems.Select(i => i.name), items.Select(i => i.NameLabel.text));
		Assert.Equal("현재 잔고: 0", page.CurrentBalanceLabel.text);
		Assert.Equal(UserProfileManager.Instance.UserProfile.UserStats.UserName, page.UserNameLabel.text);

		SocialService.paying = paying;
		try
		{
			// The second pack is bought; when paying is off, the payment error popup has to be
			// pressed before the purchase ends.
			items[1].OnBuy();
			if (!paying)
			{
				StandardPopupController popup = ServerTest.ShowPopup();
				Assert.Equal("Payment is not available", popup.message.text);
				ServerTest.Press(popup);
			}
		}
		finally
		{
			SocialService.paying = false;
		}
		// The amount label shows 3300 whether or not the payment went through.
		Assert.Equal("3300", page.SuccessResult.transform.Find("AmountLabel").GetComponent<UILabel>().text);
		Assert.True(page.ResultPopup.activeSelf);
		Assert.Equal(paying, page.SuccessResult.activeSelf);
		Assert.Equal(!paying, page.FailResult.activeSelf);
		// The callback is not called when the result is shown, only when its OK button is pressed.
		Assert.Null(result);
		page.OnResultPopupOkButton();
		Assert.Equal(paying ? Result.Success : Result.Error, result);

		page.OnCloseButton();
		Assert.True(closed);
		// One frame lets the close take effect before the game is checked as usable.
		Engine.RunFrames(1);
		ServerTest.AssertUsable();
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ABankItemPurchaseIsClosedOnTheServerOnlyWhenPaid(bool paying)
	{
		// The count is taken first so that only requests made by this purchase are compared.
		int closes = ServerTest.Asked("/Bank/CloseIAP");
		Result? result = null;
		SocialService.paying = paying;
		try
		{
			IxdalorPurchaseManager.PurchaseItem("tf2.asc.tier1", r => result = r);
			if (!paying)
			{
				// Without payment, an error popup blocks the purchase until it is pressed.
				ServerTest.Press(ServerTest.ShowPopup());
			}
			Assert.True(Engine.RunUntil(() => result != null, 20f));
		}
		finally
		{
			SocialService.paying = false;
		}
		Assert.Equal(paying ? Result.Success : Result.Error, result);
		// For example, with 4 earlier closes the count is 5 after a paid purchase and still 4
		// after an unpaid one.
		Assert.Equal(closes + (paying ? 1 : 0), ServerTest.Asked("/Bank/CloseIAP"));
		ServerTest.AssertUsable();
	}
}
