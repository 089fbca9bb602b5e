using UnityEngine;
using System.Collections.Generic;

/*
 * A generic lookup table for caching instances of arbitrary items.
 * 
 * Must provide a separate GameObject to act as an "inactive" parent array.
 */
[System.Serializable]
public class InstanceCache
{
	public Dictionary<GameObject, List<GameObject>> cache;
   	public List<GameObject> storeEntry;
	public List<GameObject> retrieveEntry;
	public GameObject inactiveObjects;

	public InstanceCache(GameObject inactivesGameObject)
	{
		cache = new Dictionary<GameObject, List<GameObject>>();
		inactiveObjects = inactivesGameObject;
	}

	public void Store<T>(T component) where T : Component, ICacheable
	{	
		GameObject obj = component.CacheKey();
		if (!cache.ContainsKey(obj))
		{
			cache[obj] = new List<GameObject>();
		}

		// storeEntry and retrieveEntry expose the last list touched, for inspection only; nothing
		// reads them here.
		storeEntry = cache[obj];
		
		for (int i = 0; i < cache[obj].Count; i++)
		{
			// Storing the same instance twice is ignored, so it can never be handed out twice.
			if(cache[obj][i] == component.gameObject)
				return;
		}
		
		cache[obj].Add(component.gameObject);
		// Cached objects are parented under inactiveObjects and deactivated until retrieved.
		component.gameObject.transform.parent = inactiveObjects.transform;
		component.gameObject.SetActive(false);
	}

	/*
	 * Retrieve component out of theCache.  If it doesn't exist, return null.
	 */
	public GameObject Retrieve<T>(GameObject obj) where T:Component, ICacheable
	{
		// The key is the prefab or source object that CacheKey returns, not the cached instance.
		GameObject key = obj;

		retrieveEntry = null;

		// No entry for this gameobject.
		// return a null ref.
		if (!cache.ContainsKey(key))
		{
			return null;
		}

		// Acquire the list
		List<GameObject> objList = cache[key];	

		retrieveEntry = objList;

		if (objList == null || objList.Count == 0)
		{
			return null;
		}
		
		GameObject retObj = objList[0];

		// The object is taken out of the cache; it still sits under inactiveObjects until the
		// caller reparents it.
		objList.RemoveAt(0);

		retObj.SetActive(true);
		return retObj;
	}
	
	/**
	 * Retrieves from cache, or Instantates a base object if there is nothing in the cache
	 */ 
	public GameObject RetrieveOrCreate<T>(GameObject obj) where T:Component, ICacheable
	{
		GameObject prefabObj = Retrieve<T>(obj);
		if (prefabObj == null)
		{
			// A fresh instance is not registered anywhere; it enters the cache only when Store is
			// later called on it.
			prefabObj = Object.Instantiate(obj) as GameObject;
		}
		return prefabObj;
	}
}
