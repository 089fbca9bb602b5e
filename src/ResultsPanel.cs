/*
 * Base component for one panel of the mission results screen. Initialize stores the player stats,
 * server finish response, mission and success flag, which subclasses read through the read-only
 * properties. Subclasses can override ShouldShow and DoPostScrollAnimations.
 */
using UnityEngine;
using System.Collections;
using Thrift.Collections;
using ThriftDataModel;
using ThriftProtocol;
using ThriftProtocol.Mission;
using ZenleVia;

public class ResultsPanel : MonoBehaviour
{
	private PlayerStatTracker _playerStats;
	private MissionFinishResponse _serverResponse;
	private bool _initialized = false;
	
	private Mission _mission;
	
	private bool _missionSuccessful;
	
	public void Initialize(PlayerStatTracker playerStats, MissionFinishResponse serverResponse, Mission currentMission, bool missionSuccessful)
	{
		_playerStats = playerStats;
		_serverResponse = serverResponse;
		// Subclasses such as RewardsPanel poll this flag to wait until the response is available.
		_initialized = true;
		_mission = currentMission;
		
		_missionSuccessful = missionSuccessful;
	}
	
	public virtual System.Collections.IEnumerator DoPostScrollAnimations()
	{
		// By default a panel plays no extra animation and finishes at once.
		yield break;
	}
	
	public virtual bool ShouldShow(PlayerStatTracker playerStats, MissionFinishResponse serverResponse)
	{
		// By default every panel is shown, whatever the results.
		return true;
	}
	
	#region Accessor methods
	public bool missionSuccessful
	{
		get { return _missionSuccessful; }
	}
	
	public Mission mission
	{
		get { return _mission; }
	}
	
	public bool initialized
	{
		get { return _initialized; }
	}
	
	public PlayerStatTracker playerStats
	{
		get { return _playerStats; }
	}
	
	public MissionFinishResponse serverResponse
	{
		get { return _serverResponse; }
	}
	#endregion
}
