/*
 * Turns touch-button callbacks and device tilt into player actions. The OnTransform, OnShoot and
 * OnShootEnd family only set hold flags. Update, once per unpaused frame, replays those flags as
 * state requests on the PlayerStateMachine. Dash and jump are requested straight away from their
 * callbacks. Tilt is read each frame and passed to PlayerController as horizontal speed. Start
 * caches PlayerController.instance, so that singleton must already exist.
 */
using UnityEngine;

public class InputController : MonoBehaviour 
{
	public static InputController instance;

	/// <summary>
	/// Tilt on the x axis that gives full speed. A reading of 0.25 or more maps to 1 after
	/// clamping.
	/// </summary>
	private float accelTriggerValue = 0.25f;
	/// <summary>
	/// Weight of the new reading against the previous one. At 1 the blend returns the raw reading
	/// unchanged.
	/// </summary>
	private float accelSmoothingFactor = 1f;
	
	private float prevTiltValue=0;
	private float prevDir;
	
	private Vector2 touchStartPosition;
	private TouchPhase currentTouchPhase;
	
	// Change these to modify swipe input sensitivity
	private Vector2 swipeDistance = new Vector2(0.15f,0.1f);
	private float swipeSensitivty = 1.5f;
	
	// time before hold input is registered for transform
	private float holdTime = 0.25f;
	
	// ignore our taps if a swipe is detected
	private bool swipeActionDetected = false;
	private bool tapActionDetected = true;
	
	// use accelerometer?
	public bool useAccelerometer;
	
	public PlayerActionState exitCarFormAction;
	public bool useTouchBaseControl = false;
	public TouchBaseControl touchBaseControl = null;
	
	/// <summary>
	/// One-shot flag set when transform is released. Update consumes it to apply exitCarFormAction
	/// once.
	/// </summary>
	private bool justExitedXform = false;
	private bool holdingXForm = false;
	private bool holdingShoot = false;
	
	private bool keyboardEnteredCarForm = false;

	private PlayerStateMachine playerStateMachine;
	private PlayerController playerController;
	
	//== MonoBehaviour interface ==

	public void Awake()
	{
		instance = this;
	}
	
	// Use this for initialization
	public void Start()
	{
		playerController = PlayerController.instance;
		playerStateMachine = playerController.GetComponent<PlayerStateMachine>();
		CrittercismAndroid.LeaveBreadcrumb("InputController Check playerStateMachine: " + playerStateMachine);
		
		prevTiltValue = Input.acceleration.x;
		
		currentTouchPhase = TouchPhase.Ended;
		
		useAccelerometer = true; 
	}
	
	// Update is called once per frame
	public void Update()
	{
		// While paused, nothing is requested, but the hold flags keep their values and take effect
		// on resume.
		if(Singleton<TimeScaler>.Instance.Paused())
			return;

		if(holdingXForm)
		{
			// Shooting is ended before entering car form. Lines below may request it again while
			// shoot is still held.
			playerStateMachine.AttemptEndState(PlayerActionState.Shooting);
			playerStateMachine.AttemptXform(PlayerActionState.CarForm);
		}
		else
		{
			if(justExitedXform)
			{
				playerStateMachine.AttemptSetState(exitCarFormAction);
				justExitedXform = false;
			}

			playerStateMachine.AttemptXform(PlayerActionState.RobotForm);
		}

		if(holdingShoot)
			playerStateMachine.AttemptSetState(PlayerActionState.Shooting);
		else
			playerStateMachine.AttemptEndState(PlayerActionState.Shooting);

		// Holding both buttons asks for AltShooting on top of the separate transform and shoot
		// requests.
		if (holdingXForm && holdingShoot) 
			playerStateMachine.AttemptSetState(PlayerActionState.AltShooting);
		else
			playerStateMachine.AttemptEndState(PlayerActionState.AltShooting);
		
		if(useAccelerometer)
		{
			CheckAccelerometer();
		}
	}
	
	private void CheckAccelerometer()
	{
		float inputTilt = Input.acceleration.x;

		float tiltDir = inputTilt - prevTiltValue > 0 ? 1 : -1;
		float sensitivity = Mathf.Abs(inputTilt - prevTiltValue);

		// A reversal of tilt direction smaller than 0.05 is ignored as jitter. It keeps the last
		// speed and leaves the stored previous values untouched.
		if (tiltDir != prevDir && sensitivity < 0.05f)
			return;

		inputTilt = inputTilt * accelSmoothingFactor + prevTiltValue * (1f - accelSmoothingFactor);

		// Example: a tilt of 0.1 gives 0.4, a tilt of -0.5 gives -2 and is clamped to -1.
		float accelValue = inputTilt / accelTriggerValue;
		
		accelValue = Mathf.Clamp(accelValue, -1, 1);
		playerController.SetHorizontalSpeed(accelValue);
		
		prevDir = inputTilt - prevTiltValue > 0 ? 1 : -1;
		prevTiltValue = inputTilt;
	}
	
	public void OnDash()
	{
		CrittercismAndroid.LeaveBreadcrumb("OnDash Check TimeScaler: " + Singleton<TimeScaler>.Instance);
		if(Singleton<TimeScaler>.Instance.Paused())
			return;

		CrittercismAndroid.LeaveBreadcrumb("OnDash Check playerStateMachine: " + playerStateMachine);
		// Both requests are always attempted. The state machine decides which one takes effect.
		playerStateMachine.AttemptSetState(PlayerActionState.Dash);
		playerStateMachine.AttemptSetState(PlayerActionState.AltMelee);
	}
	
	public void OnTransform()
	{
		holdingXForm = true;
	}

	public void OnTransformEnd()
	{
		holdingXForm = false;
		// Only flags change here. The exit action waits for the next unpaused Update.
		justExitedXform = true;
	}
	
	public void OnJump()
	{
		CrittercismAndroid.LeaveBreadcrumb("OnJump Check TimeScaler: " + Singleton<TimeScaler>.Instance);
		if(Singleton<TimeScaler>.Instance.Paused())
			return;

		CrittercismAndroid.LeaveBreadcrumb("OnJump Check playerStateMachine: " + playerStateMachine);
		// Shooting is ended before the jump is requested.
		playerStateMachine.AttemptEndState(PlayerActionState.Shooting);
		playerStateMachine.AttemptSetState(PlayerActionState.Jump);
	}
	
	public void OnShoot()
	{
		holdingShoot = true;
	}

	public void OnShootEnd()
	{
		holdingShoot = false;
	}
}
