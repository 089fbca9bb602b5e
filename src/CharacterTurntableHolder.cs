/*
 * Shows a robot model and a car model under one parent: it spins the parent through its rigidbody,
 * drives the robot's Animator and level-up particles, and swaps models with timed coroutines.
 * While the counter animationLock is above zero, level-up effects, robot animations and model
 * switches are all refused. Start and ResetInteractions both leave the robot shown and the car
 * hidden, and ResetInteractions also stops the spin and clears the rotation.
 */
using UnityEngine;
using System.Collections;

public class CharacterTurntableHolder : MonoBehaviour {
	public CharacterWeaponPlacementManager weaponPlacementManager;
	public GameObject parentModels;
	public GameObject robotModel;
	public GameObject carModel;
	
	/// <summary>
	/// Seconds for each switch coroutine: the first of each pair counts from the exit trigger, the
	/// second from when the incoming model appears.
	/// </summary>
	public float robotToCarCarShowAfter;
	public float robotToCarRobotHideAfter;
	public float carToRobotRobotShowAfter;
	public float carToRobotCarHideAfter;
	
	public AudioClip transformAudioClip;
		
	private int animationLock = 0;
	public bool IsCurrentlyAnimating {
		get {
			return animationLock > 0;
		}
	}
	
	protected Transform levelupParticleSystems;
	
	public class AnimationStrings
	{
		//Robot
		public const string ROBOT_ANIM_LEFT_HAND_EQUIP = "LHandEquip";
		public const string ROBOT_ANIM_RIGHT_HAND_EQUIP = "RHandEquip";
		public const string ROBOT_ANIM_FIGHT_POS = "FightingPose";
		public const string ROBOT_ANIM_LEVEL_UP = "Levelup";
		
		//Car
		public const string CAR_ANIM_TRANS_OUT = "altModeExit";
		public const string CAR_ANIM_TRANS_IN = "altModeEnter";
		
		//Robot Trans Animations
		public const string ROBOT_ANIM_TRANS_IN = "robotModeEnter";
		public const string ROBOT_ANIM_TRANS_OUT = "robotModeExit";
	}
	
	protected void InitLateLiveVars () {
		// If no child has this name the field stays null and PlayLevelUpEffects does nothing.
		levelupParticleSystems = transform.FindChild("LevelUpParticles");
	}
	
	void Start () {
		InitLateLiveVars();
		robotModel.SetActive(true);
		carModel.SetActive(false);
	}
	
	public void ResetInteractions () {
		parentModels.rigidbody.angularVelocity = Vector3.zero;
		parentModels.transform.localRotation = Quaternion.identity;
		robotModel.SetActive(true);
		carModel.SetActive(false);
	}
	
	public void PlayLevelUpEffects () {
		if (animationLock <= 0 && levelupParticleSystems != null) {
			robotModel.GetComponent<Animator>().SetBool(AnimationStrings.ROBOT_ANIM_LEVEL_UP, true);
			
			levelupParticleSystems.gameObject.SetActive(true);
			
			var particles = levelupParticleSystems.GetComponentsInChildren<ParticleSystem>();
			foreach(ParticleSystem particle in particles)
			{
				particle.Play();
			}
		}
	}
	
	public void RotateModel (float degreeOffset) {
		// Replaces, rather than adds to, the spin, so each call sets a new rate about the vertical
		// axis.
		parentModels.rigidbody.angularVelocity = new Vector3(0, degreeOffset, 0);
	}
	
	public void PlayRobotAnimation (string animationString, float disableInteractionTime = 0) {
		if (animationLock <= 0) {
			robotModel.GetComponent<Animator>().SetBool(animationString, true);
			// With the default time of 0 the lock still lasts until the coroutine resumes after
			// its wait.
			StartCoroutine(SetAnimationLockForTime(disableInteractionTime));
		}
	}
	
	IEnumerator SetAnimationLockForTime(float time) {
		// The increment runs as soon as StartCoroutine is called, so a second call in the same
		// frame already sees the lock.
		animationLock++;
		yield return new WaitForSeconds(time);
		animationLock--;
	}
	
	public void SwitchToCar () {
		if (carModel.activeSelf || animationLock > 0)
		{
			return;
		}
		StartCoroutine(RobotToCar());
	}
	
	public void SwitchToRobot () {
		if (robotModel.activeSelf || animationLock > 0)
		{
			return;
		}
		StartCoroutine(CarToRobot());
	}
	
	IEnumerator RobotToCar () {
		animationLock++;
		robotModel.GetComponent<Animator>().SetTrigger(
			AnimationStrings.ROBOT_ANIM_TRANS_OUT);
		
		// Example: with 0.5 and 0.3 the lock lasts 0.8 s, with both models visible during the last
		// 0.3 s.
		yield return new WaitForSeconds(robotToCarCarShowAfter);
		carModel.SetActive(true);
		carModel.GetComponent<Animator>().SetTrigger(
			AnimationStrings.CAR_ANIM_TRANS_IN);
		
		yield return new WaitForSeconds(robotToCarRobotHideAfter);
		robotModel.SetActive(false);
		
		animationLock--;
	}
	
	IEnumerator CarToRobot () {
		animationLock++;
		carModel.GetComponent<Animator>().SetTrigger(
			AnimationStrings.CAR_ANIM_TRANS_OUT);
		
		yield return new WaitForSeconds(carToRobotRobotShowAfter);
		robotModel.SetActive(true);
		robotModel.GetComponent<Animator>().SetTrigger(
			AnimationStrings.ROBOT_ANIM_TRANS_IN);
		
		yield return new WaitForSeconds(carToRobotCarHideAfter);
		carModel.SetActive(false);
		
		animationLock--;
	}
}
