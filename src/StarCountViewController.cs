/*
 * Shows a map's star count and a progress panel for its all-stars reward. RefreshStarCount stores
 * the map id that ShowProgressPanel later reads, so it must run first. ShowProgressPanel fills the
 * labels and bar, rebuilds the reward icon from a hidden template and redirects the back button to
 * this object until OnBackButton undoes it.
 */
using UnityEngine;
using ThriftDataModel;

public class StarCountViewController : MonoBehaviour
{
	public UILabel starCountLabel;
	public GameObject bottomButton;
	public GameObject progressPanel;
	public UILabel progressHeading;
	public UILabel progressStarCount;
	public UILabel progressRewardCount;
	public UILabel progressDescription;
	public UIProgressBar starCountBar;
	public ItemIcon masterIcon;
	public ItemDescriptionButtonController iconController;
	
	public BackButton backButtonOverride;
	
	private GameObject rewardIcon = null;
	/// <summary>
	/// Stays 0 until RefreshStarCount sets it.
	/// </summary>
	private int currentMapId = 0;
	
	public void RefreshStarCount(int mapId)
	{
		currentMapId = mapId;
		starCountLabel.text = PlayerInventory.StarsEarnedForMap(currentMapId) + "/" + DataModelManager.Instance.DataModel.GetTotalStarsForMap(currentMapId);
	}

	public void ShowProgressPanel()
	{
		Map map = DataModelManager.Instance.DataModel.Maps[currentMapId];
		
		// A missing reward item or a non-positive count logs an error and returns before the panel
		// is shown.
		if (!DataModelManager.Instance.DataModel.Items.ContainsKey(map.RewardId) || map.RewardCount <= 0)
		{
			Debug.LogError("Map rewards not setup for " + map.MapId);
			return;
		}
		
		progressPanel.SetActive(true);

		// The description switches only when earned equals the total, for example 30 of 30.
		if (PlayerInventory.StarsEarnedForMap(currentMapId) == DataModelManager.Instance.DataModel.GetTotalStarsForMap(currentMapId))
			progressDescription.text = "스타 수집 완료";
		else
			progressDescription.text = "E스타 수집 완료 시 보너스 지급!";
		
		progressHeading.text = "스타 수집 완료 보너스";
		progressStarCount.text = PlayerInventory.StarsEarnedForMap(currentMapId) + " / " + DataModelManager.Instance.DataModel.GetTotalStarsForMap(currentMapId);
		progressRewardCount.text = map.RewardCount.ToString();
		// Float division gives the fill; for example, 12 of 30 stars gives 0.4.
		starCountBar.value = (float)PlayerInventory.StarsEarnedForMap(currentMapId) / (float)DataModelManager.Instance.DataModel.GetTotalStarsForMap(currentMapId);
		
		// The previous clone is destroyed so repeated opens don't stack icons.
		if (rewardIcon != null)
			Destroy(rewardIcon);
		
		rewardIcon = CreateItemIconWithHelpPopup(masterIcon, DataModelManager.Instance.DataModel.Items[map.RewardId]);
		
		if (backButtonOverride != null)
			backButtonOverride.alternateTarget = this.gameObject;
	}
	
	private void OnBackButton()
	{
		backButtonOverride.alternateTarget = null;
		HideProgressPanel();
	}
	
	public void HideProgressPanel()
	{
		progressPanel.SetActive(false);
	}
	
	private GameObject CreateItemIconWithHelpPopup(ItemIcon masterIcon, ThriftDataModel.Item reward)
	{
		// The template is activated so the clone starts active, then hidden again so only the
		// clone shows at its position.
		masterIcon.gameObject.SetActive(true);
		
		GameObject icon = (GameObject)Instantiate(masterIcon.gameObject);
		icon.transform.parent = masterIcon.transform.parent;
		icon.transform.localScale = Vector3.one;
		icon.transform.position = masterIcon.transform.position;
		
		iconController.SetDetails(reward.AssetName, DataModelManager.Instance.DataModel.GetItemBundleId(reward), reward.DisplayName, reward.Description, null, null, icon.GetComponent<ItemIcon>());
		
		masterIcon.gameObject.SetActive(false);
		
		return icon;
	}
}
