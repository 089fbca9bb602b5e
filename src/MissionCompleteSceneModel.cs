/*
 * Plain data holder with public fields only: a success flag defaulting to true, player stats, the
 * server finish response, level-up data, the mission definition, XP gained and a boss flag.
 */
using UnityEngine;
using ThriftDataModel;
using ThriftProtocol;
using ThriftProtocol.Mission;

public class MissionCompleteSceneModel:SceneModel
{
	public bool missionSuccessful = true;
	public PlayerStatTracker playerStats;
	public MissionFinishResponse serverResponse;
	public CharacterLevelupStatsModel levelUpData;
	public ThriftDataModel.Mission mission;
	public bool characterLevelUp;
	public int xpGained;
	public bool hasBoss;

	public MissionCompleteSceneModel()
	{
	}

}
