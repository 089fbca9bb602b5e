/*
 * Owns the run's environments and switches between them on a timed schedule. Start instantiates
 * each environment prefab, plus an optional transition environment, under this object. It points
 * all their factories at two shared InstanceCaches, one for segments and one for obstacles, so
 * released pieces return to a common pool. Once startTiming is set, Update compares elapsed time
 * with the transition list and switches environment when the next start time is reached, applying
 * that environment's render settings. Segment and obstacle requests go to the current environment,
 * except that the first segment after a change comes from the transition environment.
 */
using UnityEngine;
using System.Collections.Generic;
using ThriftDataModel;

namespace ZenleVia
{
    public class EnvironmentSystem : MonoBehaviour
    {
        public List<Environment> environments;
        [HideInInspector]
        public PathManager path;
        [HideInInspector]
        public Camera gameCam;
        int currentEnvironmentIdx;
        private List<Environment> envObjects;

        InstanceCache segmentCache;
        InstanceCache obstacleCache;
        [HideInInspector]
        public bool startTiming = false;

        List<EnvTransition> transitions = null;
        float elapsedTime = 0.0f;
        /// <summary>
        /// Entry 0 is the starting environment, taken in SetEnvironmentTransitions, so timed
        /// switching begins at entry 1.
        /// </summary>
        int nextTransitionIdx = 1;

        bool needsTransition = false;

        public Environment transitionEnvironmentPrefab;

        Environment transitionEnvironment;

        void Awake()
        {
            if (environments.Count == 0)
            {
                Debug.LogError(name + " has no environments to use!");
            }

            envObjects = new List<Environment>();
            segmentCache = new InstanceCache(this.gameObject);
            obstacleCache = new InstanceCache(this.gameObject);
        }

        // Use this for initialization
        void Start()
        {

            for (int i = 0; i < environments.Count; i++)
            {
                Environment env = Instantiate(environments[i]) as Environment;
                env.transform.parent = transform;
                envObjects.Add(env);

                envObjects[i].segmentFactory.SetCacheObject(segmentCache);
                envObjects[i].obstacleFactory.SetCacheObject(obstacleCache);
            }

            if (transitionEnvironmentPrefab != null)
            {
                GameObject transitionObject = Instantiate(transitionEnvironmentPrefab.gameObject) as GameObject;
                transitionObject.transform.parent = transform;

                transitionEnvironment = transitionObject.GetComponent<Environment>();
                transitionEnvironment.segmentFactory.SetCacheObject(segmentCache);
                transitionEnvironment.obstacleFactory.SetCacheObject(obstacleCache);

            }

            startTiming = false;
            elapsedTime = 0.0f;
            nextTransitionIdx = 1;
        }

        // Update is called once per frame
        void Update()
        {
            if (startTiming)
            {
                elapsedTime += Time.deltaTime;

                //check for transition
                if (transitions != null && nextTransitionIdx < transitions.Count)
                {
                    if (elapsedTime >= transitions[nextTransitionIdx].StartTime)
                    {
                        SwitchToEnvironmentAtIdx(transitions[nextTransitionIdx].Element);
                        nextTransitionIdx++;
                    }
                }
            }
        }

        public void SetEnvironmentTransitions(List<EnvTransition> transitions)
        {
            this.transitions = transitions;
            // The list needs at least one entry. This sets the current index without applying its
            // render settings.
            currentEnvironmentIdx = transitions[0].Element;
        }

        public void SwitchToEnvironmentAtIdx(int idx)
        {
            // An out-of-range index logs an error and falls back to environment 0.
            if (idx < 0 || idx >= envObjects.Count)
            {
                Debug.LogError("Invalid environment index " + idx + " setting to 0!");
                idx = 0;
            }

            // Switching to the index already in use leaves needsTransition false, so no transition
            // segment is inserted.
            needsTransition = currentEnvironmentIdx != idx;
            currentEnvironmentIdx = idx;
            LoadCurrentEnvironmentRenderSettings();
        }

        public void LoadCurrentEnvironmentRenderSettings()
        {
            // path and gameCam are hidden from the inspector and must be assigned before any
            // switch.
            envObjects[currentEnvironmentIdx].renderSettings.ApplySettings(path, gameCam);
        }

        public ObstacleGroup GetObstacleGroupForTags(List<ObstacleTag> tags)
        {
            return envObjects[currentEnvironmentIdx].obstacleFactory.GetObstacleGroupForTags(tags);
        }

        public Segment GetPathSegment(SegmentExit exit)
        {
            Segment selectedSegment = null;
            // Clearing the flag means exactly one segment per change comes from the transition
            // environment.
            if (needsTransition && transitionEnvironment != null)
            {
                selectedSegment = transitionEnvironment.segmentFactory.GetPathSegment(exit);
                needsTransition = false;
            }
            else
            {
                selectedSegment = envObjects[currentEnvironmentIdx].segmentFactory.GetPathSegment(exit);
            }

            return selectedSegment;
        }

        public void ReleaseObstacleGroup(ObstacleGroup obstacleGroup)
        {
            // Released groups go straight to the shared cache whichever environment created them,
            // which works because every factory was given these same caches.
            obstacleCache.Store<ObstacleGroup>(obstacleGroup);
        }

        public void ReleasePathSegment(Segment segment)
        {
            segmentCache.Store<Segment>(segment);
        }
    }
}
