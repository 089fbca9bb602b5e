/*
 * Drives an enemy's animators, IK solvers and sounds from its EnemyStateMachine. Update uses the
 * state machine to pick the alt or main animator, applies the override layer weights and keeps
 * movement audio in step. LateUpdate runs the IK solvers, easing their weights toward
 * IKTargetWeight, which TriggerUseRangedWeapon raises for half a second. The Trigger methods set
 * animator triggers and play event sounds, and the transform coroutines show, hide and scale the
 * form meshes and end the Transforming state. Init registers SetVolume with VolumeController, and
 * OnDestroy removes it.
 */
using UnityEngine;
using System.Collections;
using RootMotion.FinalIK;

public class EnemyAnimationController : MonoBehaviour
{
	public Animator botAnimator;
	public Animator altAnimator;
	public Transform RangedWeaponHandTarget; // This is where the IK hand should aim
	public Transform RangedWeaponAimTarget; // This is where the IK head should aim
	public string overrideLayerName;
	/// <summary>
	/// Multiplies every delay and threshold in the transform coroutines; at .5 a 0.25 s wait
	/// becomes 0.125 s.
	/// </summary>
	private float speedScale = .5f;
	
	public AudioSource generalAudio;
	public AudioSource loopingRangedAudio;
	public AudioSource movementAudio;

	[HideInInspector] private EnemyAudio _enemyAudio;
	protected CCDIK botCCDIK = null; // aims weapon up or down based on position of target
	protected FABRIK botFabrikIK = null;
	protected AimIK botAimIK = null; // aims the head up or down
	/// <summary>
	/// The weight every solver eases toward; it is 1 while the primary weapon is in use and 0
	/// otherwise.
	/// </summary>
	private float IKTargetWeight;
	/// <summary>
	/// Seconds left before IKTargetWeight drops back to 0; it counts down only while above 0.
	/// </summary>
	private float IKTargetTimer;
	/// <summary>
	/// Share of the remaining gap closed on each unpaused LateUpdate: from 0 toward 1 the weight
	/// goes 0.2, 0.36, 0.488.
	/// </summary>
	private const float IKTargetWeightFadeFactor = .2f;

	private EnemyStateMachine stateMachine;
	protected float animSpeed = 0f; // the speed of the default motion clip
	protected enum MovementAudioState { None, RunningForward, SkatingBackward, Driving, Transforming };
	/// <summary>
	/// Tracks the current movement sound mode, so UpdateMovementAudio stops or swaps clips only
	/// when the mode changes.
	/// </summary>
	protected MovementAudioState movementAudioState = MovementAudioState.None;
	/// <summary>
	/// Type of the clip on loopingRangedAudio, or None when no loop has been recorded.
	/// </summary>
	protected EnemyAudio.RangedWeaponClip.AudioType currentLoopingAudioType = EnemyAudio.RangedWeaponClip.AudioType.None;

	public EnemyAudio enemyAudio
	{
		get { return _enemyAudio; }
		// Assigning a new audio set clears the recorded loop type, so the next looping fire call
		// starts the new set's clip.
		set
		{
			_enemyAudio = value;
			currentLoopingAudioType = EnemyAudio.RangedWeaponClip.AudioType.None;
		}
	}

	// Awake is called when the script instance is being loaded.
	void Awake() 
	{
		// Cached here because Update and the coroutines query it every frame.
		stateMachine = GetComponent<EnemyStateMachine>();
	}	

	// Use this for initialization
	void Start () 
	{		
		Init();
	}
	
	public void Init()
	{
		InitIK();
		Singleton<VolumeController>.Instance.RegisterVolumeController(SetVolume);
	}
	
	void OnDestroy()
	{
		Singleton<VolumeController>.Instance.RemoveVolumeController(SetVolume);	
	}

	protected virtual void InitIK()
	{
		IKTargetWeight = 0;
		IKTargetTimer = 0;
		RefreshIKNodes();
	}

