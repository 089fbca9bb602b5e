/*
	This is a transition that immediately makes you move to the next state when you enter this transition.
	* The important bit * -  You need to put this transition in its own gameobject that does nothing else.
*/

using UnityEngine;

namespace FSM {
	/// <summary>
	/// Always ready. Any state carrying this transition leaves in the same LateUpdate that first
	/// checks it.
	/// </summary>
	public class ImmediateTransition : Transition
	{
		public override bool IsReady(){
			return true;
		}
	}
}
