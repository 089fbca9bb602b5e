using System;
using System.Collections.Generic;

using UnityEngine;

public class PlayerCollectiblesHandler : MonoBehaviour
{
	// Returns how many Collectibles of each type this player has collected
	private Dictionary<CollectibleType, int> collected;

	// Initialization
	private void Awake ()
	{
		// Initialize counters
		Array collectibleTypes = Enum.GetValues(typeof(CollectibleType));
		// Every enum value gets a zero entry here, so Collect and GetCountForType can index any
		// CollectibleType without a missing-key exception.
		collected = new Dictionary<CollectibleType, int>();
		foreach (CollectibleType type in collectibleTypes)
		{
			collected.Add(type, 0);
		}
	}

	// Notify the handler that a collectible was collected
	public void Collect(Collectible collectible)
	{
		// Notify the observer
		if (collectible.type == CollectibleType.SparkBlue ||
			collectible.type == CollectibleType.SparkGreen ||
			collectible.type == CollectibleType.SparkRed)
		{
			Singleton<EventObserver>.Instance.SparkCollected(collectible);
		}
		
		// Keep count
		collected[collectible.type] += collectible.value;
		
		// Fire any effect the collectible may have
		collectible.FireCollectionEffect();
	}
	
	// Resets the Collectible collection counter
	public void ClearCollectionCounts()
	{
		// Copying the keys first avoids changing the dictionary while enumerating it, which would
		// throw.
		foreach(CollectibleType key in new List<CollectibleType>(collected.Keys))
		{
			collected[key] = 0;
		}
	}
	
	// Returns the total Collectibles of a specific type collected by this player
	public int GetCountForType(CollectibleType type)
	{
		return collected[type];
	}
}