	/// <summary>
	/// Looks up each solver under botAnimator only while its field is null, and sets its starting
	/// weight only when it is first found. Each call also calls Disable on every solver it has, and
	/// UpdateIK then calls Update on them itself.
	/// </summary>
	protected virtual void RefreshIKNodes()
	{
		if(botCCDIK == null)
		{
			botCCDIK = botAnimator.GetComponentInChildren<CCDIK>();
			if(botCCDIK != null)
			{
				botCCDIK.GetIKSolver().SetIKPositionWeight(IKTargetWeight);
			}
		}
		if(botCCDIK != null)
		{
			botCCDIK.Disable();
		}

		if (botFabrikIK == null)
		{
			botFabrikIK = botAnimator.GetComponentInChildren<FABRIK>();
			if (botFabrikIK != null)
			{
				botFabrikIK.GetIKSolver().SetIKPositionWeight(IKTargetWeight);
			}
		}
		if (botFabrikIK != null)
		{
			botFabrikIK.Disable();
		}

		if(botAimIK == null)
		{
			botAimIK = botAnimator.GetComponentInChildren<AimIK>();
			if(botAimIK != null)
			{
				botAimIK.GetIKSolver().SetIKPositionWeight(IKTargetWeight);
			}
		}
		if(botAimIK != null)
		{
			botAimIK.Disable();
		}
	}

	/// <summary>
	/// Finds the first layer whose name matches exactly and case-sensitively. It then sets that
	/// layer to weight 1 and every other layer from index 2 up to 0. Layers 0 and 1 are never
	/// changed. An empty name or no match leaves all weights as they are. Example: with 5 layers
	/// and the match at 3, layers 2 and 4 get 0 and layer 3 gets 1. If the match is layer 0 or 1,
	/// all layers from 2 up get 0.
	/// </summary>
	private void UseOnlyOverrideLayer(Animator animator, string overrideLayerName)
	{
		if(!string.IsNullOrEmpty(overrideLayerName))
		{
			int overrideLayerIndex = -1;
			for(int layerIndex = 0; layerIndex < animator.layerCount; layerIndex++)
			{
				if(string.Compare(animator.GetLayerName(layerIndex), overrideLayerName) == 0)
				{
					overrideLayerIndex = layerIndex;
					break;
				}
			}
			if(overrideLayerIndex != -1)
			{
				for(int layerIndex = 2; layerIndex < animator.layerCount; layerIndex++)
				{
					if(layerIndex == overrideLayerIndex)
					{
						animator.SetLayerWeight(layerIndex, 1);
					}
					else
					{
						animator.SetLayerWeight(layerIndex, 0);
					}
				}
			}
		}
	}

	protected virtual void UpdateIK()
	{
		RefreshIKNodes();
		// When the timer runs out, the target drops to 0 and the solver weights ease back out over
		// the next frames.
		if(IKTargetTimer > 0)
		{
			IKTargetTimer -= Time.deltaTime;
			if(IKTargetTimer <= 0)
			{
				IKTargetWeight = 0;
			}
		}
		if(botCCDIK != null && RangedWeaponHandTarget != null)
		{
			IKSolver ikSolver = botCCDIK.GetIKSolver();
			// While paused, the weight stays frozen, but the solver is still moved to the target
			// and updated.
			if(!Singleton<TimeScaler>.Instance.Paused())
			{
				float currentIKTargetWeight = ikSolver.GetIKPositionWeight();
				// Blends as current*0.8 + target*0.2; with current 0.5 and target 1 this gives
				// 0.6.
				ikSolver.SetIKPositionWeight((currentIKTargetWeight * (1-IKTargetWeightFadeFactor)) + (IKTargetWeight * IKTargetWeightFadeFactor));		
			}
			ikSolver.SetIKPosition(RangedWeaponHandTarget.position);		
			ikSolver.Update();
		}
		if(botFabrikIK != null && RangedWeaponHandTarget != null)
		{
			IKSolver ikSolver = botFabrikIK.GetIKSolver();
			if(!Singleton<TimeScaler>.Instance.Paused())
			{
				float currentIKTargetWeight = ikSolver.GetIKPositionWeight();
				ikSolver.SetIKPositionWeight((currentIKTargetWeight * (1-IKTargetWeightFadeFactor)) + (IKTargetWeight * IKTargetWeightFadeFactor));		
			}
			ikSolver.SetIKPosition(RangedWeaponHandTarget.position);		
			ikSolver.Update();
		}
		if(botAimIK != null && RangedWeaponAimTarget != null)
		{
			IKSolver ikSolver = botAimIK.GetIKSolver();
			if(!Singleton<TimeScaler>.Instance.Paused())
			{
				float currentIKTargetWeight = ikSolver.GetIKPositionWeight();
				ikSolver.SetIKPositionWeight((currentIKTargetWeight * (1-IKTargetWeightFadeFactor)) + (IKTargetWeight * IKTargetWeightFadeFactor));		
			}
			ikSolver.IKPosition = RangedWeaponAimTarget.position;		
			ikSolver.Update();
		}
	}

