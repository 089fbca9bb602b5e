/*
 * StateMachine.SendMessageState
 * 
 * Inserts a message into the target StateMachine with a string name.
 * 
 * The message is caught in the MessageReceivedTransition which will move to 
 * the next state if the message name matches that expected
 * 
 */


using UnityEngine;

namespace FSM {
	/// <summary>
	/// Queues messageName on target once per entry. A null name is dropped by SendFSMMessage.
	/// </summary>
	public class SendMessageState : State
	{
		public StateMachine target;
		public string messageName;

		void OnEnable()
		{
			target.SendFSMMessage( messageName );
		}
	}
}
