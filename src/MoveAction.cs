/*
 * Drives an enemy rigidbody toward per-axis targets. Each TranslationAction and the RotationAction
 * state what an axis is relative to (self, target, absolute, speed rules) and how it tweens.
 * MoveAction.Go binds the action to an enemy and a target, caches components, rolls random
 * offsets, caps axis rates by the Motor's speed, and calls Step(0) to snap Immediate axes. Each
 * later Step(dt) recomputes the destination, turns the offset into a clamped velocity change,
 * integrates gravity itself for bodies frozen in Y, turns toward the rotation target, and returns
 * true once the move is done.
 */
using UnityEngine;

/// <summary>
/// Shared per-axis settings: value is the target or offset, plusMinus the random spread,
/// valueOffset the jitter rolled from it, and tween how the axis moves.
/// </summary>
public class PropertyAction<T, S>
{
	public Relation relativeTo;
	public T value;
	public T plusMinus;
	public T valueOffset;
	
	public TweenMethod tween;
	
	public float maxChange;		// max change rate per movement frame
}

[System.Serializable]
public class TranslationAction : PropertyAction<float,float>
{
	public void Initialize()
	{
		// Rolls a uniform offset in [-plusMinus, plusMinus]; Step scales it like value, so
		// plusMinus 0.5 on x (scale 10) shifts the target by up to 5 units.
		valueOffset = Random.Range(-plusMinus,plusMinus);
	}
	
	/// <summary>
	/// Copies authored fields only; valueOffset stays at its default and is rolled again by
	/// Initialize when Go runs.
	/// </summary>
	public static TranslationAction DeepCopy(TranslationAction action) {
		return new TranslationAction {
					relativeTo = action.relativeTo,
					value = action.value,
					plusMinus = action.plusMinus,
					tween = action.tween,
					maxChange = action.maxChange
		};
	}
}

[System.Serializable]
public class RotationAction : PropertyAction<Vector3, Quaternion>
{
	/// <summary>
	/// Override relation and value, used only while the authored relativeTo is Unused; an authored
	/// relation always takes precedence.
	/// </summary>
	Relation relativeOverride;
	Vector3 valueOverride;
	
	public void Initialize()
	{
		// Go calls Initialize, which clears the override, so SetOverride or RotateTowards must
		// come after Go to have any effect.
		relativeOverride = Relation.Unused;
	}
	
	public static RotationAction DeepCopy(RotationAction action) {
		return new RotationAction {
					relativeTo = action.relativeTo,
					value = action.value,
					tween = action.tween,
					maxChange = action.maxChange
		};
	}
	
	public void SetOverride(Relation relative_, Vector3 value_)
	{
		relativeOverride = relative_;
		valueOverride = value_;
	}
	
	public Relation GetRelation()
	{
		if (relativeTo != Relation.Unused)
		{
			return relativeTo;
		}
		return relativeOverride;
	}
	
	public Vector3 GetValue()
	{
		if (relativeTo != Relation.Unused)
		{
			return value;
		}
		return valueOverride; 
	}
}


[System.Serializable]
public class MoveAction
{
	public bool debugOutput = false;
	
	GameObject gameObject;
	GameObject targetObject;
	
	float targetSpeedRobot;
	float targetSpeedAlt;
	
	/// <summary>
	/// The target's position and rotation, refreshed at the end of every Step.
	/// </summary>
	Place targetPlacePrev;
	Motor motor;
	
	public CharacterForm form = CharacterForm.NoChange;
	float curTime = 0f;
	public float maxDuration = 0f;
	public float minDuration = 0f; // keep doing this action for minimum of X
	public WeaponChoice weapon = WeaponChoice.None;
	public bool unbounded = false;
	public bool noGravity = false;
	
	/// <summary>
	/// Pose captured in Go; Self-relative destinations and the ease-in-out fraction are measured
	/// from it.
	/// </summary>
	Place startingPlace;
	Place destinationPlace;

	public TranslationAction xPosition;
	public TranslationAction yPosition;
	public TranslationAction zPosition;
	public RotationAction rotation;
	
	EnemyStateMachine stateMachine;
	EnemyAnimationController animController;

	int navigationInfo;
	float navigationGroundDistance;

