/*
 * Marks a point on a segment where an obstacle group is attached. Its tags select the group, and
 * AddObject parents that object here at the hook's world position.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZenleVia {
    public class ObstacleHook : MonoBehaviour
    {
        public List<ObstacleTag> tags;
        [HideInInspector]
        public ObstacleGroup obstacles;

        /// <summary>
        /// Checks the tags of the attached group, not the hook's own tags, and returns false when
        /// no group is set.
        /// </summary>
        public bool HasTag(ObstacleTag tag)
        {
            if (obstacles != null) {
                return obstacles.HasTag(tag);
            }
            return false;
        }

        public void AddObject(GameObject toAdd)
        {
            toAdd.transform.parent = this.transform;
            toAdd.transform.position = this.transform.position;
        }

    }
}
