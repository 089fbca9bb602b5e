using UnityEngine;

/// <summary>
/// Bit flags for blocked lanes, low and high, so several can be set at once.
/// </summary>
public enum NavigationInfo
{
	ObstacleGroundLeft		= 1 << 0,
	ObstacleGroundCenter	= 1 << 1,
	ObstacleGroundRight		= 1 << 2,
	ObstacleHeadLeft		= 1 << 3,
	ObstacleHeadCenter		= 1 << 4,
	ObstacleHeadRight		= 1 << 5,
	// Enemy.Navigate's names: ResOne casts at ground height, ResTwo at head height.
	IsBlockedResOneForward		= ObstacleGroundCenter,
	IsBlockedResOneStepLeft		= ObstacleGroundLeft,
	IsBlockedResOneStepRight	= ObstacleGroundRight,
	IsBlockedResTwoForward		= ObstacleHeadCenter,
	IsBlockedResTwoStepLeft		= ObstacleHeadLeft,
	IsBlockedResTwoStepRight	= ObstacleHeadRight,
}
