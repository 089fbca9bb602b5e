/*
 * StateMachine.StateMachine
 * 
 * Finite state machine class. Implements a state machine system. Every state
 * is a separate GameObject with its own transitions, when each state 
 * checks its outgoing transitions for their readiness state. If a transition
 * is ready it will take it, and move to the new state.
 * 
 * It also offers an inter-object communication solution between unrelated
 * states and objects. By sending a message on one StateMachine to another,
 * If the destination is expecting the message it will pop it out of cache
 * and fire upon the next time it checks. It acts essentially as a message
 * queue.
 * 
 * The provided c# states and transitions may not have the most efficient performance.
 * ie. Use of checking with string comparison since it is inter-object to 
 * allow MessageReceivedTransition to be as generic as possible.
 * 
 */
using UnityEngine;
using System.Collections.Generic;

namespace FSM
{
	/// <summary>
	/// States are the child objects. Only the current state's object is active.
	/// </summary>
	public class StateMachine : MonoBehaviour
	{
		State[] states;

		public State currentState;
		List<string> messages;

		void Awake()
		{
			states = GetComponentsInChildren<State>();
			messages = new List<string>();
			
			//disable all states at awake, so they arent processed before they should be
			for(int i = 0; i < states.Length; i++)
			{
				states[i].gameObject.SetActive( false );
			}
			
			//then set the current state if set
			if( currentState != null )
			{
				currentState.gameObject.SetActive( true );
			}
		}
		
		/**
		 * Used to start a paused StateMachine, if it hasn't already been started by Unity's Awake()
		 * Checks to see if StateMachine hasn't already been started and if state isn't already running
		 * before forcing to a state.
		 */
		public void StartAtState(State state)
		{
			if(currentState == null)
			{
				currentState = state;
				currentState.gameObject.SetActive(true);
			}
			else
			{
				Debug.LogWarning("Trying to start a state machine when it is already running");
			}
		}

		void Update()
		{
		}

		/// <summary>
		/// Runs in LateUpdate so that the transitions' Update methods have already refreshed their
		/// flags this frame. At most one transition happens per frame.
		/// </summary>
		void LateUpdate()
		{
			if ( ( bool )currentState )
			{
				Transition readyTransition = currentState.GetFirstReadyTransition();
				if ( readyTransition != null )
				{
					State nextState = readyTransition.Fire();
					Debug.Log("Transitioning from " + currentState.name + " to " + (nextState ? nextState.name : "null") );
					
					// The old state is turned off before the new one is turned on, so OnDisable,
					// for example Unpause, runs before the next state's OnEnable.
					currentState.gameObject.SetActive(false);
					currentState = nextState;
					if( nextState != null )
					{
						currentState.gameObject.SetActive(true);
					}
				}
			}
		}

		public void SendFSMMessage(string message)
		{
			if(message != null)
			{
				messages.Add(message);
			}
		}

		/// <summary>
		/// Removes only the first match, so duplicate messages are used up one check at a time.
		/// Messages nobody reads stay in the queue.
		/// </summary>
		public bool CheckAndClearFSMMessage(string message)
		{
			for(int i = 0; i < messages.Count; i++)
			{
				if( messages[i] == message )
				{
					messages.RemoveAt(i);
					return true;
				}
			}
			return false;
		}
	}
}