	/// <summary>
	/// Checks cases in order: driving, then transforming, then moving forward (animSpeed above 0),
	/// and otherwise backward. Entering driving, transforming or backward only stops the source.
	/// Only forward plays sound, picking a random run clip on entry and a new random one each time
	/// the last one ends. With no enemyAudio it returns and leaves the state unchanged.
	/// </summary>
	protected virtual void UpdateMovementAudio(bool driving, bool transforming)
	{
		if(enemyAudio == null)
			return;
			
		if(driving)
		{
			if(movementAudioState != MovementAudioState.Driving)
			{
				movementAudio.Stop();
				movementAudioState = MovementAudioState.Driving;
			}
		}
		else if(transforming)
		{
			if(movementAudioState != MovementAudioState.Transforming)
			{
				movementAudio.Stop();
				movementAudioState = MovementAudioState.Transforming;				
			}
		}		
		else if(animSpeed > 0)
		{
			if(movementAudioState != MovementAudioState.RunningForward)
			{
				// With no run clips the state still becomes RunningForward, so no sound is tried
				// until the mode changes.
				if(enemyAudio.runClips.Length > 0)
				{
					movementAudio.clip = enemyAudio.runClips[Random.Range(0, enemyAudio.runClips.Length)];
					movementAudio.Play();
				}
				movementAudioState = MovementAudioState.RunningForward;
			}
			else if(!movementAudio.isPlaying && enemyAudio.runClips.Length > 0)
			{
				// Reached only after the state is already RunningForward and when run clips exist.
				movementAudio.clip = enemyAudio.runClips[Random.Range(0, enemyAudio.runClips.Length)];
				movementAudio.Play();
			}
		}
		else
		{
			if(movementAudioState != MovementAudioState.SkatingBackward)
			{
				movementAudio.Stop();
				movementAudioState = MovementAudioState.SkatingBackward;
			}
		}
	}

	void Update()
	{
		if(stateMachine.InState(EnemyActionState.AltForm | EnemyActionState.Transforming))
		{
			if(altAnimator != null)
			{
				UseOnlyOverrideLayer(altAnimator, overrideLayerName);
			}
			var transforming = stateMachine.InState(EnemyActionState.Transforming);
			// Driving means being in AltForm but not Transforming; Transforming takes the
			// transforming branch.
			var driving = stateMachine.InState(EnemyActionState.AltForm) && !transforming;
			UpdateMovementAudio(driving, transforming);
		}
		else if(botAnimator.gameObject.activeInHierarchy) // this is if the enemy has only a single form
		{
			// Main-form path, taken only when the bot animator's object is active.
			UseOnlyOverrideLayer(botAnimator, overrideLayerName);
			UpdateMovementAudio(false, false);
		}	
	}
	
	/// <summary>
	/// Runs after the animator has posed the bones for the frame, so the solvers adjust the
	/// animated pose.
	/// </summary>
	void LateUpdate()
	{
		if(botAnimator.gameObject.activeInHierarchy)
		{
			UpdateIK();
		}
	}

	/// <summary>
	/// Every source gets the sfx volume.
	/// </summary>
	public void SetVolume(float sfxVolume, float musicVolume)
	{
		generalAudio.volume = sfxVolume;
		loopingRangedAudio.volume = sfxVolume;
		movementAudio.volume = sfxVolume;
	}

	/// <summary>
	/// The swing sound plays even when the bot animator's object is inactive; only the animator
	/// trigger is skipped then.
	/// </summary>
	public void TriggerMeleeAttack()
	{
		if(enemyAudio.meleeSwingClip != null)
			generalAudio.PlayOneShot(enemyAudio.meleeSwingClip);
		if(botAnimator.gameObject.activeInHierarchy)
		{
			botAnimator.SetTrigger("meleeAttack");
		}
	}
	public void TriggerHitReact()
	{
		if(botAnimator.gameObject.activeInHierarchy)
		{
			botAnimator.SetTrigger("hitReact");
		}
	}
	public void TriggerDamage()
	{
		if(enemyAudio.damageClip != null)
			generalAudio.PlayOneShot(enemyAudio.damageClip);
	}
	public void TriggerKnockBack()
	{
		if(botAnimator.gameObject.activeInHierarchy)
		{
			botAnimator.SetTrigger("knockBack");
		}
	}
	public void TriggerDie()
	{
		if(botAnimator.gameObject.activeInHierarchy)
		{
			botAnimator.SetTrigger("die");
		}
	}
	public void SetStandStill(bool val)
	{
		if(botAnimator.gameObject.activeInHierarchy)
		{
		}
	}

