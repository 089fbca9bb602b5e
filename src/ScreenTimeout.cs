/*
 * Counts requests to keep the screen awake. Each DisableTimeout call returns a new ID, and the
 * sleep timeout saved at the first open request comes back once every ID is released; unknown IDs
 * change nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScreenTimeout : Singleton<ScreenTimeout>
{
	private int currentID = 1;
	private int originalScreenTimeout;
	private HashSet<int> timeoutIDs = new HashSet<int>();
	
	public int DisableTimeout()
	{
		if (timeoutIDs.Count == 0)
		{
			originalScreenTimeout = Screen.sleepTimeout;			
		}
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		int disableID = currentID;
		currentID++;
		timeoutIDs.Add(disableID);
		
		return disableID;
	}
	
	public void EnableTimeout(int disableID)
	{
		timeoutIDs.Remove(disableID);
		
		if (timeoutIDs.Count == 0)
		{
			Screen.sleepTimeout = originalScreenTimeout;
		}
	}
}
