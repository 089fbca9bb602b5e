/*
 * Enumerates relation kinds, with Unused first at value 0.
 */
using UnityEngine;

public enum Relation {
	Unused, Self, Target, Absolute, Speed, Maintain, MaintainRobot, MaintainAlt, Avoid
}
