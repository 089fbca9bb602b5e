/*
 * Value type holding one distance for path traversal.
 */
using UnityEngine;

public struct PathTraversalState {
	public float distance;
}
