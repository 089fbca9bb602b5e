/*
 * Proximity comparisons; Enter is another name for CloserThan.
 */
using UnityEngine;

public enum PlayerProximity {
	CloserThan,
	FartherThan,
	Enter = CloserThan,
}
