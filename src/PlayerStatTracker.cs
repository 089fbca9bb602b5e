/*
 * Tallies a player's mission statistics from game events and drives objective progress on the HUD.
 * Handlers are registered with the shared event observer in Start and removed in OnDestroy. Each
 * event updates counters and calls UpdateObjectiveProgress, which acts only while tracking is on,
 * an objective is loaded and the event's objective type matches. GetMissionStats packages the
 * counters when asked.
 */
using UnityEngine;
using ThriftDataModel;
using ThriftProtocol;
using ThriftProtocol.Mission;
using System.Collections.Generic;

public class PlayerStatTracker : MonoBehaviour 
{	
	[HideInInspector]
	public Objective currentObjective; 
	
	public float timeLived;
	public int levelScore;
	private int meleeAttacks;
	private int rangedAttacks;
	private int totalKills;
	private int meleeKills;
	private int sparksCollected;
	private int blueSparkCount;
	private int greenSparkCount;
	private int redSparkCount;
	private int boostsUsed;
	private bool objectiveComplete;
	private List<int> enemiesKilled;

	[HideInInspector]
	public int objectiveCompleteValue;
	[HideInInspector] 
	public int valueForObjective;
	[HideInInspector]
	public ObjectiveType currentObjectiveType;

	[HideInInspector]
	public float currencyMultiplier = 1f;
	[HideInInspector]
	public float xpMultiplier = 1f;

	[HideInInspector]
	public bool playerDied;
	[HideInInspector]
	public bool tracking;

	private bool missionTimedout;


	public UIController hudController;
	public PlayerStateAudioController audioController;
	
	
	public bool IsObjectiveComplete
	{
		get { return objectiveComplete; }
	}
	
	public int BlueSparkCount
	{
		get { return blueSparkCount; }
	}
	
	public int GreenSparkCount
	{
		get { return greenSparkCount; }
	}
	
	public int RedSparkCount
	{
		get { return redSparkCount;}
	}
	
	void Awake()
	{	
		enemiesKilled = new List<int>();
	}

	void Start()
	{
		Singleton<EventObserver>.Instance.AddPlayerAttackDelegate(PlayerAttacked);
		Singleton<EventObserver>.Instance.AddEnemyKillDelegate(EnemyKilled);
		Singleton<EventObserver>.Instance.AddPlayerDeathDelegate(PlayerDied);
		Singleton<EventObserver>.Instance.AddSparkCollectedDelegate(SparkCollected);
		Singleton<EventObserver>.Instance.AddBoostUsedDelegate(BoostUsed);
		Singleton<EventObserver>.Instance.AddMissionTimeoutDelegate(MissionTimedout);
		Singleton<EventObserver>.Instance.AddMissionEndDelegate(MissionEnded);
	}

	void Update()
	{
		// Time accumulates only while tracking is on and the game is not paused, so pauses do not
		// count toward timeLived.
		if (tracking && !Singleton<TimeScaler>.Instance.Paused())
			timeLived += Time.deltaTime;
	}

	private void UnregisterDelegates()
	{
		Singleton<EventObserver>.Instance.RemovePlayerAttackDelegate(PlayerAttacked);
		Singleton<EventObserver>.Instance.RemoveEnemyKillDelegate(EnemyKilled);
		Singleton<EventObserver>.Instance.RemovePlayerDeathDelegate(PlayerDied);
		Singleton<EventObserver>.Instance.RemoveSparkCollectedDelegate(SparkCollected);
		Singleton<EventObserver>.Instance.RemoveBoostUsedDelegate(BoostUsed);
		Singleton<EventObserver>.Instance.RemoveMissionTimeoutDelegate(MissionTimedout);
		Singleton<EventObserver>.Instance.RemoveMissionEndDelegate(MissionEnded);
	}

	public void LoadObjectiveData(Objective objective)
	{
		currentObjective = objective;
		// A null objective leaves the type and target as they were; the null check in
		// UpdateObjectiveProgress then skips progress updates.
		if (currentObjective != null)
		{
			currentObjectiveType = currentObjective.Type;
			objectiveCompleteValue = currentObjective.Count;
		}
		valueForObjective = 0;
	}
	
