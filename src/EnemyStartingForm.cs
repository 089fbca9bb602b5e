/*
 * Serializable enumeration of the three forms an enemy can start in.
 */
using UnityEngine;

[System.Serializable]
public enum EnemyStartingForm
{
	Robot,
	Car,
	Flyer
}
