/*
 * Loads a mission from the server, tracks it while it runs, and reports its result. InitMission
 * waits for StartupManager, then asks SessionManager to start the mission. On the reply it stores
 * the enemy waves, picks the objective number, opens an analytics stage and computes mission
 * timings; it also looks up the mission definition in the data model. GetEnemyWaves gives the
 * waves to a caller at once or after loading ends, using the loading and loaded flags as shared
 * state. StartMission stores the completion callback, and EndMission pushes the results scene,
 * whose model carries SendFinishMissionRequest to send the finish request and invoke that
 * callback.
 */
using System;
using System.Collections;
using ThriftDataModel;
using ThriftProtocol.Mission;
using UnityEngine;

public class MissionManager : Singleton<MissionManager>
{
	public int missionId;
	public bool inProgress;
	
	public ThriftDataModel.Mission missionDef;
	public MiniGameManager minigameMgr;
	public float lastEnemySpawnTime;
	public float totalMissionTime;
		
	/// <summary>
	/// Stage instance id returned by the analytics StageStart call, passed back to StageEnd when
	/// the mission finishes.
	/// </summary>
	public string lastStageInstanceId { get { return _lastStageInstanceId; } }

	/// <summary>
	/// Loading is true from InitMission until the server replies; loaded becomes true only after a
	/// successful reply and is cleared again by EndMission.
	/// </summary>
	bool enemyWavesLoading;
	bool enemyWavesLoaded;
	System.Collections.Generic.List<ThriftProtocol.Mission.EnemyWave> enemyWaves;	
	
	[HideInInspector]
	public bool errorOnLoad = false;
	[HideInInspector]
	public bool debugNoNetwork = false;
	
	Action<MissionFinishResponse> onMissionComplete;
	private string _lastStageInstanceId;
	/// <summary>
	/// Objective index reported to analytics at stage start and stage end; set in the start-mission
	/// reply.
	/// </summary>
	int objectiveNum;
		
	public bool EnemyWavesReady()
	{
		return enemyWavesLoaded;
	}

	public void InitMission(int missionId_)
	{
		if (debugNoNetwork)
		{
			enemyWavesLoading = false;
			enemyWavesLoaded = true;
			errorOnLoad = false;
		}
		
		enemyWavesLoading = true;
		enemyWavesLoaded = false;
		errorOnLoad = false;
		
		// The work is deferred through StartupManager's Callback, so missionId, missionDef and the
		// request change only when that callback runs.
		Singleton<StartupManager>.Instance.Callback(()=>{

			missionId = missionId_;
			Debug.Log("MissionManager.InitMission() - loading missionID:" + missionId);
			
			// Counts as a first attempt when the profile has no progress entry for this mission;
			// captured before the request, so the reply uses the state from before starting.
			bool firstAttempt = !Singleton<UserProfileManager>.Instance.UserProfile.MissionProgress.ContainsKey(missionId);

			MissionStartRequest request = new MissionStartRequest();
			request.MissionId = missionId;
			request.CharacterId = Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacter.InstanceId;

			Singleton<SessionManager>.Instance.StartMission(request, (err, response) =>
			{
				if (err == null)
				{

					Debug.Log("MissionManager.InitMission() - server returned data for missionID:" + missionId + " enemyWaves:" + response.EnemyWaves);
					
					if (firstAttempt)
					{
						objectiveNum = 1;
					}
					else
					{
						ThriftProtocol.MissionState cur = Singleton<UserProfileManager>.Instance.UserProfile.MissionProgress[missionId];
						// The next objective follows the stars already earned and wraps at 4: 0
						// stars gives 1, 2 gives 3, 3 gives 0.
						objectiveNum = (cur.Stars + 1) % 4;
					}
					_lastStageInstanceId = Singleton<TF2Analytics>.Instance.StageStart(missionId, objectiveNum, firstAttempt);
					
					enemyWavesLoading = false;
					enemyWavesLoaded = true;
					
					enemyWaves = response.EnemyWaves;
						
					// CalculateMissionTime reads enemyWaves, so the waves must be stored first.
					CalculateMissionTime();
				}
				else
				{
					Debug.LogError (err.ErrorString);
					errorOnLoad = true;
					enemyWavesLoading = false;
					// Stopping coroutines ends any WaitForEnemyWavesToLoad still waiting, so those
					// callers receive nothing; with both flags false, later GetEnemyWaves calls
					// get an empty list.
					StopAllCoroutines();
				}
			});		
		
			try {
				Debug.Log("MissionManager.InitMission: looking for mission " + missionId);
				missionDef = Singleton<DataModelManager>.Instance.DataModel.Missions[missionId];
			}
			catch (System.NullReferenceException)
			{
				Log.Error("MissionManager.InitMission: Cannot find mission in DataModel.Missions: " + missionId);
			}
			
		});		
	}
	

	
	/// <summary>
	/// Reruns the whole load for the current missionId, which resets the flags.
	/// </summary>
	public void Retry()
	{
		InitMission(missionId);
	}
	
	/// <summary>
	/// Marks the mission as running and keeps the callback that SendFinishMissionRequest invokes
	/// with the server response; EndMission does nothing unless this was called.
	/// </summary>
	public void StartMission(Action<MissionFinishResponse> onMissionComplete)
	{
		inProgress = true;
		this.onMissionComplete = onMissionComplete;
	}
	
