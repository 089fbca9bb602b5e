/*
 * DropData counts collectibles per type and expands them into a flat list. CollectibleGenerator
 * takes instances from an InstanceCache pool and parents them under an "Active Collectibles"
 * holder. It sets each one's value from CollectibleValueManager and tracks how many are live. It
 * launches them forward on z with their x clamped to ±10. Collectibles come back through
 * ReleaseCollectible, which stores them in the cache.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Struct used as a collection of drops to give for an enemy
/// </summary>
public struct DropData {
    /// <summary>
    /// The drop table for these drops, which indicates how many of each type to give
    /// </summary>
    private Dictionary<CollectibleType, int> 			dropTable;

    /// <summary>
    /// This drop should give one of type newDrop - calling once per drop
    /// </summary>
    /// <param name="newDrop">
	/// The drop type to give.
	/// </param>
    public void AddDrop(CollectibleType newDrop)
    {
        // A default struct has no dictionary, so it is created here. Copies of the struct made
        // before this share nothing; copies made after share the same dictionary.
        if (dropTable == null)
        {
            dropTable = new Dictionary<CollectibleType, int>();
        }

        // For example, calling AddDrop(SparkRed) twice leaves SparkRed at 2.
        if (dropTable.ContainsKey(newDrop))
        {
            dropTable[newDrop] += 1;
        }
        else
        {
            dropTable[newDrop] = 1;
        }       
    }

    /// <summary>
    /// Sets the drop count for the given drop type
    /// </summary>
    /// <param name="drop">
	/// The drop type to set the count for.
	/// </param>
    /// <param name="count">
	/// The count of drops to set.
	/// </param>
    public void SetDropCount(CollectibleType drop, int count)
    {
        if (dropTable == null)
        {
            dropTable = new Dictionary<CollectibleType, int>();
        }

        // Replaces any existing count; a count of 0 or less makes GetDrops add nothing for that
        // type.
        dropTable[drop] = count;
    }

    /// <summary>
    /// Updates the passed collection with the drop information contained in this drop table
    /// </summary>
    /// <param name="dropList">The collection to add the drops table to</param>
    public void GetDrops(IList<CollectibleType> dropList)
    {
        // A DropData with nothing added yields no drops.
        if (dropTable == null)
        {
            return;
        }

        foreach (KeyValuePair<CollectibleType, int> entry in dropTable)
        {
            int count = entry.Value;
            CollectibleType dropType = entry.Key;

            for(int i = 0; i < count; ++i)
            {
                dropList.Add(dropType);
            }
        }
    }
}

public class CollectibleGenerator : MonoBehaviour {

    /// <summary>
    /// Set in Awake; Collectible.Remove reaches the generator through it.
    /// </summary>
    public static CollectibleGenerator instance;

    InstanceCache collectibleCache;

    public List<Transform> collectiblePrefabs;

    public ComboController combo;
    public PlayerController player;

    public int maxDrops = 5;
    /// <summary>
    /// Rises with each retrieved instance and falls with each release.
    /// </summary>
    int numLiveInstances = 0;

    GameObject actives;

    public void Awake()
    {
        instance = this;
        // Parent for pooled, inactive instances, handed to the InstanceCache.
        GameObject manager = new GameObject();
        manager.name = "Inactive Collectibles";
        manager.transform.parent = transform;
        collectibleCache = new InstanceCache(manager);

        actives = new GameObject();
        actives.name = "Active Collectibles";
        actives.transform.parent = transform;
    }

    private Transform GetCollectible(int idx)
    {
        if (collectiblePrefabs.Count > 0)
        {
			// idx must be a valid index into collectiblePrefabs; the count check only guards an
			// empty list.
			GameObject prefab = collectiblePrefabs[idx].gameObject;
            GameObject instance = collectibleCache.RetrieveOrCreate<Collectible>(prefab);
            Collectible collectible = instance.GetComponent<Collectible>();
            // The player transform is needed before the collectible's Update runs.
            collectible.Initialize(prefab, (player as MonoBehaviour).transform);
            instance.transform.parent = actives.transform;
            // Overwrites the prefab's value with the current mission's value on every retrieval.
            collectible.value = CollectibleValueManager.ValueForCollectibleType(collectible.type);
            numLiveInstances++;
            return instance.transform;
        }

        return null;
    }

    public void ReleaseCollectible(Collectible collectible)
    {
        numLiveInstances--;
        collectibleCache.Store<Collectible>(collectible);
    }

    private void DropCollectible(Transform toDrop, Vector3 position)
    {
        float xDelta = 0;
        float yDelta = 0.0f;
        float z = 15;
        // Launch speed is 15, plus a boost when the drop is less than 20 units ahead of the
        // player. A zDelta of 5 gives 30, 25 leaves 15, and -10 gives 45.
        float zDelta = position.z - PlayerController.instance.transform.position.z;
        if (zDelta < 20)
        {
            z += (20 - zDelta);
        }

        if (toDrop != null)
        {
            // Raised 3 units, then x is clamped to [-10, 10].
            toDrop.position = position + Vector3.up * 3;
           
            if (toDrop.position.x > 10f)
            {
                Debug.Log("Pulling collectible in from right");
                toDrop.position = new Vector3(10f, toDrop.position.y, toDrop.position.z);
            }
            if (toDrop.position.x < -10f)
            {
                Debug.Log("Pulling collectible in from left");
                toDrop.position = new Vector3(-10f, toDrop.position.y, toDrop.position.z);
            }
            // Only the forward z component is nonzero.
            toDrop.rigidbody.velocity = new Vector3(xDelta, yDelta, z);
        }
    }

    public Transform GenerateRandomCollectible()
    {
        // The integer Random.Range excludes the upper bound; an empty list gives 0, and
        // GetCollectible then returns null.
        int collectibleIndex = Random.Range(0, collectiblePrefabs.Count);
        return GetCollectible(collectibleIndex);
    }

    public void GenerateCollectiblesFromData(DropData data, Vector3 position)
    {
        List<CollectibleType> dropList = new List<CollectibleType>();
        data.GetDrops(dropList);

        for(int i = 0, count = dropList.Count; i < count; ++i)
        {
            CollectibleType dropType = dropList[i];
            // The enum value is used as the prefab index, so collectiblePrefabs must be ordered to
            // match the CollectibleType values.
            int dropIndex = (int) dropType;
            Transform drop = GetCollectible(dropIndex);
            DropCollectible(drop, position);
        }
    }
    
    public void GenerateRandomCollectibleForEnemy(Enemy enemy)
    {
        // Velocity follows the enemy: x is 10% of its x speed, and z is its z speed plus 15, plus
        // the same boost when it is close to the player.
        float x = enemy.rigidbody.velocity.x * 0.1f;
        float y = 0;
        float z = enemy.rigidbody.velocity.z + 15;
        float zDelta = enemy.transform.position.z - PlayerController.instance.transform.position.z;
        if (zDelta < 20)
        {
            z += (20 - zDelta);
        }

        Transform newCollectible = GenerateRandomCollectible();
        if (newCollectible != null)
        {
            newCollectible.position = enemy.transform.position + Vector3.up * 3;
            if (newCollectible.position.x > 10f)
            {
                Debug.Log("Pulling collectible in from right");
                newCollectible.position = new Vector3(10f, newCollectible.position.y, newCollectible.position.z);
            }
            if (newCollectible.position.x < -10f)
            {
                Debug.Log("Pulling collectible in from left");
                newCollectible.position = new Vector3(-10f, newCollectible.position.y, newCollectible.position.z);
            }


          
            if(enemy.rigidbody != null)
            {
                newCollectible.rigidbody.velocity = new Vector3(x, y, z);
            }
        }
    }

    /// <summary>
    /// Count of retrieved instances minus released ones.
    /// </summary>
    public int NumLiveInstances()
    {
        return numLiveInstances;
    }
}
