/*
 * Results panel that shows up to two item rewards from the mission finish response. Its Start
 * coroutine waits for Initialize, then instantiates RewardPrefab for the mission reward and for
 * the objective reward, each under an attach point.
 */
using UnityEngine;
using System.Collections;
using ThriftDataModel;
using ThriftProtocol;
using ThriftProtocol.Mission;
using Thrift.Collections;

public class RewardsPanel : ResultsPanel
{
	public Transform rewardAttachPoint1;
	public Transform rewardAttachPoint2;
	public GameObject RewardPrefab;
	
	public float rewardHelpPopupAfterTime;
	
	IEnumerator Start()
	{
		ResultsPanel results = GetComponent<ResultsPanel>();
		// Polls once per frame until Initialize has run on the ResultsPanel found on this
		// GameObject, since the server response is read below.
		while(!results.initialized)
		{
			yield return null;
		}
		
		int rewardCounter = 0;
		
		Transform currentRewardAttachPoint = rewardAttachPoint1;
		
		ObjectiveReward currentReward = results.serverResponse.MissionReward;
		if (currentReward != null)
		{
			rewardCounter++;
			DisplayReward(currentReward, currentRewardAttachPoint);
		}
		
		// If a mission reward was shown, the objective reward goes to the second point; otherwise
		// it takes the first.
		if(rewardCounter == 1)
		{
			currentRewardAttachPoint = rewardAttachPoint2;
		}
		
		currentReward = results.serverResponse.ObjectiveReward;
		if(currentReward != null)
		{
			rewardCounter++;
			DisplayReward(currentReward, currentRewardAttachPoint);
		}
	}
	
	private void DisplayReward(ObjectiveReward reward, Transform attachPoint)
	{		
		DataModel model = Singleton<DataModelManager>.Instance.DataModel;
		
		// Resolves the reward's ItemId to its Item in the shared data model.
		Item rewardedItem = model.Items[reward.ItemId];
		GameObject rewardObject = (GameObject)Instantiate(RewardPrefab);
		
		rewardObject.GetComponent<RewardHolder>().Initialize(rewardedItem, reward.Amount, attachPoint);
	}
	
	public override bool ShouldShow (PlayerStatTracker playerStats, MissionFinishResponse serverResponse)
	{
		return serverResponse.MissionReward != null || serverResponse.ObjectiveReward != null;
	}
}
