/*
 * StateMachine.StartStateMachineState
 * 
 * Calls the StartAtState method on the target StateMachine at the 
 * specified state.
 * 
 */


using UnityEngine;

namespace FSM
{
	/// <summary>
	/// If either field is null, nothing happens. If the target machine is already running, it only
	/// logs a warning.
	/// </summary>
	public class StartStateMachineState : State
	{
		public StateMachine stateMachine;
		public State state;
		
		void OnEnable()
		{
			if(stateMachine != null && state != null)
			{
				stateMachine.StartAtState(state);
			}
		}
	}
}
