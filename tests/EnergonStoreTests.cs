// An energon item used, a recharge and a continue bought (premium currency from the bank).
using System.Linq;
using ThriftDataModel;
using UnityEngine;
using Xunit;
using static Widgets;
using TP = ThriftProtocol;

[Collection("Game")]
public class EnergonStoreTests
{
	/// <summary>The recharge popup as CharacterPrepSceneController opens it when energon is short.</summary>
	static EnergonRechargePopupController OpenRecharge()
	{
		Settle();
		PopupManager.Show(new EnergonRechargePopupModel(1) { scene = SceneRegistry.Scene.EnergonRechargePopup });
		return Build<EnergonRechargePopupController>(c =>
		{
			c.UseButton.AddComponent<ButtonController>();
			c.AddButton.AddComponent<UILabel>();
		});
	}

	[Fact]
	public void UseAnEnergonItemThenBuyOne()
	{
		Item energon = Model.ItemForName("energon");
		Item refill = Model.ItemForName("energonFull");
		StoreItem offer = Model.Store[1];
		Give(refill.Name, 1);
		// Taking away MaxValue energon creates the short-of-energon case the popup is opened for.
		// The refills count is read after one refill is given, so it includes any refills the
		// profile already held.
		Give(energon.Name, -energon.MaxValue);
		int refills = Profile.CountOf(refill.Name);
		try
		{
			EnergonRechargePopupController popup = OpenRecharge();
			Assert.True(popup.UseButton.activeSelf);
			// For example, with 3 refills the label reads "X3".
			Assert.Equal("X" + refills, popup.ItemCountLabel.text);
			popup.OnUseButton();
			// Using a refill is asynchronous. The local count drops only after the round trip, so
			// the test waits up to 20 seconds, then checks that the server's copy agrees and that
			// energon is back at MaxValue.
			Assert.True(Engine.RunUntil(() => Profile.CountOf(refill.Name) == refills - 1, 20f));
			Assert.Equal(refills - 1, Server.Profile.CountOf(refill.Name));
			Assert.Equal(energon.MaxValue, Profile.CountOf(energon.Name));
			Assert.Equal(energon.MaxValue, Server.Profile.CountOf(energon.Name));

			// With none left the popup offers one at the store's price, paid from the bank.
			Give(refill.Name, -refills);
			// Setting the balance exactly to the price lets the end of the test expect a balance
			// of 0 after the purchase.
			Ixdalor.SocialService.balance = offer.Price;
			popup = OpenRecharge();
			Assert.True(popup.AddButton.activeSelf);
			Assert.Equal(offer.Price.ToString(), popup.AddButton.GetComponent<UILabel>().text);
			popup.OnAddButton();
			// Add goes through a confirmation popup before anything is bought. Its controller is
			// built only once its data model is the current popup.
			Assert.True(Engine.RunUntil(() => PopupManager.CurrentPopupDM is ConfirmationPopupDataModel, 60f));
			ConfirmationPopupSceneController confirm = Build<ConfirmationPopupSceneController>(c => c.RightButton.AddComponent<UILabel>());
			Engine.RunFrames(1);
			confirm.OnPurchaseButton();
			// The test waits for the Use button as well as the count, so it checks that the open
			// popup refreshes itself after the purchase.
			Assert.True(Engine.RunUntil(() => Profile.CountOf(refill.Name) == 1 && popup.UseButton.activeSelf, 20f));
			Assert.Equal(1, Server.Profile.CountOf(refill.Name));
			Assert.Equal(0, Ixdalor.SocialService.balance);
			popup.OnCloseButton();
			Settle();
		}
		finally
		{
			// The bank balance is shared by every test in the "Game" collection, so it is reset
			// even when an assertion fails.
			Ixdalor.SocialService.balance = 0;
		}
	}

	// The continue costs Config.ContinueAscCost and buys store item 2 with the bank's balance; short
	// of it, the bank page opens instead and nothing is bought.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void ContinueIsBoughtWithTheBankBalance(bool paid)
	{
		int cost = Model.Config.ContinueAscCost;
		Assert.Equal(cost, Model.Store.Values.First(x => x.Id == 2).Price);
		Settle();
		// For example, with a cost of 50 the paid case starts at 50 and the unpaid case at 49, one
		// short.
		int balance = paid ? cost : cost - 1;
		Ixdalor.SocialService.balance = balance;
		// The purchase manager is told to refresh, and the test waits until its cached Balance
		// matches the new bank value before the popup reads it.
		Singleton<IxdalorPurchaseManager>.Instance.OnUpdated();
		Assert.True(Engine.RunUntil(() => IxdalorPurchaseManager.Balance == balance, 70f));
		// This is the count of purchase requests before the press. It is compared afterwards to
		// prove that exactly one purchase, or none, was sent.
		int purchases = Sent("/Store/Purchase");
		bool resumed = false, died = false;
		ContinueAfterDyingPopupModel model = new ContinueAfterDyingPopupModel { scene = SceneRegistry.Scene.ReviveAfterDyingPopup };
		model.resumeAction = () => resumed = true;
		model.cancelAction = () => died = true;
		ContinueAfterDyingPopupModel.Instance = model;
		try
		{
			// As PlayerController.TakeDamage opens it.
			PopupManager.Show(model);
			ContinueAfterDyingPopupController popup = Build<ContinueAfterDyingPopupController>(c =>
			{
				c.rightButton.AddComponent<ButtonController>();
				c.cancelButton.AddComponent<ButtonController>();
			});
			// With N0 under an English culture, a balance of 1200 and a cost of 1500 show as
			// "1,200/1,500".
			Assert.Equal(balance.ToString("N0") + "/" + cost.ToString("N0"), popup.rightLabel.text);
			popup.OnRightButton();
			if (paid)
			{
				Assert.True(Engine.RunUntil(() => resumed, 20f));
				Assert.Equal(0, Ixdalor.SocialService.balance);
				Assert.Equal(purchases + 1, Sent("/Store/Purchase"));
				// A paid continue runs the resume action and clears the static Instance that was
				// set above.
				Assert.Null(ContinueAfterDyingPopupModel.Instance);
				Settle();
				Assert.False(popup);
			}
			else
			{
				// The unpaid press opens the bank page instead, and the continue button stays
				// disabled while it is up.
				BankPagePopupDataModel bank = Assert.IsType<BankPagePopupDataModel>(PopupManager.CurrentPopupDM);
				Assert.False(popup.rightButton.GetComponent<ButtonController>().IsEnabled());
				// Closing the bank page re-enables the button. No purchase is sent and the balance
				// is left as it was.
				Press(Answer(), () => bank.CloseCallback());
				Assert.True(popup.rightButton.GetComponent<ButtonController>().IsEnabled());
				Assert.Equal(purchases, Sent("/Store/Purchase"));
				Assert.Equal(balance, Ixdalor.SocialService.balance);
				popup.Close();
				Settle();
			}
			// Neither branch may run the cancel action, which stands for the player dying.
			Assert.False(died);
		}
		finally
		{
			Ixdalor.SocialService.balance = 0;
			ContinueAfterDyingPopupModel.Instance = null;
		}
	}
}
