using UnityEngine;

/// <summary>
/// Mission select's detail panel: the mission's place on its map, its current objective, its energon
/// cost and the stars earned. The panel's start button calls MissionSelectSceneController.OnStartMission.
/// </summary>
public class MissionDetailPanel : MonoBehaviour
{
	public GameObject panelObj;
	public UILabel titleLabel;
	public UILabel objectiveLabel;
	public UILabel energonLabel;
	public StarIconController[] stars;

	public void FillMissionData(int missionId)
	{
		ThriftDataModel.DataModel dm = DataModelManager.Instance.DataModel;
		ThriftProtocol.UserProfile profile = UserProfileManager.Instance.UserProfile;
		ThriftDataModel.Mission mission = dm.Missions[missionId];

		// Numbered by its place on the map, e.g. the second mission of map 3 is "미션 3-2".
		int index = MissionLocation.MissionsOnMap(mission.MapId).FindIndex(m => m.MissionId == missionId);
		titleLabel.text = "미션 " + mission.MapId + "-" + (index + 1);

		// -1 once all three objectives are done.
		int objectiveId = profile.CurrentObjectiveForMission(mission);
		objectiveLabel.text = dm.Objectives.ContainsKey(objectiveId) ? dm.Objectives[objectiveId].Description : "모든 목표 달성!";

		energonLabel.text = mission.EnergonReq.ToString();

		int starCount = profile.StarsEarnedForMission(missionId);
		for (int i = 0; i < stars.Length; ++i)
		{
			stars[i].SetActive(i < starCount);
		}
	}
}
