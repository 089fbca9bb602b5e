/*
 * One piece of track. distanceAlongSegment tracks the player's progress and is capped at length,
 * and Run returns any excess so PathManager can move on. length and exit come from
 * SegmentDesignReady, and obstacleHooks from ObstacleHooksReady. Queries for places and spawn
 * points recurse forward through exit.nextSegment.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZenleVia {
	public class Segment : MonoBehaviour, ICacheable
	{
		PathManager pathManager;

		SegmentStart entrance;
		public SegmentExit exit;

		[HideInInspector]
		public List<ObstacleHook> obstacleHooks;

		List<EnemySpawnPoint> _enemySpawnPoints = null;
		/// <summary>
		/// Collected on first access and cached, so later children are not picked up.
		/// </summary>
		List<EnemySpawnPoint> enemySpawnPoints {
			get {
				if (_enemySpawnPoints == null)
				{
					Component[] comps = GetComponentsInChildren(typeof(EnemySpawnPoint));
					_enemySpawnPoints = new List<EnemySpawnPoint>();
					for (int i = 0; i < comps.Length; i++)
					{
						_enemySpawnPoints.Add( (EnemySpawnPoint)comps[i] );
					}
				}
				return _enemySpawnPoints;
			}
		}

		[HideInInspector]
		public Segment prevSegment;
		[HideInInspector]
		public float absoluteSegmentStartDistance;

		GameObject prefab;

		[HideInInspector]
		public float length;
		[HideInInspector]
		public float distanceAlongSegment;

		public void Awake()
		{
			this.obstacleHooks = new List<ObstacleHook>();
		}

		void SegmentDesignReady()
		{
			this.entrance = GetComponentInChildren<SegmentStart>();
			this.exit = GetComponentInChildren<SegmentExit>();
			this.exit.segment = this;
			// Length is the world z distance from the SegmentStart marker to the SegmentExit
			// marker.
			this.length = this.exit.transform.position.z - this.entrance.transform.position.z;
		}

		void ObstacleHooksReady()
		{
			Component[] comps = GetComponentsInChildren<ObstacleHook>();
			for (int i = 0; i < comps.Length; i++ ) {
				this.obstacleHooks.Add((ObstacleHook)comps[i]);
			}
		}
		
		/// <summary>
		/// Forwards the enable event to every active Obstacle child, for example when a cached
		/// segment is reused.
		/// </summary>
		void OnEnable()
		{
			Obstacle[] obs = GetComponentsInChildren<Obstacle>();
			for (int i = 0; i < obs.Length; i++)
			{
				obs[i].OnEnable();
			}
		}

		/// <summary>
		/// Resets progress so a segment reused from the cache starts from its beginning.
		/// </summary>
		public void Initialize(GameObject prefabIn, float absoluteDistance)
		{
			distanceAlongSegment = 0;
			prefab = prefabIn;
			absoluteSegmentStartDistance = absoluteDistance;
			EnemySpawnPoint[] spawnPoints = GetComponentsInChildren<EnemySpawnPoint>();
			foreach (EnemySpawnPoint spawn in spawnPoints)
			{
				spawn.Initialize();
			}
		}

		/// <summary>
		/// Example: with length 100, distanceAlongSegment 90 and Run(25), the total of 115 is
		/// clamped to 100 and 15 is returned; otherwise it returns 0.
		/// </summary>
		public float Run(float dist)
		{
			distanceAlongSegment += dist;
			if (distanceAlongSegment > length) {
				dist = distanceAlongSegment - length;
				distanceAlongSegment = length;
				return dist;
			}
			return 0;
		}

		public GameObject CacheKey()
		{
			return prefab;
		}

		/// <summary>
		/// Before this segment's start, place is left untouched; past its length, the call is
		/// delegated to the next segment. Within range, position is the segment origin moved dist
		/// units along z.
		/// </summary>
		public void PlaceForDistance(float absolutePathDistance, ref Place place)
		{
			float dist = absolutePathDistance - absoluteSegmentStartDistance;

			if (dist < 0 ) {
				return;
			} else if (dist > length) {
				if (exit && exit.nextSegment){
					exit.nextSegment.PlaceForDistance(absolutePathDistance, ref place);
				}
				return;
			} else {
				place.position = transform.position;
				place.position.z += dist;
				place.rotation = Quaternion.Euler(0,0,1);
			}

		}

		/// <summary>
		/// Converts the player-relative range into segment-local z. Example: at
		/// distanceAlongSegment 80, a range of 10 to 50 becomes 90 to 130. With length 100, the
		/// next segment receives -10 to 30, plus its own progress.
		/// </summary>
		public void SpawnPointsBetweenDistances(float pathDistanceNear, float pathDistanceFar, 
		                                                ref List<EnemySpawnPoint> spawnPoints) {
			pathDistanceNear += distanceAlongSegment;
			pathDistanceFar += distanceAlongSegment;
			foreach (EnemySpawnPoint spawn in enemySpawnPoints)
			{
				if ( spawn.transform.localPosition.z >= pathDistanceNear && spawn.transform.localPosition.z <= pathDistanceFar && !spawn.Used() )
				{
					spawnPoints.Add(spawn);
				}
			}

			if (pathDistanceFar > length && exit.nextSegment)
			{
				exit.nextSegment.SpawnPointsBetweenDistances(pathDistanceNear - length, pathDistanceFar - length, ref spawnPoints);
			}
		}

		/// <summary>
		/// Walks the entire forward chain, appending every spawn point not yet used.
		/// </summary>
		public void AllUnusedSpawnPoints(ref List<EnemySpawnPoint> spawnPoints) {
			foreach (EnemySpawnPoint spawn in enemySpawnPoints)
			{
				if ( !spawn.Used() )
				{
					spawnPoints.Add(spawn);
				}
			}
			if (exit.nextSegment)
			{
				exit.nextSegment.AllUnusedSpawnPoints(ref spawnPoints);
			}
		}
	}
}
