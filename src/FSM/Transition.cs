/*
 * StateMachine.Transition
 * Base class for all Transitions
 * 
 */
using UnityEngine;

namespace FSM
{
	/// <summary>
	/// nextState may be null. StateMachine then stops, with no current state.
	/// </summary>
	public abstract class Transition : MonoBehaviour
	{
		public State nextState;

		public abstract bool IsReady();

		public virtual State Fire()
		{
			return nextState;
		}
	}
}
