using UnityEngine;

/// <summary>
/// Lists audio clips specific to the Boss robot
/// </summary>
public class BossAudio : EnemyAudio
{
	/// <summary>
	/// Any of these may be left empty; the animation controller checks each one for null before
	/// playing it.
	/// </summary>
	public AudioClip BossMusicClip;								// Boss music track
	public AudioClip BossAppearClip;							// Boss entry animation sound effect
	public AudioClip BossSecondaryGunOutClip;					// Boss second gun deploy sound
	public AudioClip BossSecondaryGunInClip;					// Boss second gun retract sound
	public AudioClip BossSecondaryGunPreClip;					// Boss second gun pre-fire sound
	public AudioClip BossSecondaryGunFireClip;					// Boss second gun fire sound
	public AudioClip BossDefeatClip;							// Player defeats Boss sound
}
