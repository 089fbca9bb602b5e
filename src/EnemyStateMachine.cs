/*
 * Defines an enemy's action states and wraps the integer-flag StateMachine with EnemyActionState
 * overloads. InitStateDefs must run first, because getStateDef reads from the dictionary it
 * builds. This class starts the enter coroutines itself in AttemptSetState, after the base class
 * accepts a transition. AttemptXform swaps between the two form states.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class EnemyStateMachine : StateMachine
{
	/// <summary>
	/// Combines the two attack flags with a bitwise OR, so passing this mask to InState returns
	/// true while either attack is active.
	/// </summary>
	public static EnemyActionState EnemyActionState_AllAttacks = EnemyActionState.ChargeAttack | EnemyActionState.RapidFireAttack;

	private Dictionary<int, EnemyStateDef>		enemyStateDefs;

	#region StartingStateDefinitions
	public void InitStateDefs()
	{
		Enemy enemy = GetComponent<Enemy>();

		// In each definition, forbiddenTransitions lists the flags that block entry while any of
		// them is active. A duration of -1 adds no timer, so that state lasts until it is ended
		// explicitly. GotHit's duration of 1.0 makes the base Update end it after one second.
		// Dying has no forbidden flags, so entering it is never refused.
		this.enemyStateDefs = new Dictionary<int, EnemyStateDef>()
		{
			{(int)EnemyActionState.Alive,	new EnemyStateDef()
			{
					state					= (int)EnemyActionState.Alive,
					forbiddenTransitions	= (int)EnemyActionState.Alive | (int)EnemyActionState.Dying,
					duration				= -1.0f,
				}},	
			{(int)EnemyActionState.Dying,	new EnemyStateDef()
			{
					state					= (int)EnemyActionState.Dying,
					duration				= -1.0f,
				}},	
			{(int)EnemyActionState.Jumping,	new EnemyStateDef()
			{
					state					= (int)EnemyActionState.Jumping,
					forbiddenTransitions	= (int)EnemyActionState.Jumping | (int)EnemyActionState.Dying,
					duration				= -1.0f,
					onEnterStateCallback	= enemy.OnJump,
				}},																		
			{(int)EnemyActionState.Grounded,	new EnemyStateDef()
			{
					state					= (int)EnemyActionState.Grounded,
					forbiddenTransitions	= (int)EnemyActionState.Grounded | (int)EnemyActionState.Dying,
					duration				= -1.0f,
				}},		
			{(int)EnemyActionState.AltForm,	new EnemyStateDef()
			{
					state					= (int)EnemyActionState.AltForm,
					forbiddenTransitions	= (int)(EnemyActionState.AltForm) | (int)(EnemyActionState.Dying) | (int)(EnemyActionState.Waiting),
					duration				= -1.0f,
					onEnterStateCallback	= enemy.OnEnterAltForm,
				}},					
			{(int)EnemyActionState.RobotForm,	new EnemyStateDef()
			{
					state					= (int)EnemyActionState.RobotForm,
					forbiddenTransitions	= (int)(EnemyActionState.RobotForm) | (int)(EnemyActionState.Dying) | (int)(EnemyActionState.Waiting),
					duration				= -1.0f,
					onEnterStateCallback	= enemy.OnEnterRobotForm,
				}},				
			{(int)EnemyActionState.GotHit,	new EnemyStateDef()
			{
					state					= (int)EnemyActionState.GotHit,
					forbiddenTransitions	= (int)EnemyActionState.GotHit | (int)EnemyActionState.Dying,
					duration				= 1.0f,
					onEnterStateCallback	= enemy.OnGotHit,
				}},
			{(int)EnemyActionState.Waiting,	new EnemyStateDef()
			{
					state					= (int)EnemyActionState.Waiting,
					forbiddenTransitions	= (int)EnemyActionState.Waiting | (int)EnemyActionState.Dying,
					duration				= -1.0f,
				}},
			{(int)EnemyActionState.RapidFireAttack,	new EnemyStateDef()
			{
					state					= (int)EnemyActionState.Waiting,
					forbiddenTransitions	= (int)EnemyActionState.RapidFireAttack | (int)EnemyActionState.Dying,
					duration				= -1.0f,
				}},				
			{(int)EnemyActionState.ChargeAttack,	new EnemyStateDef()
			{
					state					= (int)EnemyActionState.Waiting,
					forbiddenTransitions	= (int)EnemyActionState.ChargeAttack | (int)EnemyActionState.Dying,
					duration				= -1.0f,
				}},												
		};
	}
	#endregion

	/// <summary>
	/// Replaces the whole active set with the None flag and drops every pending timer without
	/// running any callback.
	/// </summary>
	public void Reset()
	{
		ClearStates((int)EnemyActionState.None);
	}
	
	public class EnemyStateDef : StateDef
	{
		public  EnterStateCallback									onEnterStateCallback;
	}
	
	public delegate IEnumerator EnterStateCallback();
	public override StateDef getStateDef(int state)	{ return this.enemyStateDefs[state]; }

	/// <summary>
	/// The enter coroutine starts only after the base class has accepted the state. A refused state
	/// therefore runs nothing, and a state with no callback still returns true.
	/// </summary>
	public bool AttemptSetState(EnemyActionState attemptState)
	{
		bool stateSet = base.AttemptSetState((int)attemptState);
		if(stateSet)
		{
			if(this.enemyStateDefs[(int)attemptState].onEnterStateCallback != null)
			{
				StartCoroutine(this.enemyStateDefs[(int)attemptState].onEnterStateCallback.Invoke());
			}
			return true;
		}
		return false;
	}
	
	public void AttemptEndState(EnemyActionState attemptState)				{ base.AttemptEndState((int)attemptState); }
	
	public bool InState(EnemyActionState checkState)						{ return base.InState((int)checkState); }

	/// <summary>
	/// The new form is entered before the old one is ended. If entry is refused, the current form
	/// stays active. None means "toggle to whichever form is not active".
	/// </summary>
	public void AttemptXform(EnemyActionState AttemptForm)
	{
		if(InState(EnemyActionState.RobotForm) && (AttemptForm == EnemyActionState.AltForm || AttemptForm == EnemyActionState.None))
		{
			if (AttemptSetState(EnemyActionState.AltForm))
			{
				AttemptEndState(EnemyActionState.RobotForm);
			}
		}
		else if(InState(EnemyActionState.AltForm))
		{
			if(AttemptForm == EnemyActionState.RobotForm || AttemptForm == EnemyActionState.None)
			{
				if (AttemptSetState(EnemyActionState.RobotForm))
				{
					AttemptEndState(EnemyActionState.AltForm);
				}
			}
		}
	}
}
