/*
 * Enumerates five options for behavior on reaching a boundary.
 */
using UnityEngine;

public enum BoundryBehavior {
	Loop,
	Stop,
	NextRandom,
	Reset,
	Next,
}
