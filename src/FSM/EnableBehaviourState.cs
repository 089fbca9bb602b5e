/*
	This is a state that enables the MonoBehaviour Component of a gameobject directly.
*/

using UnityEngine;

namespace FSM {
	/// <summary>
	/// Enables target each time the state is entered. A null target throws.
	/// </summary>
	public class EnableBehaviourState : State 
	{
		public MonoBehaviour target;

		void OnEnable()
		{
			target.enabled = true;
		}
	}
}
