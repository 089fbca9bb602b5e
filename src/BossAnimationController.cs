/*
 * Drives a second mecha animator and a second pair of FABRIK and AimIK solvers for the boss's
 * extra gun, on top of the enemy animation controller. Secondary-slot weapon calls go to the base
 * class first. They then fire matching triggers on both animators and play boss clips from the
 * BossAudio that InitIK casts out of enemyAudio, so InitIK must run before any of them. A
 * secondary use sets the second IK weight target to 1 for five seconds, and UpdateIK eases the
 * live solver weights toward that target.
 */
using System;
using RootMotion.FinalIK;
using UnityEngine;

public class BossAnimationController : EnemyAnimationController
{
	/// <summary>
	/// Share of the gap to IKTargetWeight2 closed on each unpaused frame; rising from 0 toward 1,
	/// the weight goes 0.2, 0.36, 0.488 and so on.
	/// </summary>
	private const float IKTargetWeightFadeFactor2 = 0.2f;
	
	public Animator botAnimator2;								// The second mecha showing Boss' unique second gun
	public FABRIK botFabrikIK2;
	public AimIK botAimIK2;

	private float IKTargetWeight2;								// Blending between off (0) and on (1) states of IK targets
	private float IKTargetTimer2;								// When > 0, the Update loop decrements it and sets the IK weights to 0 when it hits 0

	public Transform SecondaryHandTarget;
	public Transform SecondaryAimTarget;
	
	/// <summary>
	/// Guards the secondary raise and lower triggers so repeated calls don't replay the animation
	/// or sound; leaveSecondaryWeaponRaised keeps it true by blocking the lower path.
	/// </summary>
	private bool secondaryWeaponRaised = false;
	public bool leaveSecondaryWeaponRaised = false;
	
	private BossAudio bossAudio;
	
	// Increases or decreases the animation strafe direction of this character between -180 and 180
	public override void SetDirection(float direction)
	{
		base.SetDirection(direction);
		
		// The second animator only gets the direction while its object is active in the hierarchy.
		if (botAnimator2.gameObject.activeInHierarchy)
		{
			botAnimator2.SetFloat("direction", direction);
		}
	}
	
	protected override void InitIK()
	{
		// Secondary weights start at 0, so the second gun's IK has no pull until a secondary use
		// raises the target.
		IKTargetWeight2 = 0f;
		IKTargetTimer2 = 0f;
		if (botFabrikIK2 != null)
		{
			botFabrikIK2.GetIKSolver().SetIKPositionWeight(IKTargetWeight2);
		}
		if (botAimIK2 != null)
		{
			botAimIK2.GetIKSolver().SetIKPositionWeight(IKTargetWeight2);
		}
		
		base.InitIK();
		
		// Null when enemyAudio isn't a BossAudio; the trigger methods below read its clips
		// directly.
		bossAudio = enemyAudio as BossAudio;
	}
	
	protected override void RefreshIKNodes()
	{
		base.RefreshIKNodes();
		
		// The secondary components are disabled so they don't solve on their own; UpdateIK updates
		// their solvers by hand.
		if (botFabrikIK2 != null)
		{
			botFabrikIK2.Disable();
		}
		
		if (botAimIK2 != null)
		{
			botAimIK2.Disable();
		}

		// If the second AimIK/FABRIK components were activated, load the first ones
		if (botFabrikIK == botFabrikIK2)
		{
			Debug.Log("Fixing primary weapon FABRIK component");
			
			// Takes from botAnimator's children any FABRIK that isn't the secondary one; with
			// several candidates, the last one found wins.
			FABRIK[] components = botAnimator.GetComponentsInChildren<FABRIK>();
			
			foreach (FABRIK component in components)
			{
				if (component != botFabrikIK2)
				{
					botFabrikIK = component;
				}
			}
		}
		
		if (botAimIK == botAimIK2)
		{
			Debug.Log("Fixing primary weapon AimIK component");
			
			AimIK[] components = botAnimator.GetComponentsInChildren<AimIK>();
			
			foreach (AimIK component in components)
			{
				if (component != botAimIK2)
				{
					botAimIK = component;
				}
			}
		}
	}
	
	protected override void UpdateIK()
	{
		base.UpdateIK();
		
		// The timer counts down only while positive, and on reaching 0 it drops the target weight
		// so the solvers ease back out.
		if (IKTargetTimer2 > 0)
		{
			IKTargetTimer2 -= Time.deltaTime;
			if (IKTargetTimer2 <= 0)
			{
				IKTargetWeight2 = 0;
			}
		}
		
		if (botFabrikIK2 != null && SecondaryHandTarget != null)
		{
			IKSolver solver = botFabrikIK2.GetIKSolver();
			
			// While paused the weight is frozen, but the target position is still set and the
			// solver still updated.
			if (!Singleton<TimeScaler>.Instance.Paused())
			{
				float w = solver.GetIKPositionWeight();
				solver.SetIKPositionWeight(w * (1 - IKTargetWeightFadeFactor2) + IKTargetWeight2 * IKTargetWeightFadeFactor2);
			}
			
			solver.SetIKPosition(SecondaryHandTarget.position);
			solver.Update();
		}
		
		if (botAimIK2 != null && SecondaryAimTarget != null)
		{
			IKSolver solver = botAimIK2.GetIKSolver();
			
			if (!Singleton<TimeScaler>.Instance.Paused())
			{
				float w = solver.GetIKPositionWeight();
				solver.SetIKPositionWeight(w * (1 - IKTargetWeightFadeFactor2) + IKTargetWeight2 * IKTargetWeightFadeFactor2);
			}
			
			solver.IKPosition = SecondaryAimTarget.position;
			solver.Update();
		}
	}
	
