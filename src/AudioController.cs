/*
 * Plays sound clips through a single AudioSource that Awake adds to the object. SetVolume is
 * registered with VolumeController in Awake and removed in OnDestroy, and it applies the sfx
 * volume to that source and to NGUI sounds. Clips are looked up by name from the AudioDatas set in
 * the inspector.
 */
using UnityEngine;

[System.Serializable]
public class AudioData
{
    public AudioClip clip;
    public string name;
}

public class UISceneAudioController  : MonoBehaviour {
	
    public AudioData[] AudioDatas;
	
    public AudioSource GeneralAudio;
	
    void Awake()
    {
        // Any source assigned in the inspector is replaced here by a new one.
        GeneralAudio = gameObject.AddComponent<AudioSource>();
        Singleton<VolumeController>.Instance.RegisterVolumeController(SetVolume);
    }
	
    void OnDestroy()
    {
        Singleton<VolumeController>.Instance.RemoveVolumeController(SetVolume);
    }
	
    public void SetVolume(float sfxVolume, float musicVolume)
    {
        GeneralAudio.volume = sfxVolume;
        NGUITools.soundVolume = sfxVolume;
    }
	
    public AudioClip GetClip(string name)
    {
        // Linear search by exact name; with duplicate names the first entry wins, and an unknown
        // name gives null, which both play methods skip.
        foreach(AudioData data in AudioDatas)
        {
            if(data.name == name)
                return data.clip;
        }
        return null;
    }
    public void PlayOneShot(AudioClip clip)
    {		
        if (clip != null) 
        {
            // Clears looping only when nothing is playing, so a clip started by PlayLoop keeps looping.
            if (!GeneralAudio.isPlaying)
                GeneralAudio.loop = false;
            GeneralAudio.PlayOneShot (clip);
        }
    }
	
    public void PlayLoop(AudioClip clip)
    {
        if(clip != null)
        {
            // The looping clip becomes the source's own clip; one-shots play over it without
            // replacing it.
            GeneralAudio.loop = true;
            GeneralAudio.clip = clip;
            GeneralAudio.Play();
        }
    }
	
    public void Stop()
    {
        GeneralAudio.Stop();
    }
}