	/// <summary>
	/// Only the primary slot raises the IK target to 1 for 0.5 s. Repeated calls restart the timer,
	/// so the weight stays up during sustained fire.
	/// </summary>
	public virtual void TriggerUseRangedWeapon(EnemyWeaponSlot slot)
	{
		if(slot == EnemyWeaponSlot.Primary)
		{
			IKTargetWeight = 1;
			IKTargetTimer = .5f;
		}
	}
	public virtual void TriggerRaiseRangedWeapon(EnemyWeaponSlot slot)
	{
		if(slot == EnemyWeaponSlot.Primary)
		{
		}
	}
	public virtual void TriggerLowerRangedWeapon(EnemyWeaponSlot slot)
	{
		if(slot == EnemyWeaponSlot.Primary)
		{
		}
	}
	/// <summary>
	/// Only looping clips set currentLoopingAudioType, so a one-shot leaves the playing loop's
	/// type recorded.
	/// </summary>
	public virtual void TriggerFireRangedWeapon(EnemyWeaponSlot slot, EnemyAudio.RangedWeaponClip.AudioType audioType = EnemyAudio.RangedWeaponClip.AudioType.None)
	{
		// Uses only the first entry whose type matches. A looping clip restarts only when its type
		// differs from the recorded one, so repeated fire calls leave one loop playing. None plays
		// no sound.
		if(audioType != EnemyAudio.RangedWeaponClip.AudioType.None)
		{
			foreach(var weaponClip in enemyAudio.rangedWeaponClips)
			{
				if(audioType == weaponClip.audioType)
				{		
					if(weaponClip.looping)
					{
						if(currentLoopingAudioType != audioType)
						{
							loopingRangedAudio.clip = weaponClip.clip;
							loopingRangedAudio.Play();
						}
						currentLoopingAudioType = audioType;
					}
					else
					{
						generalAudio.PlayOneShot(weaponClip.clip);
					}
					break;
				}
			}
		}

		if(slot == EnemyWeaponSlot.Primary)
		{
		}
	}
	public virtual void TriggerStopFiringRangedWeapon(EnemyWeaponSlot slot, EnemyAudio.RangedWeaponClip.AudioType audioType = EnemyAudio.RangedWeaponClip.AudioType.None)
	{
		// Stops only if the requested type is the last looping one fired. currentLoopingAudioType is
		// cleared, so firing the same type again restarts the loop.
		foreach(var weaponClip in enemyAudio.rangedWeaponClips)
		{
			// Only the first matching entry is checked. A non-looping entry, or a looping one that
			// is not the recorded type, leaves the sound playing.
			if(audioType == weaponClip.audioType)
			{		
				if(weaponClip.looping)
				{
					if(currentLoopingAudioType == audioType)
					{
						loopingRangedAudio.Stop();
						loopingRangedAudio.clip = null;
						currentLoopingAudioType = EnemyAudio.RangedWeaponClip.AudioType.None;
					}
				}
				break;
			}
		}
	}

	public virtual void SetDirection(float direction)
	{
		if(botAnimator.gameObject.activeInHierarchy)
			botAnimator.SetFloat("direction", direction);
	}
	
	/// <summary>
	/// animSpeed is stored even when the animator is inactive, so movement audio still knows
	/// forward from backward. The animator gets speed/20, for example 10 becomes 0.5.
	/// </summary>
	public void SetAnimSpeed(float speed)
	{
		animSpeed = speed;
		if(botAnimator.gameObject.activeInHierarchy)
			botAnimator.SetFloat("animSpeedForwards", speed/20);	
	}
	