	Mover mover;
	/// <summary>
	/// Completion threshold, used in Step both as a distance in units and as an angle in degrees.
	/// </summary>
	float offsetDoneLimit = 1.0f;

	/// <summary>
	/// Vertical speed integrated by hand in Step for bodies whose Y position is frozen; set by
	/// Jump.
	/// </summary>
	float yVelocity;
	
	public MoveActionCallback callback;
	
	/// <summary>
	/// Gives each user its own copy, since Go and Step write into the nested actions (maxChange,
	/// valueOffset); the callback and runtime bindings are not copied.
	/// </summary>
	public static MoveAction DeepCopy(MoveAction action) {
		return new MoveAction {
			debugOutput = action.debugOutput,
			form = action.form,
			maxDuration = action.maxDuration,
			minDuration = action.minDuration,
			weapon = action.weapon,
			unbounded = action.unbounded,
			noGravity = action.noGravity,
			xPosition = TranslationAction.DeepCopy(action.xPosition),
			yPosition = TranslationAction.DeepCopy(action.yPosition),
			zPosition = TranslationAction.DeepCopy(action.zPosition),
			rotation = RotationAction.DeepCopy(action.rotation)
        };
    }
	
	virtual public void Go(GameObject gameObjectIn, GameObject targetObjectIn = null)
	{
		if (targetObjectIn == null)
		{
			targetObjectIn = PlayerController.instance.gameObject;
		}
		
		
		// A null gameObjectIn keeps the object, target and components bound by an earlier Go.
		if (gameObjectIn != null)
		{
			gameObject = gameObjectIn;
			targetObject = targetObjectIn;
			motor = gameObject.GetComponent<Motor>();
			stateMachine = gameObject.GetComponent<EnemyStateMachine>();
			animController = gameObject.GetComponent<EnemyAnimationController>();
	
			targetPlacePrev = new Place(targetObject.transform);
			
	
		}

        // The player's move and car speeds are captured once here for the Maintain modes of the z
        // axis.
        PlayerMotor pm = targetObject.GetComponent<PlayerMotor>();
        if (pm)
        {
            targetSpeedRobot = pm.moveSpeed;
            targetSpeedAlt = pm.carSpeed;
        }
		
		
		mover = gameObject.GetComponent<Mover>();
		// A form change is requested only when the Mover allows transforming and the Actor
		// implements ITransformable.
		if (!mover.InhibitTransform())
		{
			if (form != CharacterForm.NoChange)
			{
				Actor actor = gameObject.GetComponent<Actor>();
				if (actor != null)
				{
					ITransformable transformable = actor as ITransformable;
					if (transformable != null)
					{
						transformable.TransformTo(form);	
					}
				}
			}
		}
		
		xPosition.Initialize();
		yPosition.Initialize();
		zPosition.Initialize();
		rotation.Initialize();
		// Each rate cap is clamped to the Motor's current speed, e.g. speed 6 turns maxChange 9
		// into 6; this writes into the action itself.
		xPosition.maxChange = Mathf.Clamp(xPosition.maxChange, -motor.Speed(), motor.Speed()); 
		yPosition.maxChange = Mathf.Clamp(yPosition.maxChange, -motor.Speed(), motor.Speed()); 
		zPosition.maxChange = Mathf.Clamp(zPosition.maxChange, -motor.Speed(), motor.Speed()); 
		
		// Unbounded movers put every collider, inactive children included, on the EnemyNoWalls
		// layer.
		SetLayerOnColliders(gameObject, (unbounded)? Constants.Layers.EnemyNoWalls : Constants.Layers.Enemy);
		
		curTime = 0f;
		
		startingPlace = new Place(gameObject.transform);
		destinationPlace = new Place();
		
		if (callback != null)
		{
			callback.Init();
		}
		// A zero step only applies Immediate axes and returns false, so the enemy snaps into place
		// before the first real Step.
		Step(0f);
	}
	
