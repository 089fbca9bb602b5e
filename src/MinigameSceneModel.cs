/*
 * Empty SceneModel subclass that adds no fields, constructor or behavior.
 */
using UnityEngine;

public class MinigameSceneModel: SceneModel
{
	
}
