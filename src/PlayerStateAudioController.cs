/*
 * Plays success and defeat sounds through one audio source whose volume follows the sound-effects
 * setting from the volume controller.
 */
using UnityEngine;


public class PlayerStateAudioController : MonoBehaviour 
{
	public AudioSource generalAudio;
		
	public AudioClip successClip;
	public AudioClip defeatClip;
	

	void Awake()
	{
		// Registration happens only when a source is assigned, while OnDestroy removes the
		// callback in every case.
		if (generalAudio != null)
		{
			Singleton<VolumeController>.Instance.RegisterVolumeController(SetVolume);
		}
	}
	
	public void SetVolume(float sfxVolume, float musicVolume)
	{
		generalAudio.volume = sfxVolume;
	}
	
	void OnDestroy()
	{
		Singleton<VolumeController>.Instance.RemoveVolumeController(SetVolume);
	}
	
	public void OnDefeated()
	{
		if (defeatClip != null)
		{
			generalAudio.PlayOneShot(defeatClip);
		}
	}
	
	public void OnAchieved()
	{
		if (successClip != null)
		{
			generalAudio.PlayOneShot(successClip);
		}
	}
}