	public void GetEnemyWaves(Action<System.Collections.Generic.List<ThriftProtocol.Mission.EnemyWave>> cb)
	{
		Debug.Log("MissionManager.GetEnemyWaves() called");
		if (enemyWavesLoaded)
		{
			Debug.Log("MissionManager.GetEnemyWaves() - loaded - returning enemy waves");
			cb(enemyWaves);
		}
		else if (enemyWavesLoading)
		{
			Debug.Log("MissionManager.GetEnemyWaves() - still loading...");
			StartCoroutine(WaitForEnemyWavesToLoad(cb));
		}
		else
		{
			Log.Error("MissionManager.GetEnemyWaves() - ERROR - not loaded and not loading");
			cb(new System.Collections.Generic.List<ThriftProtocol.Mission.EnemyWave>());
		}
	}
	
	private IEnumerator WaitForEnemyWavesToLoad(Action<System.Collections.Generic.List<ThriftProtocol.Mission.EnemyWave>> cb)
	{
		// Checks once per frame and stops waiting as soon as loading ends, whether or not it
		// succeeded.
		while (enemyWavesLoading && !enemyWavesLoaded)
		{
			Debug.Log("MissionManager.WaitForEnemyWavesToLoad() - still loading...");
			yield return null;
		}
		Debug.Log("MissionManager.WaitForEnemyWavesToLoad() - loaded - returning");
		cb(enemyWaves);
	}
	
	public void EndMission()
	{
		// The inProgress guard makes repeated calls do nothing.
		if (inProgress)
		{
			Singleton<EventObserver>.Instance.MissionEnded();

			// Clearing loaded sends GetEnemyWaves to its error branch until the next InitMission.
			enemyWavesLoaded = false;
			inProgress = false;
			
			minigameMgr.StartMiniGameOutro();
			Debug.Log("MissionManager.EndMission() - ending missionID:" + missionId);
		
			// send player progress info to server		
			PlayerStatTracker playerStats = minigameMgr.GetPlayerStats();
			
			MissionFinishRequest request = new MissionFinishRequest(missionId);
			request.PlayerStats = playerStats.GetMissionStats();		
		
			// The results scene receives the score, the prepared finish request and the method
			// that sends it.
			MissionResultsTransitionSceneModel model = new MissionResultsTransitionSceneModel
			{
				SendFinishMissionRequest = SendFinishMissionRequest,
				levelScore = playerStats.levelScore,
				mfr = request
				
			};

			SceneTransitionManager.PushToScene(SceneRegistry.Scene.MissionResultsTransition, model, true);
			
			Singleton<TF2AssetBundlePreLoader>.Instance.lockBackgroundDownloadsLazy = false;
		}
	}
	
	void SendFinishMissionRequest(int levelScore,  MissionFinishRequest mfr)
	{
		Singleton<SessionManager>.Instance.FinishMission(mfr, (err, response) =>
		{
			// Always false on this path; passed as the aborted argument of StageEnd.
			bool aborted = false;
			
			if (err == null)
			{
				Debug.Log("MissionManager.SendFinishMissionRequest() - server received finish mission request for missionID:" + missionId + " response data:" + response);
				Singleton<TF2Analytics>.Instance.StageEnd(mfr.MissionId, objectiveNum, _lastStageInstanceId, levelScore, aborted, false, mfr.PlayerStats, response);
				if (response.MissionSuccess)
				{
					// Stores the id of the last mission the server reported as successful.
					PlayerPrefs.SetInt(Constants.PlayerPrefKeys.MissionComplete, missionId);
				}			
				onMissionComplete(response);					
			}
			else
			{
				Singleton<TF2Analytics>.Instance.StageEnd(mfr.MissionId, objectiveNum, _lastStageInstanceId, levelScore, aborted, true, mfr.PlayerStats, null);
				Debug.LogError(err.ErrorString);
				// Errors with code Unknown are logged and sent to analytics but show no popup; for
				// any error onMissionComplete is not called, and the popup button returns to
				// mission select.
				if (err.ErrorCode != ThriftProtocol.ErrorCode.Unknown)
				{
					StandardPopupDataModel popDataModel = StandardPopupDataModel.One(
						"오류 발생",
						"서버에서 미션을 완료하지 못했습니다",
						"확인", 
						NetworkErrorTransition,
						StandardPopupDataModel.StandarPopupType.Normal);
					PopupManager.Show(popDataModel);
				}
			}
		});
	}
	
	public void NetworkErrorTransition()
	{
		SceneTransitionManager.PopToScene(SceneRegistry.Scene.MissionSelect);
	}

	/// <summary>
	/// Adds the last wave's per-enemy delays to the data model's total spawn time to get the time
	/// of the final spawn, then adds the buffer for the total. For example, total 60, delays 2 and
	/// 3, buffer 10 give lastEnemySpawnTime 65 and totalMissionTime 75. Expects at least one wave
	/// and a loaded missionDef.
	/// </summary>
	void CalculateMissionTime()
	{
		float missionEndTime = Singleton<DataModelManager>.Instance.DataModel.TotalWaveSpawnTimeForMission(missionDef);
		// last wave is the last enemy wave		
		ThriftProtocol.Mission.EnemyWave wave = enemyWaves[enemyWaves.Count-1];
		for (int i = 0; i < wave.Enemies.Count; i++)
		{
		    missionEndTime += wave.Enemies[i].TimeDelay;
		}
		
		lastEnemySpawnTime = missionEndTime;
		
		missionEndTime += missionDef.BufferTime;
		totalMissionTime = missionEndTime;
	}
}
