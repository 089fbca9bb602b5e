/*
 * Enumerates three stages of a boss defeat sequence, ending at Done.
 */
using UnityEngine;

public enum BossDefeatState
{
	WaitForDefeat,
	Defeat,
	Done,
}
