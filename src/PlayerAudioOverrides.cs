/*
 * Optional per-player clips replacing the default jump, step and car-form movement sounds.
 */
using UnityEngine;

public class PlayerAudioOverrides : MonoBehaviour
{
    public AudioClip jumpingClip;
    public AudioClip[] runStepsClips;
    public AudioClip[] altFormRunClips;
}
