/*
 * Holds a scene transition open until the wait objects supplied by SceneTransitionManager report
 * Complete or 35 seconds pass. BeginTransition starts the DoWait coroutine, and Pump withholds
 * base.Pump until DoWait sets waitComplete. After that, Pump fast-forwards once and resumes
 * passing calls to base.Pump.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SceneTransitionWait : SceneTransition {

    private const int MAX_WAIT_TIME = 35; // in seconds
	
	private bool doWait = true;
	private bool waitComplete = false;
	private bool fastForwarded = false;
	
	private List<WaitObject> waitObjects = null;

	void Awake()
	{

	}

	public override void PrepareTransition()
	{
		base.PrepareTransition();
	}

	public override void BeginTransition()
	{
		base.BeginTransition();

		if (doWait)
			StartCoroutine(DoWait());
	}
	
	public override void UpdateTransition(float t)
	{	}

	/// <summary>
	/// The fastForwarded flag limits FastForwardToEnd to the first Pump after the wait ends; later
	/// calls go straight to base.Pump.
	/// </summary>
	public override void Pump()
	{
		if (doWait)
		{
			if (waitComplete)
			{
				if (!fastForwarded)
				{
					FastForwardToEnd(2.0f);
					fastForwarded = true;
				}

				base.Pump();
			}
		}
		else
		{
			base.Pump();
		}
	}

	IEnumerator DoWait()
	{
        // Real time ignores Time.timeScale, and this one start time bounds every stage together
        // rather than each stage separately.
        float startTime = Time.realtimeSinceStartup;

        // Polls each frame until the manager supplies a non-empty list of wait objects, or the time is up.
        while (SceneTransitionManager.GetTransitionWaitObjects() == null)
            yield return null;
        while (SceneTransitionManager.GetTransitionWaitObjects().Count <= 0 && Time.realtimeSinceStartup - startTime < MAX_WAIT_TIME)
            yield return null;

        waitObjects = SceneTransitionManager.GetTransitionWaitObjects();

		// Objects are awaited in order, and once time is up every remaining loop exits at once;
		// for example, an empty list after the timeout skips straight to completion.
		for (int i = 0; i < waitObjects.Count; ++i)
        {
			while (!waitObjects[i].Complete && Time.realtimeSinceStartup - startTime < MAX_WAIT_TIME)
                yield return null;
        }

		waitComplete = true;
	}
}
