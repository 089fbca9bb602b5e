/*
 * Collects enemies to spawn in four parallel lists. Add appends to all four, so the same index in
 * prefabs, enemyIds, timeDelays and enemyInfo describes one enemy.
 */
using UnityEngine;
using System.Collections.Generic;
using ThriftProtocol.Mission;

[System.Serializable]
public class SpawnGroup
{
	public List<GameObject> prefabs;
	public List<int> enemyIds;
	public List<float> timeDelays;
	public List<ThriftProtocol.Mission.Enemy> enemyInfo;
	public float timeLimit = 60;

	/// <summary>
	/// Creates empty lists and replaces the default 60 time limit with the given value.
	/// </summary>
	public SpawnGroup(float _timeLimit)
	{
		this.timeLimit = _timeLimit;
		this.prefabs = new List<GameObject>();
		this.enemyIds = new List<int>();
		this.timeDelays = new List<float>();
		this.enemyInfo = new List<ThriftProtocol.Mission.Enemy>();
	}

	public void Add(int enemyId, GameObject prefab, float timeDelay, ThriftProtocol.Mission.Enemy enemyData)
	{
		this.enemyIds.Add(enemyId);
		this.prefabs.Add(prefab);
		this.timeDelays.Add(timeDelay);
		this.enemyInfo.Add(enemyData);
	}
}
