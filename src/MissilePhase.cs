/*
 * Enumerates the two phases of a missile: drop and fire.
 */
using UnityEngine;

public enum MissilePhase
{
	Drop,
	Fire
}