	/// <summary>
	/// Returns where one axis should be, with scale turning authored values into world units. Self
	/// gives start + (value + offset) * scale, e.g. start 2, value 0.5, offset 0.1 and scale 10
	/// give 8. Impulse, Unused, Speed, Maintain and any unlisted relation keep the current value,
	/// and so does Target when there is no target object.
	/// </summary>
	float GetTranslationDestination(PropertyAction<float,float> action, float scale, float curValue, float startValue, float targetValue)
	{
		float destination = curValue;
		
		if (action.tween == TweenMethod.Impulse)
		{
			return destination;
		}
		switch (action.relativeTo)
		{
		case Relation.Unused:
			destination = curValue;
			break;
		case Relation.Self:
			destination = startValue + action.value * scale + action.valueOffset * scale;
			break;
		case Relation.Target:
			if (targetObject != null)
			{
				destination = targetValue + action.value * scale + action.valueOffset * scale;
			}
			break;
		case Relation.Absolute:
			destination = action.value * scale + action.valueOffset * scale;
			break;
		case Relation.Speed:
			destination = curValue;
			break;
		case Relation.Maintain:
			destination = curValue;
			break;
		// Picks a point value*scale to the far side of the target, bounded to ±scale: with scale
		// 10, value 0.3, target 2 and current 1, destMin is -1 and destMax is 5, and since the
		// object is left of a positive target it goes to -1.
		case Relation.Avoid:
			if (targetObject != null)
			{
				float destMin = Mathf.Max(-1f * scale, Mathf.Min(curValue, targetValue - action.value* scale));
				float destMax = Mathf.Min(1f * scale, Mathf.Max(curValue, targetValue + action.value* scale));
				if (curValue < targetValue)
				{
					destination = (targetValue < 0f)? destMax : destMin;
				}
				else
				{
					destination = (targetValue > 0f)? destMin : destMax;
				}
			}
			break;

		}
		return destination;
	}
	
	/// <summary>
	/// Uses the effective relation and value, so an override applies when the authored relation is
	/// Unused; unlisted relations, and Target without a target object, give the identity rotation.
	/// </summary>
	Quaternion GetRotationDestination(RotationAction action, Quaternion startValue)
	{
		Quaternion destination = Quaternion.identity;
		Vector3 actionValue = action.GetValue();
		switch (action.GetRelation())
		{
		case Relation.Unused:
			destination = startValue;
			break;
		case Relation.Self:
			destination = startValue * Quaternion.Euler(actionValue);
			break;
		case Relation.Target:
			if (targetObject != null )
			{
				Vector3 targetPos = targetObject.transform.position;
				// The target is flattened to the mover's height so the look rotation only yaws.
				targetPos.y = gameObject.transform.position.y;
				Quaternion targetRot = Quaternion.LookRotation(targetPos-gameObject.transform.position);
				destination = targetRot * Quaternion.Euler(actionValue);
			}
			break;
		case Relation.Absolute:
			destination = Quaternion.Euler(actionValue);
			break;
		case Relation.Speed:
			destination = startValue;
			break;
		}
		return destination;
	}
	
	public virtual void Stop()
	{
		
	}
	
	// return true if we are done
	virtual public bool Step(float dt)
	{
		gameObject.rigidbody.useGravity = (noGravity)? false : true;				
		// Authored x values are multiplied by 10, y by 20 and z by 1 to get world offsets.
		destinationPlace.position.x = GetTranslationDestination(xPosition, 10f, gameObject.transform.position.x, startingPlace.position.x, (targetObject)?targetObject.transform.position.x : 0f);
		destinationPlace.position.y = GetTranslationDestination(yPosition, 20f, gameObject.transform.position.y, startingPlace.position.y, (targetObject)?targetObject.transform.position.y : 0f);
		destinationPlace.position.z = GetTranslationDestination(zPosition, 1f, gameObject.transform.position.z, startingPlace.position.z, (targetObject)?targetObject.transform.position.z : 0f);

		// Immediate axes are placed at the destination outright; their velocity change is zeroed
		// further down.
		if (xPosition.tween == TweenMethod.Immediate)
		{
			gameObject.transform.position = new Vector3(destinationPlace.position.x, gameObject.transform.position.y, gameObject.transform.position.z);
		}
		if (yPosition.tween == TweenMethod.Immediate)
		{
			gameObject.transform.position = new Vector3(gameObject.transform.position.x, destinationPlace.position.y, gameObject.transform.position.z);
		}
		if (zPosition.tween == TweenMethod.Immediate)
		{
			gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, destinationPlace.position.z);
		}