	/// <summary>
	/// Ends with no sound when there is no alt animator. In immediate mode it shows the mesh, logs
	/// avatar problems, and turns every child of the alt animator off for one frame and back on.
	/// Otherwise it waits 0.125 s, shows the mesh, and runs each frame until AltForm ends.
	/// </summary>
	public IEnumerator AltTransformEnter(GameObject AltMesh, bool immediate)
	{
		if(altAnimator == null)
			yield break;
			
		// Play SFX
		if(enemyAudio.transformToCarClip != null)
		{
			generalAudio.PlayOneShot(enemyAudio.transformToCarClip);
		}
		
		if(immediate)
		{
			AltMesh.SetActive(true);
			if(altAnimator.avatar == null)
			{
				Debug.LogError("Avatar is null");
			}
			if(!altAnimator.avatar.isValid)
			{
				Debug.LogError("Avatar is invalid");
			}
			for(int childIndex = 0; childIndex < altAnimator.transform.childCount; childIndex++)
			{
				altAnimator.transform.GetChild(childIndex).gameObject.SetActive(false);
			}
			yield return null;			
			for(int childIndex = 0; childIndex < altAnimator.transform.childCount; childIndex++)
			{
				altAnimator.transform.GetChild(childIndex).gameObject.SetActive(true);
			}
			
			
		}
		else
		{
			yield return new WaitForSeconds(0.25f * speedScale);
			AltMesh.SetActive(true);
			float scaleTime = 0;
			while(stateMachine.InState(EnemyActionState.AltForm))
			{
				scaleTime += Time.deltaTime;
				yield return new WaitForEndOfFrame();
			}
		}
	}
	/// <summary>
	/// Immediate mode hides the robot mesh and ends Transforming at once. Otherwise, after 0.125 s,
	/// it shrinks the mesh each frame while in AltForm, using scale = max(1 - 2t, 0.3): t=0.2 gives
	/// 0.6, and 0.3 is reached at t=0.35.
	/// </summary>
	public IEnumerator RobotTransformExit(GameObject RobotMesh, bool immediate)
	{
		if(immediate)
		{
			RobotMesh.SetActive(false);
			stateMachine.AttemptEndState(EnemyActionState.Transforming);
			yield break;
		}
			
		yield return new WaitForSeconds(0.25f * speedScale);
		float scaleTime = 0;
		float scaleFactor = 1;
		while(stateMachine.InState(EnemyActionState.AltForm))
		{
			scaleFactor = Mathf.Max(1-scaleTime*2f, 0.3f);
			RobotMesh.transform.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);
			scaleTime += Time.deltaTime;			
			// Once t passes 0.25 s the mesh is hidden and Transforming ended. The
			// activeInHierarchy check keeps this to a single time.
			if(scaleTime > .5f * speedScale && RobotMesh.activeInHierarchy)
			{
				RobotMesh.SetActive(false);	
				stateMachine.AttemptEndState(EnemyActionState.Transforming);
			}
			yield return new WaitForEndOfFrame();
		}
	}
	/// <summary>
	/// Waits 0.05 s unless immediate, then shows the mesh and plays the sound. While in RobotForm
	/// it grows the mesh with scale = min(0.7 + 4t, 1), which reaches 1 at t=0.075.
	/// </summary>
	public IEnumerator RobotTransformEnter(GameObject RobotMesh, bool immediate)
	{
		if(!immediate)
		{
			yield return new WaitForSeconds(0.1f * speedScale);
		}
		RobotMesh.SetActive(true);
		if(enemyAudio.transformToRobotClip != null)
		{
			generalAudio.PlayOneShot(enemyAudio.transformToRobotClip);
		}
		yield return new WaitForEndOfFrame();	
		
		float scaleTime = 0;
		float scaleFactor = 0;
		while(stateMachine.InState(EnemyActionState.RobotForm))
		{
			scaleFactor = Mathf.Min(0.7f+scaleTime*4, 1);
			RobotMesh.transform.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);
			scaleTime += Time.deltaTime;
			yield return new WaitForEndOfFrame();	
		}		
	}	
	/// <summary>
	/// Immediate mode hides the alt mesh and ends Transforming at once. Otherwise it fires the exit
	/// trigger and then waits while in RobotForm.
	/// </summary>
	public IEnumerator AltTransformExit(GameObject AltMesh, bool immediate)
	{			
		if(immediate)
		{
			AltMesh.SetActive(false);
			stateMachine.AttemptEndState(EnemyActionState.Transforming);
			yield break;
		}
			
		if(altAnimator != null && altAnimator.gameObject.activeInHierarchy)
		{
			altAnimator.SetTrigger("altModeExit");
		}
		float scaleTime = 0;
		while(stateMachine.InState(EnemyActionState.RobotForm))
		{
			scaleTime += Time.deltaTime;			
			// Threshold is 1.133*0.5*0.2 = 0.1133 s; after it, the alt mesh is hidden and
			// Transforming ended, one time only.
			if(scaleTime > (1.133f*speedScale*IKTargetWeightFadeFactor) && AltMesh.activeInHierarchy)
			{
				AltMesh.SetActive(false);	
				stateMachine.AttemptEndState(EnemyActionState.Transforming);
			}
			yield return new WaitForEndOfFrame();
		}
	}
}
