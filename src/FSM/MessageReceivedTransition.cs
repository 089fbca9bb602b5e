/*
 * StateMachine.MessageReceivedTransition
 * 
 * Will move to the next state if it receive the expected message from its StateMachine
 * 
 */
using UnityEngine;

namespace FSM
{
	/// <summary>
	/// The StateMachine is found once, in Awake, by searching up the parents of this object.
	/// </summary>
	public class MessageReceivedTransition : Transition
	{
		StateMachine stateMachine;
		public string messageName;

		void Awake()
		{
			stateMachine =
				Utilities.GetComponentInParents<StateMachine>(base.transform);
			if ( stateMachine == null )
				Debug.LogError ("MessageReceivedTransition could not find parent StateMachine object");
		}

		/// <summary>
		/// A successful check also removes the message, so each send fires at most one transition.
		/// </summary>
		public override bool IsReady()
		{
			if ( stateMachine != null ) {
				return stateMachine.CheckAndClearFSMMessage(messageName);
			} else {
				return false;
			}
		}
	}
}
