/*
 * Picks obstacle groups by tag with weighted randomness that discourages repeats. Awake saves each
 * prefab's inspector weight. Every request lowers all penalty counters by one, filters the prefabs
 * by tags, and recomputes each candidate's weight with SimpleEasing.EaseOutExpo from its penalty
 * count, maxPenalty and original weight before drawing one. The chosen prefab is instantiated or
 * reused through the InstanceCache given by SetCacheObject, which must be set before any request.
 * A pick without the Empty tag gets the full penalty.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ZenleVia
{
    public class ObstacleFactory : MonoBehaviour 
    {
        public List<WeightedObject> obstaclePrefabs;
        public int maxPenalty = 4;

        InstanceCache obstacleCache;



        void Awake()
        {
            for (int i = 0; i < obstaclePrefabs.Count; i++)
            {
                // originalWeight keeps the inspector value, because weight itself is overwritten
                // on every request.
                obstaclePrefabs[i].originalWeight = obstaclePrefabs[i].weight;
                obstaclePrefabs[i].penaltyCount = 0;
            }
        }

        public void SetCacheObject(InstanceCache toUse)
        {
            obstacleCache = toUse;
        }

        /// <summary>
        /// Prefabs without an ObstacleGroup are skipped; weights and penalties are not touched
        /// here.
        /// </summary>
        public List<GameObject> GetAllObstaclePrefabsForType( ObstacleTag type )
        {
            List<GameObject> retObstaclePrefabs = new List<GameObject>();

            for (int i = 0; i < this.obstaclePrefabs.Count; i++)
            {
                GameObject objectPrefab = this.obstaclePrefabs[i].gameObject;
		
                ObstacleGroup toCheck = objectPrefab.GetComponent<ObstacleGroup>();
                if( toCheck && toCheck.HasTag( type ) )
                {
                    retObstaclePrefabs.Add(objectPrefab);
                }
            }
            return retObstaclePrefabs;
        }

        public ObstacleGroup GetObstacleGroupForTags(List<ObstacleTag> tags)
        {
            //update penalty count
            for (int i = 0; i < obstaclePrefabs.Count; i++)
            {
                // Every prefab is decremented on every request, matching or not. With maxPenalty
                // 4, a pick returns to zero after four more requests.
                if (obstaclePrefabs[i].penaltyCount > 0)
                {
                    obstaclePrefabs[i].penaltyCount--;
                }
            }

            List<WeightedObject> validObstacles = Utilities.GetWeightedObjectsWithTags<ObstacleTag, ObstacleGroup>(obstaclePrefabs, tags);
            if (validObstacles.Count == 0)
            {
                // This returns null when no prefab carries the tags; the penalties have already
                // been decremented by then.
                return null;
            }

            //modify the weight based on the penalty count
            for (int i = 0; i < validObstacles.Count; i++ )
            {
                validObstacles[i].weight = SimpleEasing.EaseOutExpo(validObstacles[i].penaltyCount, maxPenalty, validObstacles[i].originalWeight, 0);
            }
            
            WeightedObject selectedObstaclePrefab = Utilities.GetRandomWeightedObject(validObstacles);

            GameObject retObject = obstacleCache.RetrieveOrCreate<ObstacleGroup>(selectedObstaclePrefab.gameObject);
            ObstacleGroup retGroup = retObject.GetComponent<ObstacleGroup>();
            retGroup.Initialize(selectedObstaclePrefab.gameObject);

            //don't punish empty blocks
            if (!retGroup.HasTag(ObstacleTag.Empty))
            {
                // Empty groups are never penalized, so they can repeat freely.
                selectedObstaclePrefab.penaltyCount = maxPenalty;
            }

            return retGroup;
        }

        public void ReleaseObstacleGroup(ObstacleGroup obstacleGroup)
        {
            // A null group only logs an error and is still handed to the cache.
            if (obstacleGroup == null)
            {
                Debug.LogError("ReleaseObstacleGroup passed null obstacleGroup in ObstacleFactory");
            }

            obstacleCache.Store<ObstacleGroup>(obstacleGroup);
        }
    }
}
