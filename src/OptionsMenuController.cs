/*
 * Syncs the music and sound-effect toggles with the shared VolumeController's mute state and
 * forwards toggle changes to it.
 */
using UnityEngine;

public class OptionsMenuController : MonoBehaviour 
{
    public UIToggle BGMCheckbox;
    public UIToggle SFXCheckbox;

    void Awake()
    {
        // A checked box means not muted, and a volume below 0.05 counts as muted.
        BGMCheckbox.value = !Singleton<VolumeController>.Instance.IsMuted(VolumeController.VolumeType.Music);
        SFXCheckbox.value = !Singleton<VolumeController>.Instance.IsMuted(VolumeController.VolumeType.Sfx);
    }

	public void OnEnableBGM()
	{
		if(BGMCheckbox.value)
		{
			// Resume restores the volume saved at mute time if it is above 0.05, and otherwise
			// sets 1.
			Singleton<VolumeController>.Instance.Resume(VolumeController.VolumeType.Music);
		}
		else
		{
			Singleton<VolumeController>.Instance.Mute(VolumeController.VolumeType.Music);
		}
	}
	
	public void OnEnableSFX()
	{
		if(SFXCheckbox.value)
		{
			Singleton<VolumeController>.Instance.Resume(VolumeController.VolumeType.Sfx);
		}
		else
		{
			Singleton<VolumeController>.Instance.Mute(VolumeController.VolumeType.Sfx);
		}
	}
}
