using System;
using UnityEngine;
#pragma warning disable 0219
public class GachaRevealAudioController : MonoBehaviour 
{
	/// <summary>
	/// Name of the audio clips.
	/// </summary>
	[Serializable]
	public class RarityAudioClip
	{
		/// <summary>
		/// Values match the numeric rarity passed to GetRarityAudioClip.
		/// </summary>
		public enum RarityAudioType
		{
			Rare = 3,
			Epic = 4,
			Legendary = 5,
			Others = 0
		}
		public RarityAudioType audioType;
		public AudioClip sfxClip;
	}
	
	public AudioSource generalAudio;
	public AudioClip revealLoopClip;
	public AudioClip revealOpenClip;
	RarityAudioClip.RarityAudioType rarityAudioType;
	public RarityAudioClip[] rarityAudioClips;

	void Awake()
	{
		VolumeController.Instance.RegisterVolumeController(SetVolume);
	}


	void OnDestroy()
	{
		VolumeController.Instance.RemoveVolumeController(SetVolume);
	}

	/// <summary>
	/// Sets the volume.
	/// </summary>
	/// <param name="sfxVolume">Sfx volume.</param>
	/// <param name="musicVolume">Music volume.</param>
	public void SetVolume(float sfxVolume, float musicVolume)
	{
		generalAudio.volume = sfxVolume;
	}

	/// <summary>
	/// Gets the rarity audio clip.
	/// </summary>
	/// <returns>The rarity audio clip.</returns>
	/// <param name="rarity">Rarity.</param>
	public AudioClip GetRarityAudioClip(int rarity)
	{
		// rarityAudioType is a field and is not reset, so a rarity with no enum match reuses the
		// previous call's type, or Others (0) on the first call.
		foreach (RarityAudioClip.RarityAudioType type in Enum.GetValues(typeof(RarityAudioClip.RarityAudioType)))
		{
			if (rarity == (int) type)
			{
				rarityAudioType = type;
				break;
			}
		}
		// The first configured entry with a matching type wins; null when none is configured.
		foreach (RarityAudioClip clip in rarityAudioClips)
		{
			if (clip.audioType == rarityAudioType)
			{
				return clip.sfxClip;
			}
		}
		return null;
	}

	/// <summary>
	/// Plaies the rarity sfx.
	/// </summary>
	/// <param name="rarity">Rarity.</param>
	public void PlayRaritySfx(int rarity)
	{
		AudioClip clip = GetRarityAudioClip(rarity);
		if (clip != null)
		{
			generalAudio.PlayOneShot(clip);
			// PlayOneShot ignores the loop flag, so setting it here only affects clips played
			// through Play.
			generalAudio.loop  = false;
		}
	}

	/// <summary>
	/// Plaies the loop sfx.
	/// </summary>
	public void PlayLoopSfx()
	{
		generalAudio.PlayOneShot(revealLoopClip);
		generalAudio.loop = true;
	}

	/// <summary>
	/// Plaies the open sfx.
	/// </summary>
	public void PlayOpenSfx()
	{
		generalAudio.PlayOneShot(revealOpenClip);
		generalAudio.loop = false;
	}
}
