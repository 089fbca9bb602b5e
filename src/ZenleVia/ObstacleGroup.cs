/*
 * A tagged, cacheable set of obstacles attached to a segment hook. Initialize records the source
 * prefab, which CacheKey returns, and gathers the ObstacleAnimated children into triggerObstacles.
 * PathManager casts these to IPathTriggerable and registers them as path triggers. OnDrawGizmos
 * draws a 25 by 1 by 40 box offset by (0, -0.5, 20) from the transform, as a wire or solid cube
 * depending on wireframe.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ZenleVia 
{
    public class ObstacleGroup : MonoBehaviour, ICacheable, ITaggable<ObstacleTag>
    {
        public List<ObstacleTag> tags;
        [HideInInspector]
        public List<ObstacleAnimated> triggerObstacles;

        GameObject prefab;

        public bool wireframe;
        Vector3 positionOffset = new Vector3(0, -0.5f, 20);
        Vector3 size = new Vector3(25,1,40);
        public Color color = Color.yellow;

        public void Initialize(GameObject prefabIn)
        {
            prefab = prefabIn;
            // The default overload skips inactive children, so only active animated obstacles
            // become triggers.
            Component[] comps = GetComponentsInChildren<ObstacleAnimated>();
            triggerObstacles = new List<ObstacleAnimated>();
            for (int i = 0; i < comps.Length; i++)
            {
                triggerObstacles.Add( (ObstacleAnimated)comps[i] );
            }
        }

        public List<ObstacleTag> GetTags()
        {
            return tags;
        }

        public GameObject CacheKey()
        {
            return prefab;
        }

        /// <summary>
        /// A linear scan of tags, so duplicate entries in the list have no effect.
        /// </summary>
        public bool HasTag(ObstacleTag tag)
        {
            for (int i = 0; i < tags.Count; i++)
            {
                if (tags[i] == tag) {
                    return true;
                }
            }
            return false;
        }

        void OnDrawGizmos()
        {
            Vector3 pos = transform.position + positionOffset;
            Gizmos.color = color;
            if (wireframe) {
                Gizmos.DrawWireCube(pos, size);
            } else {
                Gizmos.DrawCube(pos, size);
            }
        }

    }
}
