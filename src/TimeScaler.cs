using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class TimeScaleItem
{
	public string itemId;
	public float scale;
	public float duration;
}

/*
 * Used to globally modify the time scale or pause the game.  Each time scale item
 * is kept for its duration, and the smallest active scale is applied.
 */
public class TimeScaler : Singleton<TimeScaler>
{
	private List<TimeScaleItem> timeScaleItems;
	private float curTimeScale = 1.0f;
	private bool timeScaleUpdated = false;
	public float pauseScale = 0.0001f;
	string PAUSE_ID = "pause";
	private bool forceFixedUpdate = false; //when loading levels, want to perform time scale update immediately
	
	public float meleeScale = 0.3f;
	public float meleeDuration = 0.3f;
	
	public void Awake()
	{
		timeScaleItems = new List<TimeScaleItem>();
	}
	
	public void Pause()
	{
		// The tiny nonzero scale keeps UnscaledDeltaTime's division defined; the long duration
		// keeps the pause until Unpause removes it.
		AddTimeScale(PAUSE_ID, pauseScale, 99999);
	}
	
	public void Unpause()
	{
		RemoveTimeScale(PAUSE_ID);
	}
	
	public bool Paused()
	{
		TimeScaleItem pauseItem = timeScaleItems.Find(x => (x.itemId == PAUSE_ID));
		return (pauseItem != null);
	}
	
	public float UnscaledDeltaTime()
	{
		// Time.deltaTime is already scaled, so dividing by the applied scale recovers real
		// seconds; at pauseScale 0.0001 a 0.0000016 delta gives 0.016. The applied scale is never
		// zero, so this never divides by zero.
		return Time.deltaTime / curTimeScale;
	}
	
	public void TogglePause()
	{
		if(Paused())
			Unpause();
		else	
			Pause();
	}
	
	void LateUpdate()
	{
		//--Duration Counter--
		for(int i = 0; i < timeScaleItems.Count; i++)
		{
			//decrement durations
			timeScaleItems[i].duration -= UnscaledDeltaTime();
			if(timeScaleItems[i].duration <= 0.0f)
			{
				//remove this time scale
				timeScaleItems.RemoveAt(i);
				// Step back so the item that slid into slot i after RemoveAt is not skipped.
				i--;
				timeScaleUpdated = true;
			}
		}
		
		//--actually update timescale if needed--
		if(timeScaleUpdated && (!forceFixedUpdate))
		{
			timeScaleUpdated = false;
			//Do in coroutine so we don't take the "min" of it's setting the time scale
			StartCoroutine(HandlePauseState());
		}
	}	
	
	void FixedUpdate()
	{
		if(forceFixedUpdate)
		{
			forceFixedUpdate = false;
			StartCoroutine(HandlePauseState());
		}
	}
	
	IEnumerator HandlePauseState()
	{
		// Waiting for end of frame lets every Add/Remove made this frame land before the minimum
		// is taken once.
		yield return new WaitForEndOfFrame();
	
		// With no items the scale returns to 1; otherwise the smallest scale wins, so a pause
		// (0.0001) overrides a melee slowdown (0.3).
		curTimeScale = 1.0f;
		for(int i = 0; i < timeScaleItems.Count; i++)
			curTimeScale = Mathf.Min(curTimeScale, timeScaleItems[i].scale);
		Time.timeScale = curTimeScale;
	}
	
	public void AddTimeScale(string itemId, float scale, float duration)
	{
		// Re-adding an existing id overwrites its scale and restarts its duration rather than
		// stacking a second entry.
		TimeScaleItem item = timeScaleItems.Find(x => (x.itemId == itemId));
		
		if(item == null)
		{
			item = new TimeScaleItem();
			item.itemId = itemId;
			timeScaleItems.Add(item);
		}
	
		item.scale = scale;
		item.duration = duration;
		timeScaleUpdated = true;
	}
	
	public void RemoveTimeScale(string itemId)
	{
		TimeScaleItem timeScaleItem = timeScaleItems.Find(x => (x.itemId == itemId));
		
		if(timeScaleItem != null)
		{
			timeScaleItems.Remove(timeScaleItem);
			timeScaleUpdated = true;
		}
	}
	
	public void ForceFixedUpdate()
	{
		// LateUpdate holds off recomputing the scale while this flag is set; FixedUpdate clears it
		// and applies the scale after the physics step.
		forceFixedUpdate = true;
		//Before we do our next physics update, Time.timceScale will be set
		//to 1.0f to make sure the physics update happens at the right timestep.
		//We can't update our timescale until after the physics update, or else
		//it will be wrong and the physics step will not be a fixed timestep.
		Time.timeScale = 1.0f;
	}
}
