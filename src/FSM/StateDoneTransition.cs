/*
 * StateMachine.StateDoneTransition
 * 
 * Checks the IsDone state of a sibling. Mimics it exactly.
 * 
 */
using UnityEngine;

namespace FSM
{
	/// <summary>
	/// Uses the State on the same GameObject. If there is none, IsReady throws.
	/// </summary>
	public class StateDoneTransition : Transition
	{
		private State state = null;

		void Awake()
		{
			state = GetComponent<State>();
		}

		public override bool IsReady()
		{
			return state.IsDone();
		}
	}
}
