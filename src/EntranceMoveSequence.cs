/*
 * A MoveSequence extended with a minimum and maximum spawn distance.
 */
using UnityEngine;
using ThriftProtocol.Mission;

[System.Serializable]
public class EntranceMoveSequence : MoveSequence
{
	public float minDistanceToSpawn;
	public float maxDistanceToSpawn;
}
