/*
 * Drives one enemy from setup to death. Initialize reloads hit points, speed, drops, audio and
 * movement state from a data definition. After that, callers add entrance sequences, move
 * sequences and move events, and GetValidSpawnPoints then reads the entrance names. Each frame,
 * Update advances the path distance by motor speed and refreshes the health flashers. Collisions
 * and TakeDamage drive knockback, tumbling, effects and death, and death reaches Die either
 * directly or through a DeathBehavior callback. Weapon calls from animation and form changes from
 * the state machine are routed to the animation controller.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using ThriftDataModel;
using ZenleVia;

/// <summary>
/// Super class for all enemies.
/// </summary>
public class Enemy : Actor, ICacheable
{
	/// <summary>
	/// Source prefab given to Initialize; CacheKey hands it back as this instance's cache key.
	/// </summary>
	private GameObject prefab;
	/// <summary>
	/// Set true by Initialize and false when a hit brings HP to zero or below; TakeDamage ignores
	/// every hit while it is false.
	/// </summary>
	public bool isLive = false;
	/// <summary>
	/// Its distance grows each frame in Update by motor speed times frame time.
	/// </summary>
	public PathTraversalState traversalState;
	private float speed = 0.0f;
	protected Mover mover = null;
	protected EnemyStateMachine stateMachine = null;
	private EnemyAnimationController animController = null;
	private int enemyId = 0;
	private ThriftDataModel.Enemy enemyDef = null;
	private int damage = 0;
	public int Id {
		get {
			return enemyId;
		} 
		set {}
	}
	public int sparks = 0;
	public float nextSpawnDelay = 0;
	private DropData drops;
	public DropData Drops {
		get {
			return drops;
		}
	}
	/// <summary>
	/// Created on first AddEntranceSequence and cleared, not dropped, by Initialize; null or empty
	/// makes GetValidSpawnPoints return no points, and its first entry is the preferred entrance.
	/// </summary>
	private List<string> entranceSequenceNames = null;
	/// <summary>
	/// Set from the enemy definition in UpdateCombatParameters; CanFireWhileMoving reads it for
	/// every weapon choice except RangedOther, which uses canFireWhileMoving2 from the boss
	/// definition.
	/// </summary>
	private bool canFireWhileMoving = false;
	private bool canFireWhileMoving2 = false;
	/// <summary>
	/// Constraints as they stood in Awake, kept so Initialize can undo the FreezeRotation that Die
	/// applies.
	/// </summary>
	private RigidbodyConstraints origConstraints;
	private TumbleBehavior tumbleBehavior = null;
	/// <summary>
	/// Most recent hit accepted by TakeDamage; null until the first one.
	/// </summary>
	private AttackInfo lastAttack = null;
	public GameObject moveEventsObject = null;		// MoveEvents will seek out MoveEvent components in any of its children as a convenience
	public EnemyAudio enemyAudioOverride = null;
	/// <summary>
	/// Contact count per layer for every layer except Ground, Wall and Obstacle, raised on enter,
	/// lowered on exit and never left below zero.
	/// </summary>
	private Dictionary<int, int> collisions;

	public int idNum = 0;

    /// <summary>
    /// Hides Actor.Awake with new, so base.Awake is called explicitly first; InitStateDefs runs
    /// once here, while Initialize only resets the state machine.
    /// </summary>
    public new void Awake()
    {
        base.Awake();
		
		origConstraints = rigidbody.constraints;
		mover = GetComponent<Mover>();
		stateMachine = GetComponent<EnemyStateMachine>();
		stateMachine.InitStateDefs();
		animController = GetComponent<EnemyAnimationController>();
		tumbleBehavior = (TumbleBehavior)GetComponent<TumbleBehavior>();
		collisions = new Dictionary<int, int>();
		// Random.Range with int bounds excludes the maximum, so this yields 10000000 to 99999998.
		idNum = UnityEngine.Random.Range(10000000, 99999999);
    }
	
	// Start is called before the first frame update
	void Start()
	{
	}
	
	// OnEnable() is called before Start()
	void OnEnable()
	{
		// Re-enabling the object makes the flashers show the current HP ratio straight away.
		RefreshHealthFlashers();
	}
	
	public virtual void Initialize(GameObject prefabIn, int enemyIdIn, ThriftDataModel.Enemy enemyDefIn, EnemyAudio enemyAudioIn)
	{
		// Overload for enemies with no spark drops: all three counts are zero.
		Initialize(prefabIn, enemyIdIn, enemyDefIn, enemyAudioIn, 0, 0, 0);
	}
	
	/// <summary>
	/// Returns the enemy to a fresh live state by undoing what Die, tumbling and earlier modifier
	/// calls left behind, so AddEntranceSequence, AddMovementSequence and EnableMoveEvent must come
	/// after this call.
	/// </summary>
	public virtual void Initialize(GameObject prefabIn, int enemyIdIn, ThriftDataModel.Enemy enemyDefIn, EnemyAudio enemyAudioIn, int blueSparksIn, int greenSparksIn, int redSparksIn)
	{
		base.Initialize();
		prefab = prefabIn;
		enemyId = enemyIdIn;
		enemyDef = enemyDefIn;
		GenerateDropData(blueSparksIn, greenSparksIn, redSparksIn);
		animController.overrideLayerName = prefabIn.name;

		// An override set in the inspector wins; otherwise the first audio passed in is stored as
		// the override, so later Initialize calls keep that first audio and ignore enemyAudioIn.
		if (enemyAudioOverride != null)
			animController.enemyAudio = enemyAudioOverride;
		else
		{
			enemyAudioOverride = enemyAudioIn;
			animController.enemyAudio = enemyAudioIn;
		}
		// Undoes the FreezeRotation set by Die and any rotation left by a tumble.
		rigidbody.constraints = origConstraints;
		transform.rotation = Quaternion.identity;
		stateMachine.Reset();
		// Every form starts hidden with no weapon attached; TransformTo later picks which one
		// shows.
		foreach (CharacterFormInfo formInfo in characterForms)
		{
			formInfo.gameObject.SetActive(false);
			formInfo.AttachWeaponObject(null);
		}
		mover.ClearMoveSequences();
		if (entranceSequenceNames != null)
			entranceSequenceNames.Clear();

		// Every MoveEvent under moveEventsObject starts disabled; EnableMoveEvent and
		// EnableMoveEventFamily switch chosen ones back on.
		if (moveEventsObject != null)
		{
			MoveEvent[] events = moveEventsObject.GetComponentsInChildren<MoveEvent>();
			foreach (MoveEvent eventIter in events)
				eventIter.enabled = false;
		}
		
		maxHP = enemyDef.Hp;
		SetSpeeds((float)(enemyDef.LateralSpeed));
		isLive = true;
		// currentHP copies maxHP, so the final RefreshHealthFlashers reports full health.
		currentHP = maxHP;
		
		// Gives velocity back to the mover, which StartTumble switches off until OnTumbleEnd.
		mover.moverEnabled = true;

		RefreshHealthFlashers();
	}

	/// <summary>
	/// Builds a new DropData on each call, so counts from an earlier Initialize are not carried
	/// over.
	/// </summary>
	private void GenerateDropData(int blueSparks, int greenSparks, int redSparks)
	{
		drops = new DropData();
		drops.SetDropCount(CollectibleType.SparkBlue, blueSparks);
		drops.SetDropCount(CollectibleType.SparkGreen, greenSparks);
		drops.SetDropCount(CollectibleType.SparkRed, redSparks);
	}
	
	private void RefreshHealthFlashers()
	{
		// Skips only when maxHP is negative; otherwise every HealthFlasher in the children gets
		// currentHP divided by maxHP.
		if (maxHP < 0)
		{
			return;
		}
		
		HealthFlasher[] healthReferences = GetComponentsInChildren<HealthFlasher>();
		float healthPerc = currentHP / maxHP;
		foreach (HealthFlasher healthReference in healthReferences)
			healthReference.TriggerNewHealthLevel(healthPerc);
	}

	// Update is called once per frame
	public void Update()
	{
		// Example: a motor speed of 12 and a 0.02 s frame add 0.24 to the distance travelled.
		traversalState.distance += motor.Speed() * Time.deltaTime;

		RefreshHealthFlashers();
	}
	
	public float Speed()
	{
		return motor.Speed();
	}
	
	public void Die()
	{
		// Once the object is inactive, further calls, such as a DeathBehavior callback after an
		// earlier Die, do nothing.
		if (!gameObject.activeSelf)
			return;
		
		LogBehavior("Die");
		rigidbody.velocity = Vector3.zero;
		rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
		// Deactivation comes before the transform resets and the spawner notification, so
		// NotifyEnemyDeath already sees an inactive object.
		gameObject.SetActive(false);
		
		gameObject.layer = Constants.Layers.Enemy;
		transform.rotation = Quaternion.identity;
		transform.localScale = new Vector3(1, 1, 1);
		// Also stops the form-transition coroutines that OnEnterAltForm and OnEnterRobotForm
		// started on this component.
		StopAllCoroutines();
		EnemySpawner.instance.NotifyEnemyDeath(this);
	}

	public int GetMoveSequenceIndex(string moveSequenceName)
	{
		return mover.GetMoveSequenceIndex(moveSequenceName);
	}
	
	public bool IsMoveUnbounded()
	{
		return mover.IsMovementUnbounded();
	}
	
	// Shooting anim events. Query the current character form to find the right gun to use.
	public void TriggerUseRangedWeapon(EnemyWeaponRanged weapon = null)
	{
		// A null weapon or the current form's CMS weapon maps to the Primary slot, and any other
		// weapon maps to Secondary; the next four methods use the same rule.
		if (weapon == null || weapon == curFormInfo.CMSWeapon())
			animController.TriggerUseRangedWeapon(EnemyWeaponSlot.Primary);
		else
			animController.TriggerUseRangedWeapon(EnemyWeaponSlot.Secondary);
	}
	
	public void TriggerRaiseRangedWeapon(EnemyWeaponRanged weapon = null)
	{
		if (weapon == null || weapon == curFormInfo.CMSWeapon())
			animController.TriggerRaiseRangedWeapon(EnemyWeaponSlot.Primary);
		else
			animController.TriggerRaiseRangedWeapon(EnemyWeaponSlot.Secondary);
	}
	
	public void TriggerLowerRangedWeapon(EnemyWeaponRanged weapon = null)
	{
		if (weapon == null || weapon == curFormInfo.CMSWeapon())
			animController.TriggerLowerRangedWeapon(EnemyWeaponSlot.Primary);
		else
			animController.TriggerLowerRangedWeapon(EnemyWeaponSlot.Secondary);
	}
	
	/// <summary>
	/// audioType is passed through unchanged with the chosen slot.
	/// </summary>
	public void TriggerFireRangedWeapon(EnemyWeaponRanged weapon = null, EnemyAudio.RangedWeaponClip.AudioType audioType = EnemyAudio.RangedWeaponClip.AudioType.Main)
	{
		if (weapon == null || weapon == curFormInfo.CMSWeapon())
			animController.TriggerFireRangedWeapon(EnemyWeaponSlot.Primary, audioType);
		else
			animController.TriggerFireRangedWeapon(EnemyWeaponSlot.Secondary, audioType);
	}
	
	public void TriggerStopFiringRangedWeapon(EnemyWeaponRanged weapon = null, EnemyAudio.RangedWeaponClip.AudioType audioType = EnemyAudio.RangedWeaponClip.AudioType.Main)
	{
		if (weapon == null || weapon == curFormInfo.CMSWeapon())
			animController.TriggerStopFiringRangedWeapon(EnemyWeaponSlot.Primary, audioType);
		else
			animController.TriggerStopFiringRangedWeapon(EnemyWeaponSlot.Secondary, audioType);
	}
	
	private void OnCollisionEnter(Collision collision)
	{
		// Enemies are allowed to collide with obstacles and fall down so they can get thrown around.
		if (collision.gameObject.layer == Constants.Layers.Ground)
			rigidbody.AddForce(new Vector3(0, -rigidbody.velocity.y, 0), ForceMode.VelocityChange);	// Immediately stop all vertical velocity when you land.
		
		// ObstacleAmbient contacts break obstacles and play the collision effect here, and unlike
		// Obstacle contacts they are also counted in collisions below.
		if (collision.gameObject.layer == Constants.Layers.Obstacle || collision.gameObject.layer == Constants.Layers.ObstacleAmbient)
		{
			// Find the ZenleVia.Obstacle script
			Transform t = collision.transform;
			Obstacle obstacle = t.GetComponent<Obstacle>();
			// Climbs from the collided transform to the first ancestor carrying an Obstacle;
			// reaching the root without one leaves obstacle null, which OnHitObstacle ignores.
			while (!obstacle && t.parent) {
				t = t.parent;
				obstacle = t.GetComponent<Obstacle>();
			}

			OnHitObstacle(obstacle);
			
			// Particles for colliding with obstacles are on a separate transform to avoid conflicts with skidmarks.
			// Find it by spelunking the hierarchy.
			DamageVFX vfx = ((Transform)animController.botAnimator.transform.parent).GetComponent<DamageVFX>();
			if (vfx != null)
				vfx.TriggerDamageType(DamageType.ObjectCollision);
		}
		// Ground, Wall and Obstacle are never counted, so NumCollisionsWithLayer returns 0 for
		// them.
		if (collision.gameObject.layer != Constants.Layers.Ground && collision.gameObject.layer != Constants.Layers.Wall && collision.gameObject.layer != Constants.Layers.Obstacle)
		{
			// The first contact on a layer adds the key with count 1, and later contacts increment
			// it.
			if (!collisions.ContainsKey(collision.gameObject.layer))
				collisions.Add(collision.gameObject.layer, 1);
			else
				collisions[collision.gameObject.layer]++;
		}
	}
	
	private void OnCollisionExit(Collision collision)
	{
		if (collision.gameObject.layer != Constants.Layers.Ground && collision.gameObject.layer != Constants.Layers.Wall && collision.gameObject.layer != Constants.Layers.Obstacle)
		{
			// An exit with no recorded enter only logs a warning and adds no key.
			if (!collisions.ContainsKey(collision.gameObject.layer))
			{
				Debug.LogWarning("Unmatched OnCollisionExit for layer " + collision.gameObject.layer);
			}
			else
			{
				collisions[collision.gameObject.layer]--;
				// The count is clamped back to zero after the warning, so it never stays negative.
				if (collisions[collision.gameObject.layer] < 0)
				{
					Debug.LogWarning("Unmatched OnCollisionExit for layer " + collision.gameObject.layer);
					collisions[collision.gameObject.layer] = 0;
				}
			}
		}
	}
	
	/// <summary>
	/// A layer that was never entered returns 0.
	/// </summary>
	public int NumCollisionsWithLayer(int layer)
	{
		if (collisions.ContainsKey(layer))
			return collisions[layer];
		else
			return 0;
	}
	
	private void OnHitObstacle(Obstacle obstacle)
	{
		if (obstacle != null)
		{
			// We may hit multiple obstacles in a single frame. Obstacle takes care of making sure we only spawn one
			// set of broken obstacles per collision.
			LogBehavior("Hit obstacle");
			obstacle.Break(transform);
		}
	}

	private void StartTumble(Quaternion restoreRotation)
	{
		// The currentHP check stops a killing hit from starting a tumble; without a TumbleBehavior
		// nothing happens.
		if (tumbleBehavior != null && currentHP > 0)	// Don't restore rotation if we are dead
		{
			LogBehavior("Start tumbling");
			mover.moverEnabled = false;	// Yield control of velocity to the physics system
			SetActiveWeapon(WeaponChoice.NoFire);
			// OnTumbleEnd is passed as the completion callback so the mover regains control of
			// velocity.
			tumbleBehavior.StartTumble(OnTumbleEnd, restoreRotation);
		}
	}
	
	private void OnTumbleEnd()
	{
		if (mover != null)
		{
			LogBehavior("Stop tumbling");
			mover.moverEnabled = true;	// Restore control of velocity after tumbling is done
		}	
	}

	/// <summary>
	/// HP drops and the flashers refresh first; then the kill test runs, effects and knockback are
	/// applied, and death is handled last, after which isLive stays false until the next
	/// Initialize.
	/// </summary>
	public override void TakeDamage(AttackInfo damage, GameObject sourceObject, Collision collision = null)
	{
		if (!isLive)
			return;
		
		LogBehavior("TakeDamage type=" + damage.damageType + " amt=" + damage.damageAmount + " vec=" + damage.targetVector);
		animController.TriggerDamage();
		lastAttack = damage;
		currentHP -= damage.damageAmount;
		RefreshHealthFlashers();
		// True when this hit takes a live enemy to zero HP or below; for example, 10 HP hit for 15
		// leaves -5 and gives true. It selects the death effect, the forward launch and the death
		// flow below.
		bool wasAlive = (currentHP <= 0) && isLive;
		
		if (damage.damageType == DamageSourceType.Melee) {
			Singleton<TimeScaler>.Instance.AddTimeScale("melee", Singleton<TimeScaler>.Instance.meleeScale, Singleton<TimeScaler>.Instance.meleeDuration);
			animController.TriggerKnockBack();
		}
		else if (damage.damageType == DamageSourceType.Dino)
			animController.TriggerKnockBack();

		// Only the vector's magnitude is read later, so any non-zero replacement makes the
		// knockback block run; the modified attack is then passed to EnemyKilled.
		if (wasAlive && damage.targetVector.magnitude == 0f) {
			// Killing attacks without a direction send the enemy flying forward
			damage.targetVector = Vector3.forward * 100f + Vector3.up * 10f;
		}
		
		// Handle particles.
		// Particles are attached to separate transforms to avoid conflicts with skidmarks.
		// Find it by spelunking the hierarchy.
		DamageVFX vfx = ((Transform)animController.botAnimator.transform.parent).GetComponent<DamageVFX>();
		if (vfx != null)
		{
			if (wasAlive)
				vfx.TriggerDamageType(DamageType.Died);				
			else if (damage.damageType == DamageSourceType.Melee) {
				vfx.TriggerDamageType(DamageType.Damage);
				vfx.TriggerDamageType(DamageType.DamageMelee);
			}
			else if (damage.damageType == DamageSourceType.Dino) {
				vfx.TriggerDamageType(DamageType.Damage);
				vfx.TriggerDamageType(DamageType.DamageDino);
			}
			else {
				vfx.TriggerDamageType(DamageType.Damage);
				vfx.TriggerDamageType(DamageType.DamageRanged);
			}
		}

		if (damage.targetVector.magnitude != 0f)
		{
			// Calculate a force to apply to the enemy so it gets knocked back
			Vector3 forceVector = transform.position - sourceObject.transform.position; // Direction away from the force. 0 angle = to the right (+X). Rises counterclockwise.
			
			float angle = Mathf.Atan2(forceVector.z, forceVector.x); // The angle away from the force.
			angle = angle * 0.5f + Mathf.PI * 0.25f; // Change it a bit so their arms are less likely to hit you as they fly by.
			angle = Mathf.Clamp(angle, Mathf.PI * 0.25f, Mathf.PI * 0.75f); // No more than 45deg to either side.
			
			// Worked cases: with the enemy straight ahead of the source along +z, atan2 gives
			// PI/2, which stays PI/2, so x = 0 and z = 1. With the enemy to the +x side, 0 becomes
			// PI/4, giving x and z of about 0.707. To the -x side, PI becomes 3PI/4 with x about
			// -0.707. Straight behind, -PI/2 becomes 0 and clamps to PI/4.
			float x = Mathf.Cos(angle);
			float y = 1.0f;
			float z = Mathf.Sin(angle);
			float mag = 20.0f;
			float yMag = 0.0f;
			float zMag = 50.0f;
			// yMag is 0, so the y part cancels the current vertical velocity; with VelocityChange
			// and a KnockBackScalar of 1 the new velocity is exactly (20x, 0, 50z), for example
			// (0, 0, 50) straight ahead.
			Vector3 desiredVel = (new Vector3(x * mag, y * yMag, z * zMag)) - rigidbody.velocity;
			desiredVel *= damage.KnockBackScalar;
			
			rigidbody.AddForce(desiredVel, ForceMode.VelocityChange);
			// The rotation held before the knockback is passed to the tumble as restoreRotation.
			StartTumble(transform.rotation);
		}
		
		if (wasAlive)
		{
			isLive = false;
			animController.TriggerDie();
			// The kill is reported before either death path starts.
			Singleton<EventObserver>.Instance.EnemyKilled(this, damage, sourceObject, collision);

			DeathBehavior deathScript = GetComponent<DeathBehavior>();
			// With a DeathBehavior, weapons stop and Die runs only when the behavior calls back;
			// without one, Die runs at once.
			if (deathScript != null)
			{
				// Death behavior overwrites this enemy's default death
				LogBehavior("Dying");
				SetActiveWeapon(WeaponChoice.NoFire);
				deathScript.StartDeath(Die);
			}
			else
				Die();
		}
	
		if (tumbleBehavior == null || !tumbleBehavior.IsTumbling())
			animController.TriggerHitReact();
	}

	public AttackInfo GetLastAttack()
	{
		return lastAttack;
	}

	//
	// ICacheable
	//

	public GameObject CacheKey()
	{
		// Returns the prefab from the last Initialize; null before the first call.
		return prefab;
	}
	
	//
	// Behavior
	//
	
	public void RunMoveSequence(MoveSequence moveSequence)
	{
		LogBehavior("Entrance move sequence '" + moveSequence.name + "' (Enemy)");
		mover.Go(moveSequence);
	}
	
	/// <summary>
	/// Packs six forward sphere casts into navInfo bits: three lanes (centre, and 2.5 to each side
	/// since sphereRadius*2 is 2.5) at heights 1.25 and 3.75, each starting 2 units behind the
	/// enemy and reaching 30 units.
	/// </summary>
	private void Navigate()
	{
		// Determine which axis we can cross from current position and how far it is until we hit something.
		float sphereRadius = 1.25f;
		float rayDist = 30;
		int navInfo = 0;
		
		Vector3 downPos = transform.position;
		downPos.z -= 2;	// So the back bits of the body can't swing too far back
		downPos.y = sphereRadius;	// Bottom of ray shouldn't go into the ground, unless down visibility is desired
		// Example: at x = 9 the lanes are 9, 6.5 and 10, the right lane being clamped from 11.5.
		downPos.x = Mathf.Clamp(transform.position.x, -10, 10);	// Center of ray should stay in bounds

		Debug.DrawRay(downPos, Vector3.forward * rayDist, Color.white, Time.deltaTime);
		RaycastHit outHit;
		if (Physics.SphereCast(downPos, sphereRadius, Vector3.forward, out outHit, rayDist, Constants.LayerMasks.Obstacle))
			navInfo |= (int)NavigationInfo.IsBlockedResOneForward;

		downPos.x = Mathf.Clamp(transform.position.x - sphereRadius*2, -10, 10);
		Debug.DrawRay(downPos, Vector3.forward * rayDist, Color.white, Time.deltaTime);
		RaycastHit outHit2;
		if (Physics.SphereCast(downPos, sphereRadius, Vector3.forward, out outHit2, rayDist, Constants.LayerMasks.Obstacle))
			navInfo |= (int)NavigationInfo.IsBlockedResOneStepLeft;
		
		downPos.x = Mathf.Clamp(transform.position.x + sphereRadius*2, -10, 10);
		Debug.DrawRay(downPos, Vector3.forward * rayDist, Color.white, Time.deltaTime);
		if (Physics.SphereCast(downPos, sphereRadius, Vector3.forward, out outHit2, rayDist, Constants.LayerMasks.Obstacle))
			navInfo |= (int)NavigationInfo.IsBlockedResOneStepRight;

		// Define a second ray above enemy to determine the height they can jump to.
		downPos.y = sphereRadius*3;	// Elevate start of ray
		downPos.x = Mathf.Clamp(transform.position.x, -10, 10);
		Debug.DrawRay(downPos, Vector3.forward * rayDist, Color.white, Time.deltaTime);
		if (Physics.SphereCast(downPos, sphereRadius, Vector3.forward, out outHit, rayDist, Constants.LayerMasks.Obstacle))
			navInfo |= (int)NavigationInfo.IsBlockedResTwoForward;
		
		downPos.x = Mathf.Clamp(transform.position.x - sphereRadius*2, -10, 10);
		Debug.DrawRay(downPos, Vector3.forward * rayDist, Color.white, Time.deltaTime);
		if (Physics.SphereCast(downPos, sphereRadius, Vector3.forward, out outHit, rayDist, Constants.LayerMasks.Obstacle))
			navInfo |= (int)NavigationInfo.IsBlockedResTwoStepLeft;
		
		downPos.x = Mathf.Clamp(transform.position.x + sphereRadius*2, -10, 10);
		Debug.DrawRay(downPos, Vector3.forward * rayDist, Color.white, Time.deltaTime);
		if (Physics.SphereCast(downPos, sphereRadius, Vector3.forward, out outHit, rayDist, Constants.LayerMasks.Obstacle))
			navInfo |= (int)NavigationInfo.IsBlockedResTwoStepRight;

		// outHit is overwritten by each cast that uses it, so the distance passed comes from the
		// last one, the upper right lane.
		mover.SetNavigationInfo(navInfo, outHit.distance);
    }

	//
	// EnemyStateMachine callbacks
	//
	
	public override void TransformTo(CharacterForm formIn)
	{
		// Robot maps to TransformingToRobot, and every other form maps to TransformingToAlt.
		EnemyActionState transformActionState = (formIn == CharacterForm.Robot) ? EnemyActionState.TransformingToRobot : EnemyActionState.TransformingToAlt;
		// In neither RobotForm nor AltForm the state is set directly; otherwise the state machine
		// is asked to transform from the current form.
		if (!stateMachine.InState(EnemyActionState.RobotForm) && !stateMachine.InState(EnemyActionState.AltForm))
		{
			// It's our first time to become a form. Set that action state immediately
			stateMachine.AttemptSetState(transformActionState);
		}
		else
		{
			// Attempt to transition to the new action state immediately
			stateMachine.AttemptXform(transformActionState);
		}
		
		SkidMarks skidmarks = GetComponent<SkidMarks>();
		// Skid marks are on only in Alt form.
		if (skidmarks)
			skidmarks.enableSkidMarks = formIn == CharacterForm.Alt;
		
		base.TransformTo(formIn);
	}

	public IEnumerator OnJump()
	{
		yield return null;
	}
		
	public IEnumerator OnEnterAltForm()
	{		
		stateMachine.AttemptSetState(EnemyActionState.Transforming);
		// While CurrentForm() is NoChange, the enter and exit animations are run immediately.
		bool immediate = CurrentForm() == CharacterForm.NoChange;
		// Every form gets a coroutine: the Alt form enters and all others exit.
		foreach (CharacterFormInfo formInfo in characterForms)
		{
			if (formInfo.form == CharacterForm.Alt)
				StartCoroutine(animController.AltTransformEnter(formInfo.gameObject, immediate));
			else
				StartCoroutine(animController.RobotTransformExit(formInfo.gameObject, immediate));
		}
			
		yield return null;
	}
	
	public IEnumerator OnEnterRobotForm()
	{
		stateMachine.AttemptSetState(EnemyActionState.Transforming);
		bool immediate = CurrentForm() == CharacterForm.NoChange;
		bool foundAlt = false;
		foreach (CharacterFormInfo formInfo in characterForms)
		{
			if (formInfo.form == CharacterForm.Robot)
				StartCoroutine(animController.RobotTransformEnter(formInfo.gameObject, immediate));
			else
			{
				foundAlt = true;	// We may have multiple alt forms for FP enemies, but we're just checking to see if we're even entering transformation state or not
				StartCoroutine(animController.AltTransformExit(formInfo.gameObject, immediate));
			}
		}
		
		if (!foundAlt)
			stateMachine.AttemptEndState(EnemyActionState.Transforming);	// No alt form == there is no "exit" notification so the movement will not get finished. Do that ourselves
			
		yield return null;
	}

	public IEnumerator OnGotHit()
	{
		yield return null;
	}

	// Hook for temporary debug output
	public void LogBehavior(string str)
	{
	}

	//
	// Modifier interface used while the enemy is initializing
	//

	public void AddEntranceSequence(string sequenceName)
	{
		LogBehavior("Adding entrance sequence '" + sequenceName + "'");
		if (entranceSequenceNames == null)
			entranceSequenceNames = new List<string>();
		entranceSequenceNames.Add(sequenceName);
	}
	
	public void AddMovementSequence(MoveSequence moveSequence)
	{
		LogBehavior("Adding move sequence '" + moveSequence.name + "'");
        mover.AddMovementSequence(moveSequence);
	}
	
	public MoveEvent EnableMoveEvent(string moveEventName)
	{
		LogBehavior("Enabling move event '" + moveEventName + "'");
		// Matches the exact name; with no match, GetMoveEvent logs an error and returns null.
		MoveEvent toRet = GetMoveEvent<MoveEvent>(moveEventName);
		toRet.enabled = true;
		return toRet;
	}
	
	public void EnableMoveEventFamily(string moveEventNameRoot)
	{
		LogBehavior("Enabling move event family '" + moveEventNameRoot + "'");
		// Searches every child of this enemy, not only those under moveEventsObject.
		MoveEvent[] events = GetComponentsInChildren<MoveEvent>();
		foreach (MoveEvent eventIter in events) {
			// IndexOf returning 0 means the name starts with the root: root "dash" enables "dash"
			// and "dashLeft" but not "airdash".
			if (eventIter.eventName.IndexOf(moveEventNameRoot) == 0) {
				eventIter.enabled = true;
			}
		}
	}
	
	public T GetMoveEvent<T>(string eventName) where T : MoveEvent
	{
		// Returns the first child whose name matches; as T gives null if that event is not a T,
		// and the search does not continue.
		MoveEvent[] events = GetComponentsInChildren<MoveEvent>();
		foreach (MoveEvent eventIter in events)
			if (eventIter.eventName == eventName)
				return eventIter as T;
	
        Debug.LogError("Could not find move event '" + eventName + "'");
		return null;
	}
	
	//
	// End modifier interface
	//
	
	public List<EnemySpawnPoint> GetValidSpawnPoints(List<EntranceMoveSequence> moveEntrances)
	{
		// Two passes over unused points: the first accepts only points for the first entrance
		// name; the second runs only if the first found none and accepts any entrance name. Each
		// point needs a matching EntranceMoveSequence that passes the distance checks.
		List<EnemySpawnPoint> unusedSpawnPoints = PathManager.instance.AllUnusedSpawnPoints();
		List<EnemySpawnPoint> allowedSpawnPoints = new List<EnemySpawnPoint>();
		
		if (entranceSequenceNames == null || entranceSequenceNames.Count == 0)
		{
			return allowedSpawnPoints;
		}
		
		float playerZ = PlayerController.instance.transform.position.z;
		float camZ = CameraManager.instance.camera.transform.position.z;
		// The nearer of the camera far clip and the path horizon; for example, 500 and 300 give
		// 300.
		float farHorizon = Mathf.Min(CameraManager.instance.camera.farClipPlane, PathManager.instance.farHorizon);
		
		foreach (EnemySpawnPoint point in unusedSpawnPoints)
		{
			float pointZ = point.transform.position.z;
			
			if (point.moveSequence == entranceSequenceNames[0])
			{
				foreach (EntranceMoveSequence moveEntrance in moveEntrances)
				{
					if (moveEntrance.name == point.moveSequence)
					{
						bool validPoint = true;
						
						// An infinite minimum requires the point to be at least farHorizon past
						// the camera: with camZ -10 and farHorizon 300, pointZ 280 (290 ahead)
						// fails. Otherwise the point must be at least minDistanceToSpawn ahead of
						// the player.
						if (moveEntrance.minDistanceToSpawn == float.PositiveInfinity)
						{
							// Make sure the spawn point is at least out of view
							if (pointZ - camZ < farHorizon)
								validPoint = false;
						}
						else if (pointZ - playerZ < moveEntrance.minDistanceToSpawn)
						{
							validPoint = false;
						}
						
						// A finite maximum caps the distance ahead of the player: with playerZ 0,
						// minimum 40 and maximum 100, z 60 passes while 30 and 120 fail.
						if (moveEntrance.maxDistanceToSpawn != float.PositiveInfinity && pointZ - playerZ > moveEntrance.maxDistanceToSpawn)
						{
							validPoint = false;
						}
						
						if (validPoint)
						{
							allowedSpawnPoints.Add(point);
							// Stops at the first passing entrance, so a point is added once in
							// this pass.
							break;
						}
					}
				}
			}
		}
		
		// Same checks as above, but a point may match any entrance name.
		if (allowedSpawnPoints.Count == 0)
		{
			// Try a different (non-ideal) spawn point for this enemy, it was too close to the player
			foreach (EnemySpawnPoint point in unusedSpawnPoints)
			{
				float pointZ = point.transform.position.z;

				foreach (string seqName in entranceSequenceNames)
				{
					if (point.moveSequence == seqName)
					{
						foreach (EntranceMoveSequence moveEntrance in moveEntrances)
						{
							if (moveEntrance.name == point.moveSequence)
							{
								bool validPoint = true;
								
								if (moveEntrance.minDistanceToSpawn == float.PositiveInfinity)
								{
									// Make sure the spawn point is at least out of view
									if (pointZ - camZ < farHorizon)
										validPoint = false;
								}
								else if (pointZ - playerZ < moveEntrance.minDistanceToSpawn)
								{
									validPoint = false;
								}
								
								if (moveEntrance.maxDistanceToSpawn != float.PositiveInfinity && pointZ - playerZ > moveEntrance.maxDistanceToSpawn)
								{
									validPoint = false;
								}
								
								if (validPoint)
								{
									allowedSpawnPoints.Add(point);
									break;
								}
							}
						}
					}
				}
			}
		}
		return allowedSpawnPoints;
	}
	
	public void UpdateCombatParameters(ThriftDataModel.Enemy enemyDef, ThriftDataModel.Boss bossDef)
	{
		// The enemyDef parameter hides the field of the same name; only the argument is read here.
		canFireWhileMoving = enemyDef.FireMovement;
		foreach (CharacterFormInfo formInfo in characterForms)
		{
			EnemyWeaponRanged cmsWeapon = formInfo.CMSWeapon();
			if (cmsWeapon != null)
			{
				// fireRate holds the reciprocal of RateOfFire; for example, 4 becomes 0.25.
				cmsWeapon.fireRate = 1f / (float)enemyDef.RateOfFire;
				cmsWeapon.attackTime = (float)enemyDef.LengthOfAttack;
				cmsWeapon.coolDownTime = (float)enemyDef.FrequencyOfAttack;
				cmsWeapon.tellTime = (float)enemyDef.WarningDuration;
				cmsWeapon.SetDamage((float)enemyDef.DpRanged);
			}
			
			// Only melee behaviours receive the melee damage value.
			foreach(CombatBehavior combat in formInfo.combatBehaviors) {
				CombatBehaviorMelee melee = combat as CombatBehaviorMelee;
				if ( melee ) {
					melee.SetDamage((float)enemyDef.DpMelee);
				}
			}
			
			// Boss values apply only when bossDef is given; otherwise canFireWhileMoving2 keeps
			// its previous value and secondary weapons are left untouched.
			if (bossDef != null)
			{
				canFireWhileMoving2 = bossDef.FireMovement2;
				EnemyWeaponRanged secondaryWeapon = formInfo.secondaryWeapon;
				if (secondaryWeapon != null && bossDef != null)
				{
					secondaryWeapon.fireRate = 1f / (float)bossDef.RateOfFire2;
					secondaryWeapon.attackTime = (float)bossDef.LengthOfAttack2;
					secondaryWeapon.coolDownTime = (float)bossDef.FrequencyOfAttack2;
					secondaryWeapon.tellTime = (float)bossDef.WarningDuration2;
					secondaryWeapon.SetDamage((float)bossDef.DpRanged2);
				}
			}
		}
	}
	
	public bool CanFireWhileMoving(WeaponChoice weaponChoice)
	{
		return weaponChoice == WeaponChoice.RangedOther ? canFireWhileMoving2 : canFireWhileMoving;
	}
	
	public void SetSpeeds(float lateralSpeed)
	{
		// Motor is looked up on every call; with no Motor, the speed is not applied.
		Motor motor = GetComponent<Motor>();
		if (motor != null)
		{
			motor.lateralSpeed = lateralSpeed;
		}
	}

	//
	// Boss Flags
	//

	public bool IsBoss()
	{
		// Reads the definition from the last Initialize; enemyDef is null before then.
		return enemyDef.IsBoss;
	}
	
	//
	// Music overrides
	//
	
	public virtual AudioClip GetMusicClip() { return null; }
}
