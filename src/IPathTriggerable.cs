/*
 * Interface for objects fired along a path at a trigger distance.
 */
using UnityEngine;

public interface IPathTriggerable
{
	float TriggerDistance();
	void PathTrigger();
}
