using System.Collections.Generic;
using UnityEngine;
using ThriftProtocol;

/// <summary>
/// One inbox row: the gift's texts and quantity, and a claim button. Claiming sends /Gift/ClaimOne
/// with the gift's key in UserProfile.GiftInbox; the reply's profile drops the gift, and the table
/// is rebuilt.
/// </summary>
public class InboxItemController : MonoBehaviour
{
	public UILabel descriptionLabel;
	public UILabel messageLabel;
	public UILabel quantityLabel;

	private string giftId;
	private UIPoolTable table;
	private bool claiming = false;

	public void Initialize(Gift gift, UIPoolTable table, UIScrollView scrollView)
	{
		this.table = table;
		claiming = false;

		// The key is kept now: a later profile update replaces the Gift objects but keeps the keys.
		giftId = null;
		foreach (KeyValuePair<string, Gift> pair in Singleton<UserProfileManager>.Instance.UserProfile.GiftInbox)
		{
			if (pair.Value == gift)
			{
				giftId = pair.Key;
			}
		}

		descriptionLabel.text = gift.DescriptionText;
		messageLabel.text = gift.MessageText;
		quantityLabel.text = "x" + gift.Quantity;
	}

	public void OnClaim()
	{
		if (claiming)
		{
			return;
		}
		claiming = true;

		ClaimGiftRequest request = new ClaimGiftRequest();
		request.GiftId = giftId;
		SessionManager.Instance.ClaimGift(request, (Error err, ClaimGiftResponse response) =>
		{
			claiming = false;
			// The scene may have been left while the request ran.
			if (err == null && table != null)
			{
				table.UpdateItems();
			}
		});
	}
}
