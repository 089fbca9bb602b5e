/*
 * Shows one campaign invite reward: a title built from the required invite count, the given
 * display name and the quantity. OnClaim only reveals the claimed marker.
 */
using UnityEngine;

public class RewardItemController : MonoBehaviour {
	public UILabel TitleLabel;
	public UILabel NameLabel;
	public UILabel AmountLabel;
	public GameObject Claimed;
	
	private string displayName;
	private ThriftDataModel.CampaignGift reward;
	
	public void Initialize(string displayName, ThriftDataModel.CampaignGift reward)
	{
		this.displayName = displayName;
		this.reward = reward;
		TitleLabel.text = "초대 " + reward.InviteNum + (reward.InviteNum==1 ? " 명" : " 명");
		NameLabel.text = displayName;
		AmountLabel.text = "x" + reward.Quantity;
	}
	
	public void OnClaim()
	{
		Claimed.SetActive (true);
	}
}
