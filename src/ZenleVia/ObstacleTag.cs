/*
 * Obstacle tags where Empty takes implicit value zero, so a default value means Empty.
 */
using UnityEngine;

namespace ZenleVia {
	public enum ObstacleTag {
		Empty,
		GroundGroup,
		AirGroup,
		HurdleGroup,
		TriggerStationary,
		TriggerMoving,
		Rotate180
	}
}
