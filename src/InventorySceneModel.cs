/*
 * Empty SceneModel subclass with only a parameterless constructor, adding no state or behavior.
 */
using UnityEngine;


public class InventorySceneModel:SceneModel
{
	public InventorySceneModel(){}
}
