/*
 * Plays a one-shot clip on an assigned AudioSource and, when that source is set, follows the
 * global sound-effects volume through a VolumeController callback registered in Awake and removed
 * on destroy.
 */
using UnityEngine;

public class ParticleEffectAudioController : MonoBehaviour
{
	public AudioClip sfxClip;
	

	public AudioSource generalAudio;
	
	// Use this for initialization
	void Awake ()
	{
		if (generalAudio != null)
		{		
			VolumeController.Instance.RegisterVolumeController(SetVolume);
		}
	}
	
	void OnDestroy()
	{
		VolumeController.Instance.RemoveVolumeController(SetVolume);
	}
	
	public void SetVolume(float sfxVolume, float musicVolume)
	{
		generalAudio.volume = sfxVolume;
	}
	
	public void PlaySfx()
	{
		if (generalAudio != null && sfxClip != null)
		{			
			generalAudio.PlayOneShot(sfxClip);
		}
	}
}
