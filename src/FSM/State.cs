/*
 * StateMachine.State
 * Base Class for all States in a StateMachine
 * 
 * An abstract class that finds all outgoing transitions. It is responsible for
 * determining whether or not it is finished with its job yet. Returns the first valid 
 * transition whose state is ready.
 */
using UnityEngine;

namespace FSM {
	/// <summary>
	/// Transitions are collected once, in Awake, so transitions added later are never checked.
	/// </summary>
	public abstract class State : MonoBehaviour
	{
		private Transition[] outTransitions;

		public void Awake()
		{
			outTransitions = GetComponents<Transition>();
		}

		/// <summary>
		/// Checks transitions in GetComponents order. The first ready one wins.
		/// </summary>
		public virtual Transition GetFirstReadyTransition()
		{
			for(int i = 0; i < outTransitions.Length; i++)
			{
				if ( outTransitions[i].IsReady() )
				{
					return outTransitions[i];
				}
			}

			return null;
		}

		void OnDrawGizmos()
        {
        }
		
		public virtual bool IsDone()
		{
			return true;
		}
	}
}