		if (dt == 0f)
		{
			return false;
		}
		
		
		Navigate();
	
		// An Impulse on y fires one jump, on the first step with positive dt while curTime is
		// still zero; the height is value plus offset, unscaled.
		if (yPosition.relativeTo != Relation.Unused && yPosition.tween == TweenMethod.Impulse && curTime == 0f)
		{
			Jump(yPosition.value + yPosition.valueOffset, true);
		}
		
		if (debugOutput)
		{
			Debug.Log("MoveAction.Step: cur=" + gameObject.transform.position + " start=" + startingPlace.position + " dest=" + destinationPlace.position + " vel=" + gameObject.rigidbody.velocity);
		}
		
		Vector3 offsetToDestination = destinationPlace.position - gameObject.transform.position;
		
		// Caps default to the Motor's lateral, flying and forward speeds; a positive maxChange
		// replaces the x and y caps but can only lower the z cap.
		Vector3 maxVelocity = new Vector3(motor.LateralSpeed(), motor.FlyingSpeed(), motor.Speed());
		if (xPosition.maxChange > 0f)
		{
			maxVelocity.x = xPosition.maxChange;
		}
		if (yPosition.maxChange > 0f)
		{
			maxVelocity.y = yPosition.maxChange;
		}
		if (zPosition.maxChange > 0f)
		{
			maxVelocity.z = Mathf.Min(zPosition.maxChange, maxVelocity.z);
		}
		
		// fake directional 
		float angleOffset = Mathf.Repeat(gameObject.transform.rotation.eulerAngles.y,360f);
		// A yaw between 90 and 270 degrees counts as facing back, so lateral velocity is mirrored,
		// then divided by 5 and clamped, e.g. x velocity 2.5 while facing 180 gives -0.5.
		bool flip = (angleOffset > 90f && angleOffset < 270f);
		float sign = (flip)? -1f : 1f;
		float directionalLateralVelocity = Mathf.Clamp(sign*gameObject.rigidbody.velocity.x/5f, -1f, 1f);
		
		animController.SetDirection(directionalLateralVelocity);
		
		
		// scale xposition speed by distance from destination.. but don't go too slow in the middle
		// (min move speed should help)
		if (xPosition.tween == TweenMethod.EaseInOut &&
			(xPosition.relativeTo == Relation.Self || xPosition.relativeTo == Relation.Absolute)
			)
		{
			// distanceFraction is 0 at the start and 1 at the destination; the scale stays 1 for
			// the first half, then falls linearly to 0.1, e.g. 0.75 gives 0.55.
			float totalDistance = destinationPlace.position.x - startingPlace.position.x;
			float distanceFraction = Mathf.Abs((gameObject.transform.position.x - startingPlace.position.x) / totalDistance); 
			float tFraction = Mathf.Clamp(1f - 0.9f*((distanceFraction-0.5f)/0.5f), 0.1f, 1f);
			
			float prevMaxX = maxVelocity.x;
			maxVelocity.x = maxVelocity.x * tFraction;
			if (debugOutput)
			{
				Debug.Log("MoveAction.Step: EASE t=" + distanceFraction + ", scale=" + tFraction + ", maxVelocityX=" + maxVelocity.x + " (max " + prevMaxX + ")");
			}
		}
		
		Vector3 desiredVelocity = Vector3.zero;
		if (dt > 0f)
		{
			// The velocity that would cover the whole offset in one step, capped per axis below.
			desiredVelocity = offsetToDestination/dt;
		}
		// With gravity on, vertical motion is left to physics and Jump.
		if (!noGravity)
		{
			desiredVelocity.y = 0f;
		}
		if (!mover.CanMoveLaterally(weapon))
		{
			desiredVelocity.x = 0f;
		}
		
		desiredVelocity.x = Mathf.Clamp(desiredVelocity.x, -maxVelocity.x, maxVelocity.x);
		desiredVelocity.y = Mathf.Clamp(desiredVelocity.y, -maxVelocity.y, maxVelocity.y);
		desiredVelocity.z = Mathf.Clamp(desiredVelocity.z, -maxVelocity.z, maxVelocity.z);
		