	public PlayerMissionStats GetMissionStats()
	{
		// ObjectiveComplete is reported false whenever the player died, even if the target was
		// reached earlier.
		return new PlayerMissionStats()
		{
			PlayerDied = playerDied,
			MeleeAttacks = meleeAttacks,
			RangedAttacks = rangedAttacks,
			TotalKills = totalKills,
			MeleeKills = meleeKills,
			SparksCollected = sparksCollected,
			ObjectiveComplete = objectiveComplete && !playerDied,
			TimeLived = timeLived,
			EnemiesKilled = enemiesKilled,
			BlueSparks = blueSparkCount,
			GreenSparks = greenSparkCount,
			RedSparks = redSparkCount
		};
	}

	private void UpdateObjectiveProgress(int currVal, ObjectiveType checkObjectiveType)
	{
		if (tracking && currentObjective != null && checkObjectiveType == currentObjective.Type)
		{
			hudController.UpdateObjectiveProgress(currVal);
			valueForObjective = currVal;
			// Not latched: every later update at or above the target repeats the HUD message and
			// sound, e.g. with a target of 5, kills 5, 6 and 7 trigger it three times.
			if (currVal >= objectiveCompleteValue)
			{
				objectiveComplete = true;
				hudController.ShowObjectiveComplete();
				audioController.OnAchieved();
			}
		}	
	}

	private void UpdateLevelScore(int points)
	{
		// Score only grows; its running total is checked against LevelScore objectives.
		levelScore += points;
		UpdateObjectiveProgress(levelScore, ObjectiveType.LevelScore);
	}

	/// <summary>
	/// Attack types other than melee and ranged are ignored.
	/// </summary>
	public void PlayerAttacked(AttackType attackType)
	{
		switch(attackType)
		{
			case AttackType.Melee:
				++meleeAttacks;
				break;
			case AttackType.Ranged:
				++rangedAttacks;						
				break;
		}
	}
	
	public void EnemyKilled(Enemy target, AttackInfo damage, GameObject sourceObject, Collision collision)
	{		
		ThriftDataModel.Enemy killedEnemyData = Singleton<DataModelManager>.Instance.DataModel.EnemyDefinitionForId(target.Id);
		// The id is recorded even if no definition is found; only found definitions add score
		// points.
		enemiesKilled.Add(target.Id);
		
		if(killedEnemyData != null)
		{
			UpdateLevelScore(killedEnemyData.EnemyLevelScorePoints);
		}		
		
		bool meleeKill = (damage.damageType == DamageSourceType.Melee);		
		++totalKills;

		UpdateObjectiveProgress(totalKills, ObjectiveType.TotalKills);
		if(meleeKill)
		{			
			++meleeKills;
			UpdateObjectiveProgress(meleeKills, ObjectiveType.MeleeKills);
		}
		else
		{
			// Any non-melee kill counts as ranged, derived as total minus melee, e.g. 7 kills with
			// 3 melee gives 4.
			UpdateObjectiveProgress(totalKills - meleeKills, ObjectiveType.RangedKills);
		}
	}
	
	public void PlayerDied(AttackInfo damage, GameObject sourceObject, Collision collision)
	{
		playerDied = true;
	}
	
	public void MissionTimedout()
	{
		missionTimedout = true;
	}
	
	public void SparkCollected(Collectible spark)
	{	
		sparksCollected++;
		UpdateObjectiveProgress(sparksCollected, ObjectiveType.SparksCollected);
		
		UpdateLevelScore(spark.value);
			
		
		// Other collectible types count toward sparksCollected and score, but toward no colour
		// total.
		if(spark.type == CollectibleType.SparkBlue)
		{
			blueSparkCount++;
		}
		else if(spark.type == CollectibleType.SparkGreen)
		{
			greenSparkCount++;
		}
		else if(spark.type == CollectibleType.SparkRed)
		{
			redSparkCount++;
		}
	}
	
	public void BoostUsed()
	{
		boostsUsed++;
	}


	public void MissionEnded()
	{
		
		// Survival means neither death nor timeout; Survive objectives then see 1 or 0.
		bool successfulSurvival = !playerDied && !missionTimedout;
		
		UpdateObjectiveProgress(successfulSurvival? 1 : 0, ObjectiveType.Survive);
		
		// The HP fraction is clamped to 0..1 and truncated to a percentage, e.g. 37 of 50 HP gives
		// 74; SurviveLimit sees 0 after a death or timeout.
		float fCurrHpPerc = Mathf.Clamp01((float)PlayerController.instance.GetCurrentHP() / (float)PlayerController.instance.maxHP);
		int currHpPerc = (int)( fCurrHpPerc * 100.0f);
		UpdateObjectiveProgress(successfulSurvival? currHpPerc : 0, ObjectiveType.SurviveLimit);
	}

	void OnDestroy()
	{
		UnregisterDelegates();
	}
}
