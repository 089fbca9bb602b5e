/*
 * Enumerates three collectible spark types, distinguished by color.
 */
using UnityEngine;

public enum CollectibleType {
	SparkBlue,
	SparkGreen,
	SparkRed,
}