		if (zPosition.relativeTo == Relation.Speed)
		{
			// A value of -1 means full Motor speed, and any other value is capped by it, e.g.
			// value 3 with speed 6 gives 3.
			desiredVelocity.z = (zPosition.value == -1f)? motor.Speed() : Mathf.Min(motor.Speed(), zPosition.value);
		}
		if (zPosition.relativeTo == Relation.Maintain)
		{
			// Follows the player's current form each step, choosing between the speeds captured in
			// Go, plus value and offset; needs a PlayerMotor on the target.
			float targetSpeed = (targetObject.GetComponent<PlayerMotor>().CurrentForm() == CharacterForm.Standard) ? targetSpeedRobot : targetSpeedAlt;
			desiredVelocity.z = targetSpeed + zPosition.value + zPosition.valueOffset;
		}
		if (zPosition.relativeTo == Relation.MaintainRobot)
		{
			desiredVelocity.z = targetSpeedRobot + zPosition.value + zPosition.valueOffset;
		}
		if (zPosition.relativeTo == Relation.MaintainAlt)
		{
			desiredVelocity.z = targetSpeedAlt + zPosition.value + zPosition.valueOffset;
		}
		
		Vector3 deltaVelocity = desiredVelocity - gameObject.rigidbody.velocity;
		
		if (!noGravity)
		{
			deltaVelocity.y = 0f;
		}
		if (xPosition.tween == TweenMethod.Immediate)
		{
			deltaVelocity.x = 0f;
		}
		if (yPosition.tween == TweenMethod.Immediate)
		{
			deltaVelocity.y = 0f;
		}
		if (zPosition.tween == TweenMethod.Immediate)
		{
			deltaVelocity.z = 0f;
		}
        
		
	
		// Converted to local space so the caps act along the enemy's own axes: lateral and
		// vertical change at most 0.3 per step, forward change 10% of what is needed, e.g. 5
		// becomes 0.5.
		deltaVelocity = gameObject.transform.InverseTransformDirection(deltaVelocity);
		
		
		// clamp
		float deltaV = 0.3f
			;
		
		deltaVelocity.x = Mathf.Clamp(deltaVelocity.x, -deltaV, deltaV);
		deltaVelocity.y = Mathf.Clamp(deltaVelocity.y, -deltaV, deltaV);
		deltaVelocity.z *= 0.1f;
		deltaVelocity = gameObject.transform.TransformDirection(deltaVelocity);
		
		if (debugOutput)
		{
			Debug.Log("MoveAction.Step: offset=" + offsetToDestination + " (mag=" + offsetToDestination.magnitude + ") desiredVelocity=" + desiredVelocity + " deltaVelocity=" + deltaVelocity);
		}
		// VelocityChange ignores mass, so this is exactly the speed change applied this step.
		gameObject.rigidbody.AddForce(deltaVelocity, ForceMode.VelocityChange);
		
		// gravity for the Y constrained
		if (!noGravity && (gameObject.rigidbody.constraints & RigidbodyConstraints.FreezePositionY) == RigidbodyConstraints.FreezePositionY)
		{
			// Only bodies above y 0 are integrated, with gravity five times the physics setting;
			// on reaching or passing 0 they snap to 0, vertical speed resets and any Jump state is
			// ended.
			if (gameObject.transform.position.y > 0f)
			{
				yVelocity += Gravity()*Time.fixedDeltaTime;
				gameObject.transform.position += new Vector3(0f, yVelocity*Time.fixedDeltaTime, 0f);
				if (gameObject.transform.position.y <= 0f)
				{
					gameObject.transform.position += new Vector3(0f, -gameObject.transform.position.y, 0f);
					yVelocity = 0f;
					if (stateMachine && stateMachine.InState(EnemyActionState.Jump))
					{
						stateMachine.AttemptEndState(EnemyActionState.Jump);
					}
				}
			}
		}
		
		// A speed under 0.01 counts as standing still for animation.
		animController.SetStandStill((gameObject.rigidbody.velocity.magnitude < 0.01f));
		
