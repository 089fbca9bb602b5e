/*
 * Camera effect that jitters rotation. OnEnter records the current rotation and the intensity.
 * Each EffectLateUpdate adds a random offset in ±intensity to every quaternion component of the
 * recorded rotation. It then lowers intensity by shakeDecay per second until it reaches zero,
 * which ends IsEffectActive.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour, CameraEffectInterface {

    /// <summary>
    /// Preset intensities to pass to SetCameraEffect.
    /// </summary>
    public const float STRONG = 0.025f;
    public const float MODERATE = 0.02f;
    public const float WEAK = 0.012f;

    public float shakeDecay;

    Quaternion originRotation;
    float currShakeIntensity = 0.0f;

    public bool IsEffectActive()
    {
        return currShakeIntensity > 0.0f;
    }

    public void OnEnter (float intensity) {
        originRotation = transform.rotation;
        currShakeIntensity = intensity;
    }

    public void EffectLateUpdate ()
    {
        if (currShakeIntensity > 0.0f)
        {
            transform.rotation = new Quaternion(originRotation.x + Random.Range(-currShakeIntensity, currShakeIntensity),
                                                originRotation.y + Random.Range(-currShakeIntensity, currShakeIntensity),
                                                originRotation.z + Random.Range(-currShakeIntensity, currShakeIntensity),
                                                originRotation.w + Random.Range(-currShakeIntensity, currShakeIntensity));
            
            // For example, intensity 0.02 with shakeDecay 0.1 lasts 0.2 seconds of scaled time.
            currShakeIntensity -= shakeDecay * Time.deltaTime;
        }
    }
}
