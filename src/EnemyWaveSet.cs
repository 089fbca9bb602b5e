/*
 * Serializable wave set data: a waveSetId and its waves, each with a waveId, spawn time and
 * minimum and maximum delay.
 */
using System.Collections.Generic;
using ThriftProtocol.Mission;

[System.Serializable]
public class EnemyWaveSetNode
{
	// Data to be serialized from xml
	public int waveId;
	public float spawnTime;
	public float minTimeDelay;
	public float maxTimeDelay;
}

[System.Serializable]
public class EnemyWaveSet
{
	public int waveSetId;
	public List<EnemyWaveSetNode> waves;
}
