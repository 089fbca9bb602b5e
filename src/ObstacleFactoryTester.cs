using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using ZenleVia;

/// <summary>
/// Collects groups for gatherTime, then logs runs of consecutive identical groups.
/// </summary>
public class ObstacleFactoryTester : MonoBehaviour {

	public ZenleVia.ObstacleFactory factory;
	public int historyPerSegment;
	
	public float gatherTime; // How long to gather history stuff
	public float invokeTime; // How often to gather history stuff

	public List<ObstacleTag> testTags;
	public List<ObstacleGroup> history = new List<ObstacleGroup>();

	void Start () {
		// Go forth and gather history.
		InvokeRepeating("GatherHistory", 1.0f, invokeTime);
		StartCoroutine(StopInvokesAfterSeconds());
	}
	
	IEnumerator StopInvokesAfterSeconds()
	{
		yield return new WaitForSeconds(gatherTime);
		
		// CancelInvoke with no arguments stops every Invoke on this component, not only
		// GatherHistory.
		CancelInvoke();
		ScanHistoryForRepeats();
	}
	
	public void GatherHistory()
	{
		for(int x = 0; x < historyPerSegment; x++)
		{
			ObstacleGroup group = factory.GetObstacleGroupForTags(testTags);
			if(group != null)
			{
				history.Add(group);
			}
		}
	}
	
	public void ScanHistoryForRepeats() {
		Debug.Log("Starting scan");
		for(int x = 0; x < history.Count; x++)
		{
			// Not ignored
			if(history[x].tags[0] != 0)
			{
				int count = 1;
				while(x+count < history.Count)
				{
					// Groups are compared by CacheKey. count includes history[x] itself, so count
					// > 1 means at least one repeat.
					if(history[x+count].CacheKey() == history[x].CacheKey())
					{
						count++;
					}
					else 
					{
						break;
					}
				}
				
				if(count > 1)
				{
					Debug.LogError("Series found at " + x + " with a count of " + count + " and prefab " + history[x].CacheKey());
					// The loop's own x++ then moves past the end of the run.
					x += count - 1; // Find the next one past the end of this one.
				}
			}
		}
		Debug.Log("Scan complete");
	}
}
