using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The VolumeController is used to record the preferred volume of sound effects and music. This volume will persist across scenes and game sessions and can be set via this class or in the Options menu UI.
/// </summary>
public class VolumeController : Singleton<VolumeController>
{
    /// <summary>
    /// Receives the effective volumes, which are 0 while a temporary mute is active, not
    /// necessarily the stored preferences.
    /// </summary>
    public delegate void SetVolumeDelegate(float sfxVolume, float musicVolume);

    public enum VolumeType
    {
        Sfx,
        Music,
    };

    private SetVolumeDelegate setVolumeCallback;
    private Dictionary<VolumeType, float> previousVolumes = new Dictionary<VolumeType, float>();

    private bool isMuteAllTemporary = false;
    private bool isMuteSFXTemporary = false;

    /// <summary>
    /// Registers a unity volume controller to use the volume control system.
    /// </summary>
    public void RegisterVolumeController(SetVolumeDelegate setVolumeCB)
    {
        // Init callback
        CallbackSetVolume(setVolumeCB);

        // Keep track of callbacks
        setVolumeCallback += setVolumeCB;
    }

    /// <summary>
    /// Removes a unity volume controller from the volume control system.
    /// </summary>
    public void RemoveVolumeController(SetVolumeDelegate setVolumeCB)
    {
        // Removing a delegate that was never registered leaves the list unchanged.
        setVolumeCallback -= setVolumeCB;
    }

    /// <summary>
    /// Sets the volume (0 - 1) for the given volume type.
    /// </summary>
    public void SetVolume(VolumeType volumeType, float volume)
    {
        // While everything is temporarily muted the new value is stored but not pushed, so
        // listeners keep hearing silence until ResumeAllTemorary.
        SetVolume(volumeType, volume, !isMuteAllTemporary);
    }

    /// <summary>
    /// Sets the volume (0 - 1) for the given volume type. Parameter invokeCallback decides if this change should be propagated to all callbacks.
    /// </summary>
    private void SetVolume(VolumeType volumeType, float volume, bool invokeCallback)
    {
        // The stored value is written as given, with no clamping to 0..1.
        SetValueAtPlayerPrefs(VolumeTypeToPrefsString(volumeType), volume);
        if (invokeCallback && setVolumeCallback != null)
        {
            CallbackSetVolume(setVolumeCallback);
        }
    }

    /// <summary>
    /// Mutes the given volume type. This will set the soundVolume to 0.
    /// </summary>
    public void Mute(VolumeType volumeType)
    {
        // Only mute if not already muted
        if (IsMuted(volumeType)) return;

        // Remembers the level before muting so Resume can restore it; a second Mute is skipped by
        // the IsMuted check and cannot overwrite this with 0.
        if (previousVolumes.ContainsKey(volumeType))
        {
            previousVolumes[volumeType] = GetVolume(volumeType);
        }
        else
        {
            previousVolumes.Add(volumeType, GetVolume(volumeType));
        }
        SetVolume(volumeType, 0);
    }

    /// <summary>
    /// Mutes all sounds and music (without touching the saved volumes)
    /// </summary>
    public void MuteAllTemporary()
    {
        isMuteAllTemporary = true;
        isMuteSFXTemporary = false;
        CallbackSetVolume(setVolumeCallback);
    }

    /// <summary>
    /// Restores all sounds and music (without touching the saved volumes)
    /// </summary>
    public void ResumeAllTemorary()
    {
        isMuteAllTemporary = false;
        isMuteSFXTemporary = false;
        CallbackSetVolume(setVolumeCallback);
    }

    /// <summary>
    /// Mutes all sound effects, but not music (without touching the saved volumes)
    /// </summary>
    public void MuteSFXTemporary()
    {
        // A full temporary mute takes precedence, so the SFX-only flag stays false while it is
        // active.
        isMuteSFXTemporary = !isMuteAllTemporary;
        CallbackSetVolume(setVolumeCallback);
    }

    /// <summary>
    /// Restores all sound effects, but not music (without touching the saved volumes)
    /// </summary>
    public void ResumeSFXTemporary()
    {
        isMuteSFXTemporary = false;
        CallbackSetVolume(setVolumeCallback);
    }

    /// <summary>
    /// Resumes the given volume type. If there was a previous volume, it will be restored. Otherwise it will be set back to 1.
    /// </summary>
    public void Resume(VolumeType volumeType)
    {
        // Only resume the sound if it is muted
        if (!IsMuted(volumeType)) return;

        // A remembered level at or below the mute threshold would leave the type still muted, so
        // full volume is used instead.
        if (previousVolumes.ContainsKey(volumeType) && previousVolumes[volumeType] > 0.05f)
        {
            SetVolume(volumeType, previousVolumes[volumeType]);
        }
        else
        {
            SetVolume(volumeType, 1);
        }
    }

    /// <summary>
    /// Returns whether the given type of sound is currently muted. A volume below 0.05 will count as muted.
    /// </summary>
    public bool IsMuted(VolumeType volumeType)
    {
        // Sound values may never reach actual 0 due to conversions
        return GetVolume(volumeType) < 0.05f;
    }

    public float GetVolume(VolumeType volumeType)
    {
        // A key that was never written reads as 1, so a fresh install starts unmuted at full
        // volume.
        return GetValueFromPlayerPrefs(VolumeTypeToPrefsString(volumeType));
    }

    private string VolumeTypeToPrefsString(VolumeType volumeType)
    {
        switch (volumeType)
        {
            case VolumeType.Sfx:
                return Constants.PlayerPrefKeys.SfxVolume;
            case VolumeType.Music:
                return Constants.PlayerPrefKeys.MusicVolume;
            default:
                return "unknown";
        }
    }

    private float GetValueFromPlayerPrefs(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetFloat(key);
        }
        // Default value
        return 1.0f;
    }

    private void SetValueAtPlayerPrefs(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }

    private void CallbackSetVolume(SetVolumeDelegate callback)
    {
        if (callback == null) return;

        // Temporary mutes only change what listeners receive; the PlayerPrefs values stay
        // untouched.
        float sfxVolume = (isMuteAllTemporary || isMuteSFXTemporary)? 0.0f : GetVolume(VolumeType.Sfx);
        float musicVolume = isMuteAllTemporary? 0.0f : GetVolume(VolumeType.Music);
        callback.Invoke(
            sfxVolume,
            musicVolume
        );
    }
}