		Quaternion addRotation = Quaternion.identity;
		if (rotation.GetRelation() != Relation.Unused)
		{
			destinationPlace.rotation = GetRotationDestination(rotation, startingPlace.rotation);
			
			Quaternion currentRotation = Quaternion.identity * gameObject.transform.rotation;
			Quaternion destRotation = Quaternion.identity * destinationPlace.rotation;
			// The rotation from the current pose to the destination, in local terms.
			addRotation = Quaternion.Inverse(currentRotation) * destRotation;
			if (rotation.tween != TweenMethod.Immediate)
			{
				// A zero maxChange is replaced by the Motor's turn speed and kept; a negative one
				// leaves the turn unlimited, and Immediate applies it whole. Otherwise the turn is
				// limited to maxChange degrees this step.
				if (rotation.maxChange == 0f)
				{
					rotation.maxChange = motor.TurnSpeed();
				}
				if (rotation.maxChange > 0f)
				{
                    addRotation = Quaternion.RotateTowards(Quaternion.identity, addRotation, rotation.maxChange);
				}
			}
			if (debugOutput)
			{
				Debug.Log("MoveAction.Step: rotation start=" + gameObject.transform.rotation + " dest=" + destinationPlace.rotation);
			}
		}
		
		gameObject.transform.rotation *= addRotation;
		
		// this can be used to set limb anim direction
		if (animController)
		{
			// Forward speed in the enemy's own frame drives the limb animation speed.
			Vector3 localV = gameObject.transform.InverseTransformDirection(gameObject.rigidbody.velocity);
            animController.SetAnimSpeed(localV.z);
		}
		
		targetPlacePrev.position = targetObject.transform.position;
		targetPlacePrev.rotation = targetObject.transform.rotation;
		
		bool stepComplete = false;
		
		curTime += dt;
		// Done when within offsetDoneLimit of the destination on all three axes and the remaining
		// turn is under that many degrees, once minDuration has passed; a callback returning false
		// vetoes this, but reaching maxDuration finishes regardless.
		if (offsetToDestination.magnitude < offsetDoneLimit && Quaternion.Angle(Quaternion.identity, addRotation) < offsetDoneLimit)
		{
			if (minDuration <= 0f || curTime >= minDuration)
			{
				stepComplete = true;
			}
		}
		
		if (callback != null && !callback.Step(dt))
		{
			stepComplete = false;
		}
		// finish?
		if (maxDuration > 0f && curTime >= maxDuration)
		{
			stepComplete = true; 
		}
		
		return stepComplete;
	}
	
	public float Gravity()
	{
		// Five times the physics gravity, e.g. -49.05 with Unity's default -9.81.
		return Physics.gravity.y*5.0f;
	}
	
	public void Jump(float howHigh, bool animate = true)
	{
		// Launch speed for a peak of howHigh under that gravity, v = sqrt(2gh), so 2 units gives
		// about 14.0; the 0.01 lift puts the body above 0, so Step's manual gravity starts
		// integrating.
		yVelocity = Mathf.Sqrt(2f*Mathf.Abs(Gravity())*howHigh);
		// set offground flag (maintain yvelocity)
		gameObject.transform.position += new Vector3(0f,0.01f,0f);
		
		if (animate && stateMachine)
		{
			stateMachine.AttemptSetState(EnemyActionState.Jump);
		}
	}
	
    public static void SetLayerOnColliders(GameObject obj, int layerNumber)
    {
      	var cols = obj.GetComponentsInChildren<Collider>(true);
      	foreach (var col in cols)
      	{
      		col.gameObject.layer = layerNumber;
      	}
    }
    
	public void SetNavigationInfo(int navigationInfoIn, float groundDistance)
	{
		navigationInfo = navigationInfoIn;
		navigationGroundDistance = groundDistance;
	}
	
	void Navigate()
	{
	}
	
	public WeaponChoice ActiveWeapon()
	{
		return weapon;
	}
	
	public void RotateTowards(float angle)
	{
		// Sets a yaw override in degrees that Step follows only while the authored rotation
		// relation is Unused and only if set after Go.
		rotation.SetOverride(Relation.Absolute, new Vector3(0f, angle, 0f));
	}
	
}
