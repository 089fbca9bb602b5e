using UnityEngine;

/// <summary>
/// A mission button on a map, made by MissionLocation.CreateHotSpots: a click toggles the selection
/// of its mission.
/// </summary>
public class MissionHotSpot : MonoBehaviour
{
	public int missionId;
	public MissionSelectSceneController controller;

	void OnClick()
	{
		controller.ToggleSelection(missionId);
	}
}
