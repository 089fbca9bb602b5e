/*
 * Serializable spawn group data: a groupId and its enemy entries, each giving an enemyId, count
 * and probability.
 */
using System.Collections.Generic;
using ThriftProtocol.Mission;

[System.Serializable]
public class EnemySpawnGroupNode
{
	// Data to be serialized from xml
	public int enemyId;
	public int count;
	public float probability;
}

[System.Serializable]
public class EnemySpawnGroup
{
	public int groupId;
	public List<EnemySpawnGroupNode> enemies;
}