	public override void TriggerUseRangedWeapon(EnemyWeaponSlot slot)
	{
		base.TriggerUseRangedWeapon(slot);
		
		// Checking the target weight skips repeat uses while it is already 1. Neither the
		// five-second timer nor the pre-fire clip restarts until the timer has expired.
		if (slot == EnemyWeaponSlot.Secondary && IKTargetWeight2 != 1)
		{
			IKTargetWeight2 = 1f;
			IKTargetTimer2 = 5f;
			
			if (bossAudio.BossSecondaryGunPreClip != null)
			{
				generalAudio.PlayOneShot(bossAudio.BossSecondaryGunPreClip);
			}
		}
	}
	
	public override void TriggerRaiseRangedWeapon(EnemyWeaponSlot slot)
	{
		base.TriggerRaiseRangedWeapon(slot);

		if (slot == EnemyWeaponSlot.Secondary && !secondaryWeaponRaised)
        {
			secondaryWeaponRaised = true;
			
			botAnimator.SetTrigger("secondaryGunOUT");
			botAnimator2.SetTrigger("secondaryGunOUT");
			
			if (bossAudio.BossSecondaryGunOutClip != null)
			{
				generalAudio.PlayOneShot(bossAudio.BossSecondaryGunOutClip);
			}
		}
	}
	
	public override void TriggerLowerRangedWeapon(EnemyWeaponSlot slot)
	{
		base.TriggerLowerRangedWeapon(slot);

		if (slot == EnemyWeaponSlot.Secondary && secondaryWeaponRaised && !leaveSecondaryWeaponRaised)
		{
			secondaryWeaponRaised = false;
			
			botAnimator.SetTrigger("secondaryGunIN");
			botAnimator2.SetTrigger("secondaryGunIN");
			
			if (bossAudio.BossSecondaryGunInClip != null)
			{
				generalAudio.PlayOneShot(bossAudio.BossSecondaryGunInClip);
			}
		}
	}
	
	public override void TriggerFireRangedWeapon(EnemyWeaponSlot slot, EnemyAudio.RangedWeaponClip.AudioType audioType = EnemyAudio.RangedWeaponClip.AudioType.Normal)
	{
		base.TriggerFireRangedWeapon(slot, audioType);
		
		if (slot == EnemyWeaponSlot.Secondary)
		{
			botAnimator.SetTrigger("secondaryGunFIRE");
			botAnimator2.SetTrigger("secondaryGunFIRE");
			
			if (bossAudio.BossSecondaryGunFireClip != null)
			{
				generalAudio.PlayOneShot(bossAudio.BossSecondaryGunFireClip);
			}
		}
	}
	
	public void TriggerEntryAnimation()
	{
		botAnimator.SetTrigger("entry");
		botAnimator2.SetTrigger("entry");
		
		if (bossAudio.BossAppearClip != null)
		{
			generalAudio.PlayOneShot(bossAudio.BossAppearClip);
		}
	}
	
	public void TriggerDefeatedAnimation()
	{
		botAnimator.SetTrigger("defeat");
		botAnimator2.SetTrigger("defeat");
		
		if (bossAudio.BossDefeatClip != null)
		{
			generalAudio.PlayOneShot(bossAudio.BossDefeatClip);
		}
	}
	
	protected override void UpdateMovementAudio(bool driving, bool transforming)
	{
		if (!enemyAudio)
		{
			return;
		}
		
		// Entering the driving or transforming state stops the current movement clip. Entering the
		// running state starts a random run clip, and later calls in that state start a new random
		// one whenever the last has finished.
		if (driving)
		{
			if (movementAudioState != MovementAudioState.Driving)
			{
				movementAudio.Stop();
					
				movementAudioState = MovementAudioState.Driving;
			}
		}
		else if (transforming)
		{
			if (movementAudioState != MovementAudioState.Transforming)
			{
				movementAudio.Stop();
					
				movementAudioState = MovementAudioState.Transforming;
			}
		}
		else if (movementAudioState != MovementAudioState.RunningForward)
		{
			if (enemyAudio.runClips.Length > 0)
			{
				movementAudio.clip = enemyAudio.runClips[UnityEngine.Random.Range(0, enemyAudio.runClips.Length - 1)];
				movementAudio.Play();
			}
					
			movementAudioState = MovementAudioState.RunningForward;
		}
		else if (!movementAudio.isPlaying && enemyAudio.runClips.Length > 0)
		{
			// This branch runs only when runClips is non-empty.
			movementAudio.clip = enemyAudio.runClips[UnityEngine.Random.Range(0, enemyAudio.runClips.Length - 1)];
			movementAudio.Play();
		}
	}
}
