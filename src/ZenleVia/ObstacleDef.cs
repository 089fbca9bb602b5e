/*
 * A serializable record pairing a numeric weight with one ObstacleTag.
 */
using System;
using UnityEngine;

namespace ZenleVia
{
    [Serializable]
    public class ObstacleDef
    {
        public float weight;
        public ObstacleTag tag;
    }
}
