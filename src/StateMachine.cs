/*
 * Tracks a set of active states as bit flags in one integer. Each state may forbid entry while
 * certain other flags are set. States with a positive duration end on their own once their timer
 * runs out in Update. Subclasses supply definitions by overriding getStateDef or calling the
 * three-argument Init. Enter and exit delegates, when set, receive each state after its flag
 * changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class StateMachine : MonoBehaviour
{
	/// <summary>
	/// Each state is expected to be a distinct bit, so several states can be active at once.
	/// </summary>
	protected int								activeStates;
	
	private Dictionary<int, StateDef>			stateDefs;
	private EnterStateDelegate					onEnterStateDelegate;
	private ExitStateDelegate					onExitStateDelegate;

	private List<StateTimer> stateTimers = new List<StateTimer>();
	List<int> expiredTimers = new List<int>();
	
	public void Init(Dictionary<int, StateDef> initDefs, EnterStateDelegate enterDelegate, ExitStateDelegate exitDelegate)
	{
		stateDefs = initDefs;
		onEnterStateDelegate = enterDelegate;
		onExitStateDelegate = exitDelegate;
	}

	public void Init(EnterStateDelegate enterDelegate, ExitStateDelegate exitDelegate)
	{
		onEnterStateDelegate = enterDelegate;
		onExitStateDelegate = exitDelegate;
	}
	
	public virtual StateDef getStateDef(int state)	{ return this.stateDefs[state]; }

	/// <summary>
	/// Attempts to set state.
	/// </summary>
	/// <returns><c>true</c>, if play state set, <c>false</c> otherwise.</returns>
	/// <param name="newState">The new state to set to.</param>
	public bool AttemptSetState(int newState)
	{
		// InState is true if any forbidden flag is active. A definition with no forbidden flags
		// (0) is therefore never refused.
		if(InState(getStateDef(newState).forbiddenTransitions))
		{
			return false;
		}

		EnterState(newState);
			
		return true;
	}
	
	public void AttemptEndState(int endingState)
	{
		if(InState(endingState))
		{
			ExitState(endingState);
		}
	}
	
	private void EnterState(int startingState)
	{
		activeStates |= startingState;
		StateDef stateDef = getStateDef(startingState);

		// Only positive durations get a timer. Entering the same state again while its timer is
		// pending adds a second timer.
		if (stateDef.duration > 0)
		{
			stateTimers.Add(new StateTimer() { state = startingState, timer = stateDef.duration });
		}

		if (onEnterStateDelegate != null) { onEnterStateDelegate(startingState); }
	}

	
	private void ExitState(int endingState)
	{
		// XOR clears the flag here because AttemptEndState only calls this after InState confirms
		// the flag is set.
		activeStates ^= endingState;

		if (onExitStateDelegate != null) { onExitStateDelegate(endingState); }
	}
	
	public bool InState(int checkState)
	{
		// True if checkState shares at least one bit with the active set, so a mask acts as an
		// "any of" test.
		return !((this.activeStates & checkState) == 0);
	}
	
	public void ClearStates(int setState)
	{
		// Overwrites every flag without running exit delegates.
		activeStates = setState;
		stateTimers.Clear();
	}
	
	struct StateTimer
	{
		public int state;
		public float timer;
	}
	
	public class StateDef
	{
		public int						state;
		public int						forbiddenTransitions;
		public float					duration;
	}

	public virtual void Update()
	{
		for (int i = 0; i < stateTimers.Count; i++)
		{
			StateTimer timer = stateTimers[i];
			timer.timer -= Time.deltaTime;

			if (timer.timer <= 0.0f)
			{
				AttemptEndState(timer.state);
				expiredTimers.Add(i);
			}
			stateTimers[i] = timer;
		}

		// Indices are removed from highest to lowest, so each removal leaves the remaining stored
		// indices valid. A timer whose state was already ended is removed quietly, because
		// AttemptEndState does nothing in that case.
		for (int i = expiredTimers.Count - 1; i >= 0; --i)
		{
			stateTimers.RemoveAt(expiredTimers[i]);
		}
		expiredTimers.Clear();
	}
}
