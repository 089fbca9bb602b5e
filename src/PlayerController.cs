/*
 * Runs the player actor's combat, damage and movement-intent logic on top of the sibling
 * components that the attributes require. Initialize caches those components, derives every stat
 * from the character and gear, and must run before anything else, because the cached references
 * start as null. After that, the state machine starts the coroutine handlers such as OnDash,
 * OnAttackDashEnd, OnEnterRoadRage and OnAltMeleeAttack, which sweep probes with SeekTarget and
 * hit what they find through DealDamage. targetObjects holds the current sweep's hits, and
 * alreadyTargetedObjects remembers who was already damaged in the running attack. TakeDamage
 * handles incoming hits and opens the revive popup when HP runs out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Unity adds these components automatically, so the GetComponent calls in Initialize can find each
/// of them on this object.
/// </summary>
[RequireComponent(typeof(PlayerStateMachine))]
[RequireComponent(typeof(PlayerShootBehavior))]
[RequireComponent(typeof(PlayerAnimationController))]
[RequireComponent(typeof(ComboController))]
[RequireComponent(typeof(PlayerCollectiblesHandler))]
[RequireComponent(typeof(PlayerMotor))]
public class PlayerController : Actor
{
	/// <summary>
	/// Set in Awake, so the last player to wake wins; ResumeGameAfterDying and Die reach the UI and
	/// HP through this reference.
	/// </summary>
	public static PlayerController instance = null;
	
	public bool tireSquealOnObstacleImpact = false;
	public ParticleSystem damageVfx = null;
	public ParticleSystem heavyDamageVfx = null;
	/// <summary>
	/// Fraction of maxHP used as a warning threshold: with 0.3 and maxHP 100, a hit that takes HP
	/// from 35 to 25 crosses 30 and triggers the full damage effect instead of a pulse.
	/// </summary>
	public float heavyDamageRatio;
	public float minHeavyDamageEmissionRate;
	public float maxHeavyDamageEmissionRate;
	[HideInInspector] public ParticleSystem heavyDamageVfxInstance = null;
	
	/// <summary>
	/// Passed to the transformer in Initialize, and also gates the probe tinting: green when
	/// SeekTarget hits, half-transparent white when reset.
	/// </summary>
	public bool debugShowAttackVolumes = true;
	
	public GameObject playerTransformerNode = null;
	public Transform DashOffsetNode = null;
	[HideInInspector] public PlayerTransformer playerTransformer = null;
	
	public float nightmareAttackDist;
	/// <summary>
	/// Overwritten in Initialize with the per-character value from the data model, so an Inspector
	/// value does not survive Initialize.
	/// </summary>
	public float dashDuration;
	
	public int roadRageRate;
	/// <summary>
	/// Seconds that OnEnterRoadRage keeps the ram probe live while the player stays in car form.
	/// </summary>
	public float roadRageDuration;
	
	// Melee Attack Stats
	public AttackInfo ramDamageData = null;
	/// <summary>
	/// Damage amounts for these are filled in Initialize. The objects are shared and have fields
	/// changed in place, so DealDamage clones them before handing them to a target.
	/// </summary>
	public AttackInfo dashDamageData = null;
	public AttackInfo critDashDamageData = null;
	/// <summary>
	/// Target x position in world units; SetDestHorizontalPos gets a normalised value and
	/// multiplies it by 10.
	/// </summary>
	[HideInInspector] public float destHorizontalPos = 0.0f;
	private float currDashTime = 0.0f;
	/// <summary>
	/// Steering impulse kept within -6 to 6 by SetDestHorizontalPos and SetHorizontalSpeed.
	/// </summary>
	[HideInInspector] public float rotImpulse = 0.0f;

	// Debug State Vars
	[HideInInspector] public Vector3 prevPosition = Vector3.zero;

	// PlayerStats
	private float meleeCritChance = 0;
	/// <summary>
	/// Crit and luck chances are percentages compared against random rolls, so 25 means about one
	/// roll in four.
	/// </summary>
	private float rangeCritChance = 0;
	private float sparkLuck = 0;
	private float bonusHeal = 0;
	/// <summary>
	/// A value of 1 makes OnHitObstacle skip the crash reaction (forced robot form, CrashThru,
	/// DashDelay and shake).
	/// </summary>
	private int obstacleBehavior = 0;
	
	// Private/Cached References
	private Transform thisTransform = null;
	private PlayerMotor playerMotor = null;
	private PlayerStateMachine stateMachine = null;
	private PlayerCollectiblesHandler collectiblesHandler = null;
	private ComboController comboController = null;
	private PlayerAnimationController animController = null;
	private PlayerShootBehavior shootBehavior = null;
	/// <summary>
	/// Full-deflection sideways speed; SetHorizontalSpeed scales it by the absolute input.
	/// </summary>
	private float horizontalSpeedMagnitude = 0.0f;

	/// <summary>
	/// Found among the children and may be null, so the form handlers check it before use.
	/// </summary>
	private SkidMarksPlayer			skidMarks;
	
	public UIController uiController = null;
	public PlayerStateAudioController audioController = null;
	
	// AltMelee Attack
	public  HashSet<Actor> targetObjects = new HashSet<Actor>();
	/// <summary>
	/// Actors already damaged in the current attack; it is cleared when a dash, road rage or fire
	/// burst starts, so each of these can hit an actor only once.
	/// </summary>
	public HashSet<Actor> alreadyTargetedObjects = new HashSet<Actor>(); 

	/// <summary>
	/// True only for an attack started by OnAltToMelee and reset by OnDash; OnAttackDashEnd reads
	/// it to scale damage and add the slow-motion effect.
	/// </summary>
	private bool altToMeleeAttack = false;
	private float altToMeleeDamageScale = 1.0f;
	
	/// <summary>
	/// Set in Initialize; it decides whether the ram probe object is active.
	/// </summary>
	private bool canAltMelee = false;
	
	// AltRanged Attack
	private bool canAltRanged = false;
	private AttackInfo altRangedDamageData;
	/// <summary>
	/// Loop flag for the DealFireDamage coroutine; StartDealFireDamage checks it so that only one
	/// such coroutine runs at a time.
	/// </summary>
	private bool isAltShooting = false;
	private float altRangedDamageAmount = 0.0f;

	/// <summary>
	/// Hides Actor.Awake with new, and calls it first so the base setup runs before the static
	/// instance is published.
	/// </summary>
	public new void Awake() {
		base.Awake();
		instance = this;
	}
	
	/// <summary>
	/// Step order matters: components are cached first, state definitions are built before Reset
	/// uses the state machine, maxHP is computed before Reset copies it into currentHP, and the
	/// motor speeds are set before CalculateDeceleration reads them.
	/// </summary>
	public void Initialize(PlayerTransformer playerTransformer, GameObject meleeWeaponPrefab, GameObject rangedWeaponPrefab, ThriftDataModel.DataModel dataModel, ThriftProtocol.Character character, ThriftProtocol.MeleeWeapon meleeWeapon, ThriftProtocol.RangedWeapon rangedWeapon, ThriftProtocol.Armor armor) {
		thisTransform = transform;
		playerMotor = GetComponent<PlayerMotor>();
		stateMachine = GetComponent<PlayerStateMachine>();
		collectiblesHandler = GetComponent<PlayerCollectiblesHandler>();
		comboController = GetComponent<ComboController>();
		animController = GetComponent<PlayerAnimationController>();
		shootBehavior = GetComponent<PlayerShootBehavior>();
		skidMarks = GetComponentInChildren<SkidMarksPlayer>();

		stateMachine.InitStateDefs();
		
		PlayerInventory.GearSet gearSet = new PlayerInventory.GearSet(meleeWeapon, rangedWeapon, armor);
		maxHP = PlayerInventory.GetMaxHP(character, gearSet);
		
		meleeCritChance = PlayerInventory.GetMeleeCritChance(character, gearSet);
		rangeCritChance = PlayerInventory.GetRangedCritChance(character, gearSet);
		sparkLuck = PlayerInventory.GetLuckySparkChance(character, gearSet);
		
		obstacleBehavior = Singleton<DataModelManager>.Instance.DataModel.ObstacleBehaviorForCharacterId(character.DefinitionId);
		dashDuration = (float)Singleton<DataModelManager>.Instance.DataModel.DashDurationForCharacterId(character.DefinitionId);
		
		dashDamageData.damageAmount = PlayerInventory.GetMeleeDamageAmount(character, meleeWeapon);
		// Crit dash damage is the normal dash damage times the config multiplier, so 20 with a
		// multiplier of 1.5 gives 30.
		critDashDamageData.damageAmount = dashDamageData.damageAmount * (float)Singleton<DataModelManager>.Instance.DataModel.Config.CritMeleeMultiplier;
		// Ram damage is the per-character alt-melee base scaled by the character's DpMelee.
		ramDamageData.damageAmount = Singleton<DataModelManager>.Instance.DataModel.AltMeleeDamageForCharacterId(character.DefinitionId) * character.DpMelee;
		
		shootBehavior.fireRate = PlayerInventory.GetRateOfFire(rangedWeapon, dataModel);
		shootBehavior.critChance = rangeCritChance;
		
		// Puts the state machine, HP, lane and combo into their starting values, now that maxHP is
		// known.
		Reset();
		
		altToMeleeDamageScale = Singleton<DataModelManager>.Instance.DataModel.GetAltToMeleeFactorForCharacterId(character.DefinitionId);

		this.playerTransformer = playerTransformer;
		playerTransformer.ShowAttackVolumes = debugShowAttackVolumes;
		// The weapon prefabs are attached to the robot body through its placement manager.
		playerTransformer.RobotNode.GetComponent<CharacterWeaponPlacementManager>().Initialize(meleeWeaponPrefab, rangedWeaponPrefab);

		playerTransformer.gunController.overrideDamage = PlayerInventory.GetRangedDamageAmount(character, rangedWeapon);

		playerMotor.moveSpeed = PlayerInventory.GetMoveSpeed(character, dataModel);
		playerMotor.carSpeed = PlayerInventory.GetCarSpeed(character, dataModel);
		playerMotor.carAcceleration = PlayerInventory.GetCarAcceleration(character, dataModel);
		horizontalSpeedMagnitude = PlayerInventory.GetHorizontalSpeed(character, dataModel);
		playerMotor.CalculateDeceleration();
		
		shootBehavior.Init(playerTransformer);
		animController.Init(playerTransformer, character, meleeWeapon, rangedWeapon);
		
		// The car and robot collectors get the same pickup radius, so the reach for pickups does
		// not change with form.
		playerTransformer.carCollectorCollider.radius = PlayerInventory.GetPickupRadius(character, dataModel);
		playerTransformer.robotCollectorCollider.radius = PlayerInventory.GetPickupRadius(character, dataModel);
		
		// Alt Melee Setup
		canAltMelee = true;
		Singleton<DataModelManager>.Instance.DataModel.AltMeleeAttackEnabledForCharacterId(character.DefinitionId);

		playerTransformer.RamProbe.gameObject.SetActive(canAltMelee);

		// Alt Ranged Setup
		canAltRanged = true;
		Singleton<DataModelManager>.Instance.DataModel.AltRangedAttackEnabledForCharacterId(character.DefinitionId);
		// Built fresh on each Initialize: Dino-type damage equal to the character's alt-ranged
		// base times DpRanged, aimed straight forward.
		altRangedDamageData = new AttackInfo
		{
			damageType = DamageSourceType.Dino,
			damageAmount = Singleton<DataModelManager>.Instance.DataModel.AltRangedDamageForCharacterId(character.DefinitionId) * character.DpRanged,
			targetVector = Vector3.forward,
		};
	}

	/// <summary>
	/// Returns the player to a fresh start: state machine reset, full HP, centre lane and zero
	/// combo. It needs the references cached by Initialize.
	/// </summary>
	public void Reset() {
		stateMachine.Reset();

		currentHP = maxHP;
		destHorizontalPos = 0.0f;
		
		comboController.ResetComboCount();
	}
	
	/// <summary>
	/// Unlike Reset, this only refills HP and clears the on-screen damage effect; it is used when
	/// resuming after the revive popup.
	/// </summary>
	public void ResetHP() {
		currentHP = maxHP;
		DamageUI.instance.StopDamageEffect();
	}
	
	/// <summary>
	/// Runs while in AttackRam, a state that OnEnterRoadRage sets whenever the ram probe finds
	/// something. It damages each new target once, then waits 0.3 s before ending the state.
	/// </summary>
	public IEnumerator OnAttackRam() {
		// Check all targets only once per damage attempt
		targetObjects.ExceptWith(alreadyTargetedObjects);
		
		foreach(var targetObject in targetObjects) {
			// The knockback vector is only filled when it is zero and is stored on the shared
			// data, so later rams keep it. With currSpeed 10 it becomes (0, 9, 20).
			if(ramDamageData.targetVector.magnitude == 0.0f) {
				ramDamageData.targetVector = new Vector3(0.0f, 9.0f, playerMotor.currSpeed * 2.0f);
			}
			DealDamage(ramDamageData, targetObject, false);
		}
		
		// Remember this to ensure we don't damage it twice
		alreadyTargetedObjects.UnionWith(targetObjects);
		targetObjects.Clear();
		
		// Holds the AttackRam state for 0.3 s after the hit before the probe tint is reset and the
		// state ends.
		yield return new WaitForSeconds(0.3f);

		if(debugShowAttackVolumes) {
			playerTransformer.RamProbe.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
		}
		
		stateMachine.AttemptEndState(PlayerActionState.AttackRam);
	}

	/// <summary>
	/// Moves the sweep's hits into alreadyTargetedObjects, then steers toward one of them each
	/// frame until AttackDash ends (see OnDashDamagePoint) or no targets remain, and then heads
	/// back to the centre lane.
	/// </summary>
	public IEnumerator OnAttackDash() {
		alreadyTargetedObjects.UnionWith(targetObjects);
		targetObjects.Clear();

		while (stateMachine.InState(PlayerActionState.AttackDash) && alreadyTargetedObjects.Count > 0) {
			
			// The break after one pass means only the first element of the set is followed, and
			// HashSet order is not defined.
			foreach(Actor target in alreadyTargetedObjects) {
				stateMachine.AttemptEndState(PlayerActionState.SlideLeft);
				stateMachine.AttemptEndState(PlayerActionState.SlideRight);
				
				// The offset keeps the player 1.5 units on its own side of the target: with the
				// target at x 4 and the player at 0, the destination is 2.5. The division by 10
				// matches the scaling in SetDestHorizontalPos.
				float targetOffset = (target.transform.position.x < thisTransform.position.x) ? 1.5f : -1.5f;
				SetDestHorizontalPos((target.transform.position.x + targetOffset)/10.0f);
				break;
			}
			yield return null;
		}
		
		SetDestHorizontalPos(0.0f);
		
		stateMachine.AttemptEndState(PlayerActionState.SlideLeft);
		stateMachine.AttemptEndState(PlayerActionState.SlideRight);
		
		yield return null;
	}
	
	/// <summary>
	/// Ending AttackDash here also stops the steering loop in OnAttackDash.
	/// </summary>
	public void OnDashDamagePoint() {
		stateMachine.AttemptEndState(PlayerActionState.AttackDash);
	}
	
	/// <summary>
	/// Resolves the dash hit with a forward-probe sweep. Each target separately rolls for a crit,
	/// and alt-to-melee hits can be scaled up. Both target sets are then cleared and a shoot delay
	/// starts.
	/// </summary>
	public IEnumerator OnAttackDashEnd() {
		if(debugShowAttackVolumes) {
			playerTransformer.ForwardProbe.gameObject.SetActive(true);
			playerTransformer.ForwardProbe.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
		}
		
		targetObjects.Clear();

		if (SeekTarget(playerTransformer.ForwardProbe)) {
			// show TimeScale effect
			if (altToMeleeAttack)
				Singleton<TimeScaler>.Instance.AddTimeScale("playermelee", Singleton<TimeScaler>.Instance.meleeScale * 0.5f, 0.75f);
			foreach(var targetObject in targetObjects) {
				AttackInfo dataToUse = Random.Range(0.0f, 100.0f) <= meleeCritChance ? critDashDamageData : dashDamageData;
				float damageOrig = dataToUse.damageAmount;
				float altToMeleeDamageScaleCur = (altToMeleeAttack ? altToMeleeDamageScale : 1.0f);
				// Mathf.Clamp with the scale as both the value and the upper bound amounts to
				// max(scale, 1), so the scale can raise damage but never lower it: 20 with 1.5
				// gives 30.
				dataToUse.damageAmount *= Mathf.Clamp(altToMeleeDamageScaleCur, 1.0f, altToMeleeDamageScaleCur);
				if(dataToUse.targetVector.magnitude == 0.0f) {
					// A zero knockback vector is replaced by an upward launch of 18 with forward
					// speed equal to the dash speed, and the vector is kept on the shared data
					// afterwards.
					dataToUse.targetVector = new Vector3(0.0f, 18.0f, playerMotor.dashSpeed);
				}
				DealDamage(dataToUse, targetObject, true);
				// The amount is restored because the AttackInfo is shared and the multiplication
				// above changed it in place.
				dataToUse.damageAmount = damageOrig;
			}
		}
		targetObjects.Clear();
		alreadyTargetedObjects.Clear();
		
		//delay shoot after dash attack
		stateMachine.AttemptSetState(PlayerActionState.DashAtkShootDelay);

		yield return null;

		if(debugShowAttackVolumes) {
			playerTransformer.ForwardProbe.gameObject.SetActive(false);
		}
		
		yield return null;
	}
	
	/// <summary>
	/// Picks the swing side from the mean bearing of the targets in the ram probe. Atan2(z, x)
	/// gives 90 degrees for a target straight ahead, so a mean above 90 means the targets are
	/// mostly to the left. A target at relative (-1, 0, 1) gives 135, so the swing goes left.
	/// </summary>
	public IEnumerator OnAltMeleeAttack() {
		bool left;
		if (SeekTarget(playerTransformer.RamProbe)) {
			float avg = 0.0f;
			foreach(Actor targetObject in targetObjects) {
				Vector3 diff = (targetObject.transform.position - transform.position);
				float angle = Mathf.Atan2(diff.z, diff.x) * Mathf.Rad2Deg;
				avg += angle;
			}

			avg /= targetObjects.Count;
			
			targetObjects.Clear();
			left = avg > 90.0f ? true : false;
		} else {
			// With nothing in range the side is a coin flip.
			left = Random.value < 0.5f ? true : false;
		}
		
		animController.TriggerAltMelee(left);
		
		stateMachine.AttemptEndState(PlayerActionState.AltMelee);
		yield return null;
	}
	
	/// <summary>
	/// Deals the alt-melee hit for the chosen side. The knockback vector is set to a pure left or
	/// right push, and it is then non-zero, so OnAttackRam keeps it instead of computing its own.
	/// </summary>
	public void DoAltMeleeAttack(bool left) {
		if(SeekTarget(playerTransformer.RamProbe)) {
			animController.PlayAltMeleeSound();			
			
			ramDamageData.targetVector = left ? Vector3.left : Vector3.right;

			// Check all targets only once per damage attempt
			targetObjects.ExceptWith(alreadyTargetedObjects);
			
			foreach(Actor a in targetObjects) {
				DealDamage(ramDamageData, a, false);
			}
			
			// Remember this to ensure we don't damage it twice
			alreadyTargetedObjects.UnionWith(targetObjects);
			targetObjects.Clear();
		}
	}
	
	/// <summary>
	/// Starts a fire burst only while in AltShooting and only if no burst is running. Clearing the
	/// damaged set lets each target take one hit per burst.
	/// </summary>
	public void StartDealFireDamage() {
		if(!isAltShooting && stateMachine.InState(PlayerActionState.AltShooting)) {
			isAltShooting = true;
			alreadyTargetedObjects.Clear();
			animController.PlayAltRangedSound();
			StartCoroutine(DealFireDamage());
		} 
	}
	
	/// <summary>
	/// Clearing the flag makes DealFireDamage exit on its next frame. The sound is stopped here
	/// only if AltShooting has already ended; otherwise OnAltShootingEnd stops it.
	/// </summary>
	public void StopDealFireDamage() {
		if(isAltShooting) {
			isAltShooting = false;
			alreadyTargetedObjects.Clear();
			if(!stateMachine.InState(PlayerActionState.AltShooting)) {
				animController.StopAltRangedSound();
			}
		}
	}
	
	/// <summary>
	/// Each frame it sweeps the alt-ranged probe and damages each actor at most once for as long as
	/// the burst lasts.
	/// </summary>
	private IEnumerator DealFireDamage() {
		while (isAltShooting) {
			// Check all targets only once per damage attempt
			if(playerTransformer.AltRangedProbe != null && SeekTarget(playerTransformer.AltRangedProbe)) { 
				targetObjects.ExceptWith(alreadyTargetedObjects);
				
				
				foreach(Actor targetObject in targetObjects) {
					DealDamage(altRangedDamageData, targetObject, false);
				}
				
				// Remember this to ensure we don't damage it twice
				alreadyTargetedObjects.UnionWith(targetObjects);
				targetObjects.Clear();
			}

			yield return null;
		}
	}
	
	public IEnumerator OnAltShootingBegin() {
		if(canAltRanged) {
			animController.SetAltRanged(true);
		}
		yield return null;
	}
	
	/// <summary>
	/// If a fire burst is still running, the sound is left for StopDealFireDamage to stop.
	/// </summary>
	public IEnumerator OnAltShootingEnd() {
		if(canAltRanged) {
			animController.SetAltRanged(false);
			if(!isAltShooting) {
				animController.StopAltRangedSound();
			}
		}
		yield return null;
	}
	
	/// <summary>
	/// Plays the impact animation and applies a cloned AttackInfo. When comboKill is set, a kill is
	/// counted if the target's HP is above zero and not above the damage amount, which is judged
	/// before the target applies the damage itself.
	/// </summary>
	void DealDamage(AttackInfo attackInfo, Actor targetObject, bool comboKill) {
		animController.TriggerMeleeImpact();
		
		// Count a kill only if it goes from >0 to <=0
		if(comboKill && targetObject.GetCurrentHP() > 0.0f && targetObject.GetCurrentHP() <= attackInfo.damageAmount) {
			comboController.IncreaseKillCount(1);
		}

		targetObject.TakeDamage(attackInfo.Clone() as AttackInfo, gameObject);
	}
	
	/// <summary>
	/// Incoming damage is ignored after the mission ends and while the UI is hidden, which also
	/// covers the time the revive popup is open, because the popup path hides the UI.
	/// </summary>
	public override void TakeDamage(AttackInfo damage, GameObject sourceObject, Collision collision = null) {
		if (stateMachine.InState (PlayerActionState.MissionEnd)) {
			// don't get hurt once mission ends
			return;
		}
		
		if (!uiController.gameObject.activeSelf) {
			// no taking damage if ui animated off
			return;
		}
		
		// Continuous damage always lands; other damage only lands when InState is false for the
		// combined Dashing | Transforming value.
		if(damage.damageType == DamageSourceType.Continuous || !stateMachine.InState ((PlayerActionState.Dashing | PlayerActionState.Transforming))) {
			
			// The camera shakes only on the first hit, not again while the GotHit state is active.
			if(!stateMachine.InState(PlayerActionState.GotHit)) {
				CameraManager.instance.SetCameraEffect(CameraEffect.Shake, 0.012f);
			}
			
			// Trigger Impact on player
			if(damage.damageType != DamageSourceType.Continuous) {
				animController.TriggerHitReact();
			}
			currentHP -= damage.damageAmount;
			
			// A land mine hit forces a transform to robot form.
			if (DamageSourceType.LandMine == damage.damageType) {
				stateMachine.AttemptXform(PlayerActionState.RobotForm);
			}

			if(currentHP <= 0) {
				audioController.OnDefeated();

				// Only one revive popup is created; further lethal hits return early anyway,
				// because the UI has been hidden.
				if(ContinueAfterDyingPopupModel.Instance == null) {
					Singleton<TF2Analytics>.Instance.ReviveStart();
					
					ContinueAfterDyingPopupModel popup = new ContinueAfterDyingPopupModel();
					ContinueAfterDyingPopupModel.Instance = popup;
					popup.scene = SceneRegistry.Scene.ReviveAfterDyingPopup;
					// Cancelling leads to Die and resuming to ResumeGameAfterDying; the hit that
					// killed the player is stored with the popup.
					popup.cancelAction = Die;
					popup.resumeAction = ResumeGameAfterDying;
					popup.damage = damage;
					popup.sourceObject = sourceObject;
					popup.collision = collision;
					
					uiController.Hide();
					Singleton<TimeScaler>.Instance.Pause();
					Singleton<VolumeController>.Instance.MuteSFXTemporary();
					PopupManager.Show(popup);
				}
			} else if (currentHP < heavyDamageRatio * maxHP && currentHP + damage.damageAmount >= heavyDamageRatio * maxHP) {
				CheckCreateDamageVfx();
				DamageUI.instance.ShowDamageEffect();
			} else {
				DamageUI.instance.PulseDamageEffect();
			}
		}
	}
	
	/// <summary>
	/// Undoes the lethal-hit pause: the UI is shown again, which lets damage in once more, HP is
	/// refilled and time is unpaused.
	/// </summary>
	public void ResumeGameAfterDying() {
		Debug.LogWarning("Resume Game");		
		uiController.UnHide();
		instance.ResetHP();
		Singleton<TimeScaler>.Instance.Unpause();
	}
	
	public void CheckCreateDamageVfx() {
	}
	
	/// <summary>
	/// The Dead-state guard makes repeat calls do nothing. Otherwise it stops shooting, enters
	/// Dead, hides the UI, turns off the camera and ends the mission.
	/// </summary>
	private void Die() {
		if (stateMachine.InState(PlayerActionState.Dead))
			return;

		stateMachine.AttemptEndState(PlayerActionState.Shooting);
		stateMachine.AttemptSetState(PlayerActionState.Dead);
		instance.uiController.Hide();
		
		CameraManager.instance.camera.enabled = false;
		Singleton<MissionManager>.Instance.EndMission();
	}
	
	/// <summary>
	/// A jump always forces robot form and drops any pending targets before the motor's jump
	/// coroutine starts.
	/// </summary>
	public IEnumerator OnJump() {
		stateMachine.AttemptXform(PlayerActionState.RobotForm);
		targetObjects.Clear();
		
		StartCoroutine(playerMotor.Jump());
		yield return null;
	}
	
	/// <summary>
	/// Sphere-casts forward along z from half a volume-width behind the player to the forward
	/// probe's z, with a radius of half the volume's x scale. With scale 4, the player at z 0 and
	/// the probe at z 5, the cast starts at z -2 with radius 2 and travels 7. The Actor found for
	/// each hit is added to targetObjects, where duplicates are dropped.
	/// </summary>
	bool SeekTarget(Transform attackVolume) {
		// test for enemies
		Vector3 start = thisTransform.position - Vector3.forward * attackVolume.localScale.x * 0.5f;
		// The cast height always comes from the forward probe, even when a different volume sets
		// the width.
		start.y = playerTransformer.ForwardProbe.transform.position.y;
		
		Vector3 end = playerTransformer.ForwardProbe.transform.position;
		float radius = attackVolume.localScale.x * 0.5f;
		RaycastHit[] hits = Physics.SphereCastAll(start, radius, Vector3.forward, end.z - start.z, Constants.LayerMasks.Enemy | Constants.LayerMasks.EnemyNoWalls);
		Debug.DrawRay(start, Vector3.forward * (end.z - start.z));

		for(int i = 0; i < hits.Length; i++) {
			Actor target = Utilities.GetComponentInParents<Actor>(hits[i].collider.transform);
			targetObjects.Add(target);
			if(debugShowAttackVolumes) {
				attackVolume.renderer.material.color = new Color(0.0f, 1.0f, 0.0f, 0.5f);
			}
		}
		// True when the cast hit any enemy collider at all.
		return hits.Length > 0;
	}
	
	public IEnumerator OnEnterTransforming() {
		yield return null;
	}
	
	/// <summary>
	/// Car form turns skid marks on and enters Transforming. The camera switches to car follow
	/// unless road rage has set its own mode. The enter and exit animations run at the same time.
	/// </summary>
	public IEnumerator OnEnterCarForm() {
		if (skidMarks) {
			skidMarks.enableSkidMarks = true;
		}

		stateMachine.AttemptSetState(PlayerActionState.Transforming);

		if (!stateMachine.InState (PlayerActionState.RoadRage)) {
			CameraManager.instance.SetCameraMode(CameraMode.CarFollow);
		}
		
		StartCoroutine(animController.CarTransformEnter(playerTransformer.CarNode));
		StartCoroutine(animController.RobotTransformExit(playerTransformer.RobotNode));

		if(debugShowAttackVolumes) {
			playerTransformer.RamProbe.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
		}

		yield return null;
	}
	
	/// <summary>
	/// Robot form turns skid marks off and ends any alt melee. After the 0.6 s transform it
	/// switches to the follow camera, but only if the player is still in robot form.
	/// </summary>
	public IEnumerator OnEnterRobotForm() {
		if (skidMarks) {
			skidMarks.enableSkidMarks = false;
		}

		stateMachine.AttemptEndState(PlayerActionState.AltMelee);
		stateMachine.AttemptSetState(PlayerActionState.Transforming);
		
		StartCoroutine(animController.RobotTransformEnter(playerTransformer.RobotNode));
		StartCoroutine(animController.CarTransformExit(playerTransformer.CarNode));
		
		yield return new WaitForSeconds(0.6f);
		
		if (stateMachine.InState (PlayerActionState.RobotForm)) {
			CameraManager.instance.SetCameraMode(CameraMode.Follow);
		}
	}
	
	public void TriggerUseMeleeWeapon() {
		animController.TriggerUseMeleeWeapon();
	}
	
	public void TriggerUseRangedWeapon() {
		animController.TriggerUseRangedWeapon();
	}
	
	public void TriggerFireProjectile() {
		animController.TriggerFireProjectile();
	}

	/// <summary>
	/// Clears the alt-to-melee flag and the target sets, enters AttackDash, plays the dash attack
	/// if the robot is showing, then swaps Dash for the delay states. The camera goes back to
	/// Follow only if nothing else changed it in the meantime.
	/// </summary>
	public IEnumerator OnDash() {
		CameraManager.instance.SetCameraMode (CameraMode.DashFollow);

		altToMeleeAttack = false;
		targetObjects.Clear();
		alreadyTargetedObjects.Clear();
		bool firstTarget = true;
		
		stateMachine.AttemptSetState(PlayerActionState.AttackDash);
		
		if(playerTransformer.RobotNode.activeSelf && firstTarget) {
			animController.TriggerMeleeAttack("dashAttack");
			firstTarget = false;
		}
		
		stateMachine.AttemptEndState(PlayerActionState.Dash);
		stateMachine.AttemptSetState(PlayerActionState.DashDelay);
		stateMachine.AttemptSetState(PlayerActionState.DashShootDelay);
		
		if(CameraManager.instance.mode == CameraMode.DashFollow) {
			CameraManager.instance.SetCameraMode(CameraMode.Follow);
		}
		
		yield break;
	}

	/// <summary>
	/// For up to roadRageDuration seconds, or until the player leaves car form, the ram probe is
	/// swept every frame and a hit starts AttackRam. Afterwards the probe is turned off, road rage
	/// ends and the player is forced back to robot form.
	/// </summary>
	public IEnumerator OnEnterRoadRage() {
		CameraManager.instance.SetCameraMode (CameraMode.RoadRageFollow);
		
		if(debugShowAttackVolumes) {
			playerTransformer.RamProbe.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
		}
		
		targetObjects.Clear();
		alreadyTargetedObjects.Clear();
		
		if(stateMachine.InState (PlayerActionState.RobotForm)) {
			stateMachine.AttemptXform(PlayerActionState.CarForm);
		}

		float currTime = 0.0f;
		// At about 60 frames per second, a duration of 5 means roughly 300 sweeps.
		while(stateMachine.InState(PlayerActionState.CarForm) && currTime < roadRageDuration) {
			playerTransformer.RamProbe.gameObject.SetActive(true);
			
			currTime += Time.deltaTime;
			if(SeekTarget(playerTransformer.RamProbe)) {
				stateMachine.AttemptSetState(PlayerActionState.AttackRam);
			}
			
			yield return null;
		}
		playerTransformer.RamProbe.gameObject.SetActive(false);
		
		if(debugShowAttackVolumes) {
			playerTransformer.RamProbe.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
		}
		
		stateMachine.AttemptEndState(PlayerActionState.RoadRage);
		stateMachine.AttemptXform(PlayerActionState.RobotForm);

		yield return null;
	}
	
	/// <summary>
	/// Setting the flag before entering AttackDash makes the following OnAttackDashEnd apply the
	/// alt-to-melee damage scale and the slow-motion effect.
	/// </summary>
	public IEnumerator OnAltToMelee() {
		altToMeleeAttack = true;
		
		stateMachine.AttemptSetState(PlayerActionState.AttackDash);
		stateMachine.AttemptEndState(PlayerActionState.AltToMelee);
		
		animController.TriggerMeleeAttack("altToMeleeAttack");
		yield return null;
	}
	
	/// <summary>
	/// Routes each collision by layer. Obstacles are looked up on the parents of the collider, so a
	/// hit on a child collider still reaches the obstacle.
	/// </summary>
	void OnCollisionEnter(Collision collision) {
		if (collision.gameObject.layer == Constants.Layers.Collectible) {
			Collectible collectible = collision.gameObject.GetComponent<Collectible>();
			OnHitCollectible(collectible);

		} else if (collision.gameObject.layer == Constants.Layers.Obstacle) {
			ZenleVia.Obstacle obstacle = Utilities.GetComponentInParents<ZenleVia.Obstacle>(collision.transform);
			OnHitObstacle(obstacle);
			
		} else if (collision.gameObject.layer == Constants.Layers.ObstacleAmbient) {
			ZenleVia.Obstacle obstacle = Utilities.GetComponentInParents<ZenleVia.Obstacle>(collision.transform);
			OnHitObstacleAmbient(obstacle);
			
		} else if (collision.gameObject.layer == Constants.Layers.ObstacleTumble) {
			ZenleVia.Obstacle obstacle = Utilities.GetComponentInParents<ZenleVia.Obstacle>(collision.transform);
			OnHitObstacleTumble(obstacle);
		}
	}
	
	/// <summary>
	/// Enemy projectiles hurt the player with their own damage, while tumble obstacles only react
	/// through collisions. Melee enemies need the EnemyMelee tag. Their combat behaviour is told
	/// that it hit before its damage is applied. Anything else is only logged.
	/// </summary>
	void OnTriggerEnter(Collider collider) {
		if (!collider.enabled) {
			// ignore callback if collider is disabled
			return;
		}

		if (collider.gameObject.layer == Constants.Layers.EnemyProjectile) {
			Projectile projectile = Utilities.GetComponentInParents<Projectile>(collider.transform);
			
			if(projectile) {
				TakeDamage(projectile.damage, collider.gameObject);
			}
			
		} else if (collider.gameObject.layer == Constants.Layers.ObstacleTumble) {
			// tumble obstacles are ignored by triggers

		} else {
			
			if (collider.gameObject.layer == Constants.Layers.Enemy) {
				if(collider.gameObject.tag == "EnemyMelee") {
					Enemy enemy = Utilities.GetComponentInParents<Enemy>(collider.transform);
					
					if(enemy) {
						CombatBehaviorMelee combatBehavior = enemy.GetComponentInChildren<CombatBehaviorMelee>();
						
						if(combatBehavior) {
							combatBehavior.DealtDamage();
							TakeDamage(combatBehavior.attackDamage, collider.gameObject);
						}
					}
				}
			} else {
				Debug.Log("Unhandled Player trigger: layer=" + LayerMask.LayerToName(collider.gameObject.layer) + ", tag=" + collider.gameObject.tag); 
			}
		}
	}
	
	private void OnHitCollectible(Collectible collectible) {
		collectiblesHandler.Collect(collectible);
		animController.OnPickUpCollectible();
	}
	
	/// <summary>
	/// Damage is applied only for a positive amount. The crash reaction runs even when no obstacle
	/// component was found, unless obstacleBehavior is 1 or the mission has ended.
	/// </summary>
	private void OnHitObstacle(ZenleVia.Obstacle obstacle) {
		if (obstacle != null) {
			if (obstacle.damageStruct.damageAmount > 0)
				TakeDamage(obstacle.damageStruct,obstacle.activeObject);
			obstacle.Break(transform);
		}
		if (obstacleBehavior != 1 && !stateMachine.InState (PlayerActionState.MissionEnd)) {
			animController.TriggerObstacleVFX();
			stateMachine.AttemptXform(PlayerActionState.RobotForm);
			stateMachine.AttemptSetState(PlayerActionState.CrashThru);
			stateMachine.AttemptSetState(PlayerActionState.DashDelay);
			CameraManager.instance.SetCameraEffect(CameraEffect.Shake, 0.012f);
		}
	}
	
	private void OnHitObstacleAmbient(ZenleVia.Obstacle obstacle) {
		if (obstacle != null) {
			obstacle.Break(transform);
		}
	}
	
	private void OnHitObstacleTumble(ZenleVia.Obstacle obstacle) {
		if (obstacle != null) {
			obstacle.OnHit();
		}
	}
	
	/// <summary>
	/// Random.Range with integers excludes its upper bound, so this picks -1, 0 or 1 and the dash
	/// yaw is -5, 0 or 5 degrees.
	/// </summary>
	IEnumerator HandleSkid() {
		DashOffsetNode.eulerAngles = new Vector3(0.0f, Random.Range(-1, 2) * 5.0f, 0.0f);
		
		yield return null;
	}
	
	/// <summary>
	/// The destination is the normalised value times 10. In car form the turn impulse is 6 times
	/// the remaining distance, clamped to plus or minus 6: at x 2 with a destination of 2.5 it is
	/// 3. The slide state follows the direction of travel.
	/// </summary>
	public void SetDestHorizontalPos(float normalizedTargetVal) {
		destHorizontalPos = normalizedTargetVal * 10.0f;
		
		if (stateMachine.InState (PlayerActionState.CarForm)) {
			rotImpulse = Mathf.Clamp(6.0f * (destHorizontalPos - thisTransform.position.x), -6.0f, 6.0f);
		}
		
		if(thisTransform.position.x < destHorizontalPos) {
			stateMachine.AttemptSetState(PlayerActionState.SlideRight);
			stateMachine.AttemptEndState(PlayerActionState.SlideLeft);
		} else if(thisTransform.position.x > destHorizontalPos) {
			stateMachine.AttemptSetState(PlayerActionState.SlideLeft);
			stateMachine.AttemptEndState(PlayerActionState.SlideRight);
		} else {
			stateMachine.AttemptEndState(PlayerActionState.SlideRight);
			stateMachine.AttemptEndState(PlayerActionState.SlideLeft);
		}
	}
	
	/// <summary>
	/// Speed uses the absolute input, and direction comes from the slide states. Inputs within 0.2
	/// of zero count as neutral and end both slides.
	/// </summary>
	public void SetHorizontalSpeed (float normalizedTargetVal) {
		const float velocityDeadZone = 0.2f;
		
		playerMotor.horizontalSpeed = Mathf.Abs(normalizedTargetVal * horizontalSpeedMagnitude);
		
		if (stateMachine.InState (PlayerActionState.CarForm)) {
			rotImpulse = normalizedTargetVal * 6.0f;
		}
			
		if(normalizedTargetVal < -velocityDeadZone) {
			stateMachine.AttemptEndState(PlayerActionState.SlideRight);
			stateMachine.AttemptSetState(PlayerActionState.SlideLeft);

			rotImpulse = -6;

			// Remaps -0.2 to -1 onto 0 to -1, mirroring the right side. An input of -0.6 gives -0.5.
			animController.SetHorizontalLean ((normalizedTargetVal + velocityDeadZone) / (1.0f - velocityDeadZone));
		} else if(normalizedTargetVal > velocityDeadZone) {
			stateMachine.AttemptEndState(PlayerActionState.SlideLeft);
			stateMachine.AttemptSetState(PlayerActionState.SlideRight);

			rotImpulse = 6;

			// Maps 0.2 to 1 onto 0 to 1, so an input of 0.6 gives a lean of 0.5.
			animController.SetHorizontalLean ((normalizedTargetVal - velocityDeadZone) / (1.0f - velocityDeadZone));
		} else {
			stateMachine.AttemptEndState(PlayerActionState.SlideLeft);
			stateMachine.AttemptEndState(PlayerActionState.SlideRight);

			rotImpulse = 0;

			animController.SetHorizontalLean (0.0f);
		}
	}
	
	/// <summary>
	/// The roll is between 1 and 100, so a sparkLuck below 1 never drops a spark and 100 or more
	/// always does.
	/// </summary>
	public bool NeedsLuckySparkDrop () {
		return Random.Range(1.0f, 100.0f) <= sparkLuck;
	}
}
