/*
	This is a state that disables the MonoBehaviour Component of a gameobject directly.
*/

using UnityEngine;

namespace FSM {
	/// <summary>
	/// Disables target each time the state is entered. A null target throws.
	/// </summary>
	public class DisableBehaviourState : State 
	{
		public MonoBehaviour target;

		void OnEnable()
		{
			target.enabled = false;
		}
	}
}
