/*
 * Pairs a prefab and the parent object it belongs under with the live instance made from it.
 */
using UnityEngine;

[System.Serializable]
public class PersistentSceneObject {
	public GameObject prefab;
	public GameObject parentObject;
	
	// running instance
	private GameObject instance;

	public void SetInstance( GameObject instance_ ) {
		instance = instance_;
	}

	public GameObject GetInstance() {
		return instance;
	}
}
