/*
 * Chooses a segment prefab at random by weight, takes an instance from the InstanceCache, and
 * initializes it with an absolute start distance of 0. SetCacheObject must be called before
 * GetPathSegment or ReleasePathSegment. ReleasePathSegment returns segments to the same cache.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ZenleVia {
	public class SegmentFactory : MonoBehaviour
	{
		public List<WeightedObject> weightedSegments;
		InstanceCache segmentCache;
		
		void Awake()
		{
		}

		public void SetCacheObject(InstanceCache toUse)
		{
			segmentCache = toUse;
		}

		public Segment GetPathSegment(SegmentExit exit)
		{
			List<WeightedObject> segments;
			float distanceAlongRun = 0;
			segments = weightedSegments;

			if (segments.Count == 0)
			{
				Debug.LogError("ERROR: no valid segments found!");
			}

			WeightedObject segment = Utilities.GetRandomWeightedObject(segments);

			// Keyed by the prefab, which matches Segment.CacheKey because Initialize stores that
			// same prefab.
			GameObject inst = segmentCache.RetrieveOrCreate<Segment>(segment.gameObject);
			Segment newSegment = inst.GetComponent<Segment>();
			newSegment.Initialize(segment.gameObject, distanceAlongRun);

			return newSegment;
		}

		public void ReleasePathSegment(Segment segment)
		{
			segmentCache.Store<Segment>(segment);
		}

	}
}
