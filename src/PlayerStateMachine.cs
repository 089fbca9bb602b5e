/*
 * Defines the player's action states and their transition rules, then wraps the integer-flag
 * StateMachine with PlayerActionState overloads. InitStateDefs builds the table and registers
 * OnEnterState and OnExitState as the base delegates, so every accepted entry or exit starts the
 * matching PlayerController coroutine. AttemptXform toggles between the robot and car forms. After
 * each switch to robot form, Update keeps further transforms blocked for a short time before
 * running the base timer logic.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class PlayerStateMachine : StateMachine
{
	/// <summary>
	/// This OR-combined mask lets InState test for either attack in a single call.
	/// </summary>
	public static PlayerActionState PlayerActionState_AllAttacks = PlayerActionState.MeleeAttack | 
																   PlayerActionState.DashAttack;

	public Dictionary<int, PlayerStateDef>		playerStateDefs;

	#region StartingStateDefinitions
	/// <summary>
	/// Must run before any other call, because getStateDef and both delegate handlers index
	/// playerStateDefs.
	/// </summary>
	public void InitStateDefs()
	{
		PlayerController playerController = GetComponent<PlayerController>();
		
		// For example, Jumping forbids Jumping, Dying and CarForm, so a jump is refused in car
		// form. Firing and AltMelee set no forbidden flags and are always accepted. For
		// AltShooting, int.MaxValue XOR the three allowed flags sets every non-sign bit except
		// Alive, Grounded and CarForm, so it is refused whenever any other state is active. Each
		// delay state clamps its configured duration to at least 0.001. A zero or negative value
		// would add no timer, and the state would then never end on its own.
		playerStateDefs = new Dictionary<int, PlayerStateDef>()
		{
			{(int)PlayerActionState.Alive,	new PlayerStateDef()
			{
					state					= (int)PlayerActionState.Alive,
					forbiddenTransitions	= (int)PlayerActionState.Alive | (int)PlayerActionState.Dying,
					duration				= -1.0f,
				}},		
			{(int)PlayerActionState.Dying,	new PlayerStateDef()
			{
					state					= (int)PlayerActionState.Dying,
					duration				= -1.0f,
				}},			
			{(int)PlayerActionState.Jumping,	new PlayerStateDef()
			{
					state					= (int)PlayerActionState.Jumping,
					forbiddenTransitions	= (int)PlayerActionState.Jumping |
											  (int)PlayerActionState.Dying |
											  (int)PlayerActionState.CarForm,
					duration				= -1.0f,
					onEnterStateCallback	= playerController.OnJump,
				}},																					
			{(int)PlayerActionState.Grounded,	new PlayerStateDef()
			{
					state					= (int)PlayerActionState.Grounded,
					forbiddenTransitions	= (int)PlayerActionState.Grounded | (int)PlayerActionState.Dying,
					duration				= -1.0f,
				}},		
			{(int)PlayerActionState.MeleeAttack,	new PlayerStateDef()
			{
					state					= (int)PlayerActionState.MeleeAttack,
					forbiddenTransitions	= (int)PlayerActionState.Dying | (int)PlayerActionState.DashAttack,
					duration				= -1.0f,
					onEnterStateCallback	= playerController.OnAttackRam,
				}},		
			{(int)PlayerActionState.CarForm,	new PlayerStateDef()
			{
					state					= (int)PlayerActionState.CarForm,
					forbiddenTransitions	= (int)PlayerActionState.CarForm |
											  (int)PlayerActionState.Dying|
											  (int)PlayerActionState.AltToMelee|
											  (int)PlayerActionState.XFormingTo|
											  (int)PlayerActionState.XFormingToCar|
											  (int)PlayerActionState.Firing,
					duration				= -1.0f,
					onEnterStateCallback	= playerController.OnEnterCarForm,
				}},			
			{(int)PlayerActionState.RobotForm,	new PlayerStateDef()
			{
					state					= (int)PlayerActionState.RobotForm,
					forbiddenTransitions	= (int)PlayerActionState.RobotForm |
											  (int)PlayerActionState.Dying|
											  (int)PlayerActionState.XFormingTo|
											  (int)PlayerActionState.Firing,
					duration				= -1.0f,
					onEnterStateCallback	= playerController.OnEnterRobotForm,
				}},	
			{(int)PlayerActionState.DamageLocked,	new PlayerStateDef()
			{
					state					= (int)PlayerActionState.DamageLocked,
					forbiddenTransitions	= (int)PlayerActionState.DamageLocked |
											  (int)PlayerActionState.Dying |
											  (int)PlayerActionState.Dash |
											  (int)PlayerActionState.DashAttack,
					duration				= 0.7f,
					onEnterStateCallback	= null,
				}},		
			{(int)PlayerActionState.Dash,	new PlayerStateDef()
			{
					state					= (int)PlayerActionState.Dash,
					forbiddenTransitions	= (int)PlayerActionState.Jumping |
											  (int)PlayerActionState.Dying |
											  (int)PlayerActionState.CarForm |
											  (int)PlayerActionState.Dash |
											  (int)PlayerActionState.DashAttack|
											  (int)PlayerActionState.RoadRage|
											  (int)PlayerActionState.XFormingToCar,
					duration				= -1.0f,
					onEnterStateCallback	= playerController.OnDash,
				}},	
			{(int)PlayerActionState.DashAttack,	new PlayerStateDef()
			{
					state					= (int)PlayerActionState.DashAttack,
					forbiddenTransitions	= (int)PlayerActionState.Dying,
					duration				= 0.7f,
					onEnterStateCallback	= playerController.OnAttackDash,
					onExitStateCallback		= playerController.OnAttackDashEnd,
				}},	
			{(int)PlayerActionState.RapidShooting,	new PlayerStateDef()
			{
					state					= (int)PlayerActionState.RapidShooting,
					forbiddenTransitions	= (int)PlayerActionState.RapidShooting | (int)PlayerActionState.Dying,
					duration				= 1.0f,
				}},	
			{(int)PlayerActionState.RoadRage,	new PlayerStateDef()
			{
					state					= (int)PlayerActionState.RoadRage,
					forbiddenTransitions	= (int)PlayerActionState.Dying | (int)PlayerActionState.RoadRage,
					duration				= -1.0f,
					onEnterStateCallback	= playerController.OnEnterRoadRage,
				}},				
			{(int)PlayerActionState.AltToMelee,	new PlayerStateDef()
			{
					state					= (int)PlayerActionState.AltToMelee,
					forbiddenTransitions	= (int)PlayerActionState.Dying |
											  (int)PlayerActionState.DashAttack |
											  (int)PlayerActionState.RoadRage |
											  (int)PlayerActionState.AltToMelee |
											  (int)PlayerActionState.XFormingToCar,
					duration				= -1.0f,
					onEnterStateCallback	= playerController.OnAltToMelee,
				}},					
			{(int)PlayerActionState.XFormingTo,	new PlayerStateDef()
			{
					state					= (int)PlayerActionState.XFormingTo,
					forbiddenTransitions	= (int)PlayerActionState.XFormingTo | (int)PlayerActionState.Dying,
					duration				= -1.0f,
					onEnterStateCallback	= playerController.OnEnterTransforming,
				}},					
			{(int)PlayerActionState.XFormingToCar,	new PlayerStateDef()
			{
					state					= (int)PlayerActionState.XFormingToCar,
					forbiddenTransitions	= (int)PlayerActionState.XFormingToCar | (int)PlayerActionState.Dying,
					duration				= 0.75f,
				}},					
			{(int)PlayerActionState.Firing,	new PlayerStateDef()
			{
					state					= (int)PlayerActionState.Firing,
					duration				= -1.0f,
				}},					
			{(int)PlayerActionState.DashAttackShootDelay,	new PlayerStateDef()
			{
					state					= (int)PlayerActionState.DashAttackShootDelay,
					forbiddenTransitions	= (int)PlayerActionState.DashAttackShootDelay | (int)PlayerActionState.Dying,
					duration				= (Singleton<DataModelManager>.Instance.DataModel.Config.DashAttackShootDelay > 0
												? (float)Singleton<DataModelManager>.Instance.DataModel.Config.DashAttackShootDelay
												: 0.001f),
				}},				
			{(int)PlayerActionState.DashShootDelay,	new PlayerStateDef()
			{
					state					= (int)PlayerActionState.DashShootDelay,
					forbiddenTransitions	= (int)PlayerActionState.DashShootDelay | (int)PlayerActionState.Dying,
					duration				= (Singleton<DataModelManager>.Instance.DataModel.Config.DashShootDelay > 0
											   ? (float)Singleton<DataModelManager>.Instance.DataModel.Config.DashShootDelay
											   : 0.001f),
				}},			
			{(int)PlayerActionState.Shooting,	new PlayerStateDef()
			{
					state					= (int)PlayerActionState.Shooting,
					forbiddenTransitions	= (int)PlayerActionState.Jumping |
											  (int)PlayerActionState.Dying |
											  (int)PlayerActionState.CarForm |
											  (int)PlayerActionState.Dash,
					duration				= -1.0f,
				}},				
			{(int)PlayerActionState.AltMelee,	new PlayerStateDef()
			{
					state					= (int)PlayerActionState.AltMelee,
					duration				= -1.0f,
					onEnterStateCallback	= playerController.OnAltMeleeAttack,
				}},	
			{(int)PlayerActionState.AltShooting,	new PlayerStateDef()
			{
					state					= (int)PlayerActionState.AltShooting,
					forbiddenTransitions	= int.MaxValue ^ ((int)PlayerActionState.Alive | (int)PlayerActionState.Grounded | (int)PlayerActionState.CarForm),
					duration				= -1.0f,
					onEnterStateCallback	= playerController.OnAltShootingBegin,
					onExitStateCallback		= playerController.OnAltShootingEnd,
				}},																		
		};
		// Uses the two-argument Init, which leaves the base dictionary unset. This is why
		// getStateDef is overridden to read playerStateDefs.
		Init(OnEnterState, OnExitState);
	}
	#endregion

	/// <summary>
	/// Resets the active set to exactly CarForm and discards all timers. No exit callbacks run for
	/// states that were active.
	/// </summary>
	public void Reset()
	{
		ClearStates((int)PlayerActionState.CarForm);
	}
	
	public override StateDef getStateDef(int state)	{ return this.playerStateDefs[state]; }
	/// <summary>
	/// Attempts to set state.
	/// </summary>
	/// <returns><c>true</c>, if play state set, <c>false</c> otherwise.</returns>
	/// <param name="attemptState">The new state to set to.</param>
	public bool AttemptSetState(PlayerActionState attemptState)
	{
		return base.AttemptSetState((int)attemptState);
	}
	
	public void AttemptEndState(PlayerActionState attemptState)
	{
		base.AttemptEndState((int)attemptState);
	}
	
	public bool InState(PlayerActionState state)
	{
		return base.InState((int)state);
	}

	public class PlayerStateDef : StateDef
	{
		public  EnterStateCallback									onEnterStateCallback;
		public  ExitStateCallback									onExitStateCallback;
	}
	
	public delegate IEnumerator EnterStateCallback();
	public delegate IEnumerator ExitStateCallback();

	/// <summary>
	/// Called by the base EnterState after the flag is set. It starts the state's enter coroutine,
	/// if one is defined.
	/// </summary>
	public void OnEnterState(int state)
	{
		if(playerStateDefs[state].onEnterStateCallback != null)
		{
			StartCoroutine(playerStateDefs[state].onEnterStateCallback.Invoke());
		}
	}

	/// <summary>
	/// Called by the base ExitState after the flag is cleared. Only DashAttack and AltShooting
	/// define exit callbacks in this table.
	/// </summary>
	public void OnExitState(int state)
	{
		if(playerStateDefs[state].onExitStateCallback != null)
		{
			StartCoroutine(playerStateDefs[state].onExitStateCallback.Invoke());
		}
	}
	
	public bool debugStateTransitions;

	/// <summary>
	/// blockXForm stops robot-to-car switches until blockXFormCurrentTime reaches blockXFormTime
	/// seconds, counted from the last car-to-robot switch.
	/// </summary>
	bool blockXForm;
	float blockXFormCurrentTime;
	float blockXFormTime = 0.7f;
	
	/// <summary>
	/// Returns true only when a form actually changed. The target form is entered before the old
	/// one ends, so a refused entry leaves the player in the current form. None means "toggle".
	/// </summary>
	public bool AttemptXform(PlayerActionState AttemptForm)
	{
		// The robot-to-car path is the only one that checks blockXForm.
		if(InState(PlayerActionState.RobotForm) && (AttemptForm == PlayerActionState.CarForm || AttemptForm == PlayerActionState.None) && !blockXForm)
		{
			if (AttemptSetState(PlayerActionState.CarForm))
			{
				AttemptEndState(PlayerActionState.RobotForm);
				return true;
			}
		}
		else if(InState(PlayerActionState.CarForm))
		{
			if(AttemptForm == PlayerActionState.RobotForm || AttemptForm == PlayerActionState.None)
			{
				if (AttemptSetState(PlayerActionState.RobotForm))
				{
					AttemptEndState(PlayerActionState.CarForm);
					// Starts the cooldown, so the player cannot switch straight back to car form.
					// For example, after switching at time 0, the next switch to car form succeeds
					// only once about 0.7 seconds of frame time has accumulated.
					BlockXForm();
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Only an inactive block restarts the clock, so repeated calls do not extend a running
	/// cooldown.
	/// </summary>
	void BlockXForm()
	{
		if (!blockXForm)
		{
			blockXForm = true;
			blockXFormCurrentTime = 0;
		}
	}
	
	public override void Update ()
	{
		// The counter keeps growing even while unblocked. BlockXForm resets it to zero when a new
		// cooldown begins.
		blockXFormCurrentTime += Time.deltaTime;
		
		if (blockXFormCurrentTime >= blockXFormTime)
		{
			blockXForm = false;
		}
		
		// The base Update must still run, because it expires timed states such as DamageLocked and
		// DashAttack.
		base.Update ();
	}
}
