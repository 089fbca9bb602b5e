/*
 * Bundles one environment's obstacle factory, segment factory and render settings. Awake fetches
 * them from the same GameObject, where RequireComponent ensures all three exist.
 */
using UnityEngine;

namespace ZenleVia
{ 
    [RequireComponent(typeof(ObstacleFactory))]
    [RequireComponent(typeof(EnvRenderSettings))]
    [RequireComponent(typeof(SegmentFactory))]
    public class Environment : MonoBehaviour
    {
        public ObstacleFactory obstacleFactory;
        public SegmentFactory segmentFactory;
        public EnvRenderSettings renderSettings;

        void Awake()
        {
            obstacleFactory = GetComponent<ObstacleFactory>();
            segmentFactory = GetComponent<SegmentFactory>();
            renderSettings = GetComponent<EnvRenderSettings>();
        }
    }
}
