using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on a map prefab. Puts one mission button on each hotspot anchor, in mission id order, for
/// the missions of the map that the player can play; a button calls
/// MissionSelectSceneController.ToggleSelection with its mission id.
/// </summary>
public class MissionLocation : MonoBehaviour
{
	public GameObject background;
	public Transform[] hotSpotAnchors;

	/// <summary>
	/// The missions of a map, by ascending mission id.
	/// </summary>
	public static List<ThriftDataModel.Mission> MissionsOnMap(int mapId)
	{
		List<ThriftDataModel.Mission> missions = new List<ThriftDataModel.Mission>();
		foreach (ThriftDataModel.Mission mission in DataModelManager.Instance.DataModel.Missions.Values)
		{
			if (mission.MapId == mapId)
			{
				missions.Add(mission);
			}
		}
		missions.Sort((a, b) => a.MissionId.CompareTo(b.MissionId));
		return missions;
	}

	public void CreateHotSpots(GameObject buttonCreatorPrefab, int mapId)
	{
		ThriftProtocol.UserProfile profile = UserProfileManager.Instance.UserProfile;
		MissionSelectSceneController controller = GetComponentInParent<MissionSelectSceneController>();
		List<ThriftDataModel.Mission> missions = MissionsOnMap(mapId);

		for (int i = 0; i < missions.Count && i < hotSpotAnchors.Length; ++i)
		{
			ThriftDataModel.Mission mission = missions[i];
			// Same rule as the map list: played before, no prerequisite, or a starred prerequisite.
			if (!profile.MissionProgress.ContainsKey(mission.MissionId) && mission.UnlockedBy >= 0 && !profile.MissionUnlocked(mission))
			{
				continue;
			}

			GameObject button = NGUITools.AddChild(hotSpotAnchors[i].gameObject, buttonCreatorPrefab);
			MissionHotSpot hotSpot = button.AddComponent<MissionHotSpot>();
			hotSpot.missionId = mission.MissionId;
			hotSpot.controller = controller;
		}
	}
}
