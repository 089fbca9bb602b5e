/*
 * Moves the player along a chain of pooled path segments and keeps that chain filled ahead and
 * trimmed behind. Each Run call adds distance to runDistance, fires any path triggers that have
 * been passed, builds segments out to farHorizon, releases segments behind nearHorizon, and then
 * spends the distance on the active segment, stepping to the next segment when it overflows.
 * Segments are linked through exit.nextSegment and prevSegment and are also nested in the
 * transform hierarchy. Awake must run before Run, because it sets the static instance and creates
 * pathTriggers.
 */
using UnityEngine;
using ZenleVia;
using System.Collections.Generic;

/// <summary>
/// Pairs a triggerable obstacle with the absolute run distance beyond which Run calls its
/// PathTrigger and then discards the entry.
/// </summary>
public class PathTrigger {
	public IPathTriggerable obstacle;
	public float absolutePathDistance;
}

public class PathManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so the most recently awakened PathManager wins.
	/// </summary>
	public static PathManager instance;

	public float farHorizon;
	public float nearHorizon;

	public Segment activeSegment;
	public List<PathTrigger> pathTriggers;

	public float runDistance = 0;

	public EnvironmentSystem environmentSystem;

	/// <summary>
	/// Segment creation and release in the helpers below check environmentSystem and skip those
	/// steps while it is null.
	/// </summary>
	public void ClearEnvironmentSystem() {
		environmentSystem = null;
	}

	void Awake()
	{
		instance = this;
		pathTriggers = new List<PathTrigger>();
	}

	public void NewRun()
	{
		// The implicit Unity object check treats destroyed objects as missing too; this only logs,
		// and the run continues.
		if (!environmentSystem) {
			Debug.LogError("No Environment System loaded!");
		}
		runDistance = 0;
		if (activeSegment != null) {
			// Destroying the segment's GameObject also removes the segments parented beneath it.
			Destroy(activeSegment.gameObject);
			activeSegment = null;
		}
		// With activeSegment null, Run(0) makes AddSegmentsToDistance start a fresh chain at the
		// origin.
		Run( 0 );
	}

	public void Run(float distance)
	{
		runDistance += distance;

		// Uses a strict greater-than, so a trigger at exactly 200 fires only once runDistance
		// exceeds 200. The i-- keeps the index on the element that RemoveAt shifted into slot i.
		for (int i = 0; i < pathTriggers.Count; i++)
		{
			if (runDistance > pathTriggers[i].absolutePathDistance) {
				pathTriggers[i].obstacle.PathTrigger();
				this.pathTriggers.RemoveAt(i);
				i--;
			}
		}


		// Returns the same segment unless there was none, in which case it returns the newly
		// created first segment.
		this.activeSegment = AddSegmentsToDistance(this.activeSegment, this.farHorizon);
		RemoveSegmentsBeforeDistance(this.activeSegment, this.nearHorizon);

		float runDist = distance;
		// Example: a segment of length 100 at 90 given 25 ends at 100 and returns 15, which is
		// then run on the next segment. The next segment takes the old one's parent, and the old
		// one is nested under it, so the active segment stays the top of the chain and NewRun's
		// Destroy removes the whole chain.
		while (runDist > 0)
		{
			runDist = this.activeSegment.Run(runDist);
			if (runDist > 0)
			{
				Segment nextSegment = this.activeSegment.exit.nextSegment;
				nextSegment.transform.parent = this.activeSegment.transform.parent;
				this.activeSegment.transform.parent = nextSegment.transform;
				nextSegment.prevSegment = this.activeSegment;
				this.activeSegment = nextSegment;
			}
		}
	}
		
	/// <summary>
	/// Recursively ensures segments exist until horizonDistance is used up. A segment counts for
	/// its distanceAlongSegment once entered, or its full length otherwise. Example: farHorizon 300
	/// with the active segment at 20 leaves 280; an unentered segment of length 100 then leaves
	/// 180, and so on.
	/// </summary>
	Segment AddSegmentsToDistance(Segment segment, float horizonDistance)
	{
		if (segment == null && environmentSystem != null) {

			segment = environmentSystem.GetPathSegment(null);
			segment.transform.position = new Vector3(0,0,0);
			segment.transform.parent = transform;
		}

		horizonDistance -= (segment.distanceAlongSegment > 0 ? segment.distanceAlongSegment : segment.length);
		
		if (horizonDistance > 0) {
			SegmentExit exit = segment.exit;

			if ( !exit.nextSegment && environmentSystem != null) {
				Segment nextSegment = environmentSystem.GetPathSegment(exit);
				exit.nextSegment = nextSegment;
				// New segments hang under their predecessor at its exit until Run makes them
				// active.
				nextSegment.transform.parent = segment.transform;
				nextSegment.transform.position = exit.transform.position;

				AddObstaclesToSegment(nextSegment);
			}

			AddSegmentsToDistance(exit.nextSegment, horizonDistance);
		}

		return segment;
	}

	/// <summary>
	/// Recurses to the oldest segment first, subtracting each segment's distanceAlongSegment. A
	/// segment is released once the player is at least nearHorizon past its end. Example:
	/// nearHorizon 50 with the active segment at 60 gives the previous segment -10, so it is
	/// released.
	/// </summary>
	void RemoveSegmentsBeforeDistance(Segment segment, float horizonDistance)
	{
		if (segment.prevSegment) {
			RemoveSegmentsBeforeDistance(segment.prevSegment, horizonDistance - segment.distanceAlongSegment);
		}
		if (horizonDistance <= 0 && environmentSystem != null) {

			for (int i = 0; i < segment.obstacleHooks.Count; i++) {
				ObstacleHook hook = segment.obstacleHooks[i];
				ObstacleGroup group = hook.GetComponentInChildren<ObstacleGroup>();
				if (group != null) {
					// Unparenting the group before release keeps it from being released along with
					// the segment.
					group.transform.parent = null;
					environmentSystem.ReleaseObstacleGroup(group);
				}
			}
			segment.prevSegment = null;
			segment.exit.nextSegment = null;

			// The newer segment that this one was nested under still points back to it through
			// prevSegment, so that link is cleared as well.
			Segment parentSegment = segment.transform.parent.GetComponent<Segment>();
			if (parentSegment)
				parentSegment.prevSegment = null;

			environmentSystem.ReleasePathSegment(segment);
		}
	}

	void AddObstaclesToSegment(Segment segment)
	{
		if (environmentSystem == null) {
			return;
		}
		for (int i = 0; i < segment.obstacleHooks.Count; i++) {
			ObstacleHook hook = segment.obstacleHooks[i];

			ObstacleGroup obstaclePrefab = environmentSystem.GetObstacleGroupForTags(hook.tags);
			if (obstaclePrefab != null)
			{
				hook.AddObject(obstaclePrefab.gameObject);
				
				// Random.Range with int arguments returns 0 to 99, so 41 of the 100 values pass, a
				// 41% chance to turn the group around and push it 30 units further along z.
				if (obstaclePrefab.HasTag(ZenleVia.ObstacleTag.Rotate180) && Random.Range(0,100) <= 40)
				{
					obstaclePrefab.transform.rotation = Quaternion.AngleAxis(180, Vector3.up);
					obstaclePrefab.transform.position = new Vector3(obstaclePrefab.transform.position.x, 
					                                                obstaclePrefab.transform.position.y, 
					                                                obstaclePrefab.transform.position.z + 30);
				}
				
				for (int j = 0; j < obstaclePrefab.triggerObstacles.Count; j++)
				{
					IPathTriggerable obs = (IPathTriggerable)obstaclePrefab.triggerObstacles[j];
					float dist = obs.TriggerDistance();
					// Treats the hook's world z as its path distance, so the trigger fires dist
					// units before the hook is reached.
					if (dist > 0) {
						RegisterPathTrigger(obs, hook.transform.position.z - dist);
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns a default Place when there is no active segment.
	/// </summary>
	public Place PlaceForDistance(float distance)
	{
		Place place = new Place();
		
		if (this.activeSegment != null) {
			this.activeSegment.PlaceForDistance(distance, ref place);
		}
		return place;
	}

	/// <summary>
	/// The distances are measured from the player's current position within the active segment.
	/// </summary>
	public List<EnemySpawnPoint> SpawnPointsBetweenDistances(float distanceNear, float distanceFar)
	{
		List<EnemySpawnPoint> spawnPoints = new List<EnemySpawnPoint>();

		if (this.activeSegment != null) {
			this.activeSegment.SpawnPointsBetweenDistances(distanceNear, distanceFar, ref spawnPoints);
		}

		return spawnPoints;
	}

	public List<EnemySpawnPoint> AllUnusedSpawnPoints()
	{
		List<EnemySpawnPoint> spawnPoints = new List<EnemySpawnPoint>();
		
		if (this.activeSegment != null) {
			this.activeSegment.AllUnusedSpawnPoints(ref spawnPoints);
		}
		
		return spawnPoints;
	}

	/// <summary>
	/// Does not check for duplicates, so registering an obstacle twice makes it fire twice.
	/// </summary>
	public void RegisterPathTrigger(IPathTriggerable obstacle, float distance)
	{
		PathTrigger pathTrigger = new PathTrigger();
		pathTrigger.obstacle = obstacle;
		pathTrigger.absolutePathDistance = distance;

		pathTriggers.Add(pathTrigger);
	}

}
