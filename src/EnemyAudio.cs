/*
 * One enemy's sound clips, read by EnemyAnimationController: random run clips, single event clips,
 * and ranged weapon clips looked up by AudioType, looping or one-shot.
 */
using UnityEngine;

public class EnemyAudio : MonoBehaviour
{
	[System.Serializable]
	public class RangedWeaponClip
	{
		public enum AudioType {None, MachineGun, Beam, Plasma, Shotgun, Mine, Main, Normal};
		public AudioType audioType;
		public bool looping = false;
		public AudioClip clip;
	}
	
	public AudioClip[] runClips;
	
	public AudioClip damageClip;
	public AudioClip deathClip;
	public AudioClip meleeSwingClip;
	public AudioClip transformToCarClip;
	public AudioClip transformToRobotClip;
	
	public RangedWeaponClip[] rangedWeaponClips;
}
