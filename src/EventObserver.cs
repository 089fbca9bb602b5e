/*
 * Sends eight kinds of gameplay events to callbacks registered for each kind. Each event kind has
 * its own list of delegates. The matching Add and Remove pair fills and empties that list, and the
 * matching notify method walks it in registration order and passes its arguments to every entry.
 * Awake creates the lists, so any registration or notification must come after Awake has run. The
 * class derives from Singleton<EventObserver>.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventObserver : Singleton<EventObserver>
{
	/// <summary>
	/// There is one list per event kind. List allows duplicates, so a delegate added twice is
	/// stored twice and called twice on each notification.
	/// </summary>
	private List<PlayerAttackDelegate> playerAttackTrackers;
	private List<EnemyKillDelegate> enemyKillTrackers;
	private List<PlayerDeathDelegate> playerDeathTrackers;
	private List<SparkCollectedDelegate> sparkCollectionTrackers;
	private List<BoostUsedDelegate> boostTrackers;
	private List<ObjectiveCompleteDelegate> objectiveTrackers;
	private List<MissionEndDelegate> missionEndTrackers;
	private List<MissionTimeoutDelegate> missionTimeoutTrackers;

	/// <summary>
	/// Creates every tracker list empty. This must run before any Add, Remove or notify call,
	/// because all of them dereference these lists.
	/// </summary>
	void Awake()
	{
		playerAttackTrackers = new List<PlayerAttackDelegate>();
		enemyKillTrackers = new List<EnemyKillDelegate>();
		playerDeathTrackers = new List<PlayerDeathDelegate>();
		sparkCollectionTrackers = new List<SparkCollectedDelegate>();
		boostTrackers = new List<BoostUsedDelegate>();
		objectiveTrackers = new List<ObjectiveCompleteDelegate>();
		missionEndTrackers = new List<MissionEndDelegate>();
		missionTimeoutTrackers = new List<MissionTimeoutDelegate>();
	}

	/// <summary>
	/// Calls each registered attack tracker in the order it was added. Count is read again on every
	/// pass, so a tracker added during dispatch is also called in the same pass. With no trackers
	/// the call does nothing.
	/// </summary>
	public void PlayerAttacked(AttackType attackType)
	{
		for(int i = 0; i < playerAttackTrackers.Count; i++)
		{
			PlayerAttackDelegate toCall = (PlayerAttackDelegate)playerAttackTrackers[i];
			toCall(attackType);
		}
	}
	
	/// <summary>
	/// Passes the killed enemy, the attack info, the source object and the collision unchanged to
	/// every kill tracker. No checks are made here, so null arguments reach the trackers as given.
	/// </summary>
	public void EnemyKilled(Enemy target, AttackInfo damage, GameObject sourceObject, Collision collision)
	{
		for(int i = 0; i < enemyKillTrackers.Count; i++)
		{
			EnemyKillDelegate toCall = (EnemyKillDelegate)enemyKillTrackers[i];
			toCall(target, damage, sourceObject, collision);
		}
	}
	
	public void PlayerDied(AttackInfo damage, GameObject sourceObject, Collision collision)
	{
		for(int i = 0; i < playerDeathTrackers.Count; i++)
		{
			PlayerDeathDelegate toCall = (PlayerDeathDelegate)playerDeathTrackers[i];
			toCall(damage, sourceObject, collision);
		}
	}

	public void SparkCollected(Collectible spark)
	{
		for (int i = 0; i < sparkCollectionTrackers.Count; i++)
		{
			SparkCollectedDelegate toCall = (SparkCollectedDelegate)sparkCollectionTrackers[i];
			toCall(spark);
		}
	}

	/// <summary>
	/// This and the other parameterless notifiers below differ only in which list they walk.
	/// </summary>
	public void BoostUsed()
	{
		for(int i = 0; i < boostTrackers.Count; i++)
		{
			BoostUsedDelegate toCall = (BoostUsedDelegate)boostTrackers[i];
			toCall();
		}
	}

	public void ObjectiveComplete()
	{
		for (int i = 0; i < objectiveTrackers.Count; i++)
		{
			ObjectiveCompleteDelegate toCall = (ObjectiveCompleteDelegate)objectiveTrackers[i];
			toCall();
		}
	}

	public void MissionEnded()
	{
		for (int i = 0; i < missionEndTrackers.Count; i++)
		{
			MissionEndDelegate toCall = (MissionEndDelegate)missionEndTrackers[i];
			toCall();
		}
	}

	public void MissionTimeout()
	{
		for (int i = 0; i < missionTimeoutTrackers.Count; i++)
		{
			MissionTimeoutDelegate toCall = (MissionTimeoutDelegate)missionTimeoutTrackers[i];
			toCall();
		}
	}

	#region DelegateManagement

	public void AddPlayerAttackDelegate(PlayerAttackDelegate toAdd)
	{
		playerAttackTrackers.Add(toAdd);
	}

	/// <summary>
	/// Remove drops only the first entry equal to the given delegate and does nothing if none
	/// matches. A delegate added twice therefore needs two removals.
	/// </summary>
	public void RemovePlayerAttackDelegate(PlayerAttackDelegate toRemove)
	{
		playerAttackTrackers.Remove(toRemove);
	}
	
	public void AddEnemyKillDelegate(EnemyKillDelegate toAdd)
	{
		enemyKillTrackers.Add(toAdd);
	}

	public void RemoveEnemyKillDelegate(EnemyKillDelegate toRemove)
	{
		enemyKillTrackers.Remove(toRemove);
	}
	
	public void AddPlayerDeathDelegate(PlayerDeathDelegate toAdd)
	{
		playerDeathTrackers.Add(toAdd);
	}

	public void RemovePlayerDeathDelegate(PlayerDeathDelegate toRemove)
	{
		playerDeathTrackers.Remove(toRemove);
	}

	public void AddSparkCollectedDelegate(SparkCollectedDelegate toAdd)
	{
		sparkCollectionTrackers.Add(toAdd);
	}

	public void RemoveSparkCollectedDelegate(SparkCollectedDelegate toRemove)
	{
		sparkCollectionTrackers.Remove(toRemove);
	}

	public void AddBoostUsedDelegate(BoostUsedDelegate toAdd)
	{
		boostTrackers.Add(toAdd);
	}
	
	public void RemoveBoostUsedDelegate(BoostUsedDelegate toRemove)
	{
		boostTrackers.Remove(toRemove);
	}

	public void AddObjectiveCompleteDelegate(ObjectiveCompleteDelegate toAdd)
	{
		objectiveTrackers.Add(toAdd);
	}
	
	public void RemoveObjectiveCompleteDelegate(ObjectiveCompleteDelegate toRemove)
	{
		objectiveTrackers.Remove(toRemove);
	}

	public void AddMissionTimeoutDelegate(MissionTimeoutDelegate toAdd)
	{
		missionTimeoutTrackers.Add(toAdd);
	}
	
	public void RemoveMissionTimeoutDelegate(MissionTimeoutDelegate toRemove)
	{
		missionTimeoutTrackers.Remove(toRemove);
	}

	public void AddMissionEndDelegate(MissionEndDelegate toAdd)
	{
		missionEndTrackers.Add(toAdd);
	}
	
	public void RemoveMissionEndDelegate(MissionEndDelegate toRemove)
	{
		missionEndTrackers.Remove(toRemove);
	}
	#endregion DelegateManagement
}
