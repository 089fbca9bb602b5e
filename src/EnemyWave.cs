using System.Collections.Generic;
using ThriftProtocol.Mission;

/// <summary>
/// One candidate group in a wave, picked by relative weight.
/// </summary>
[System.Serializable]
public class EnemyWaveNode
{
	// Data to be serialized from xml
	public int groupId;
	public float weight;
}

[System.Serializable]
public class EnemyWave
{
	public int waveId;
	public List<EnemyWaveNode> groups;
}
