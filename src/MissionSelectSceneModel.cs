/*
 * SceneModel subclass with only an empty constructor, adding no fields or behavior.
 */
using UnityEngine;

public class MissionSelectSceneModel:SceneModel
{
	public MissionSelectSceneModel ()
	{
	}
}
