/*
 * Ramps the Bloom intensity on an assigned camera during a scene transition. Awake caches the
 * Bloom component, and PrepareTransition records its starting intensity and enables it.
 * UpdateTransition then adds intensity scaled by t; for example, a start of 1 with intensity 10 at
 * t 0.5 gives 6.
 */
using UnityEngine;

[AddComponentMenu("SceneTransitions/SmoothBloom")]
public class SceneTransitionBloom : SceneTransition
{
	public float intensity = 10.0f;
	public GameObject cameraObject = null;

	private Bloom bloom = null;
	private float intensityOrig = 0;

	void Awake()
	{
		if (cameraObject != null)
			bloom = cameraObject.GetComponent<Bloom>();
	}

	public override void PrepareTransition ()
	{
		if (bloom)
        {
            intensityOrig = bloom.bloomIntensity;
            bloom.enabled = true;
        }

		
		base.PrepareTransition();
	}
	
	public override void UpdateTransition(float t)
	{
		if (bloom)
		{
			bloom.bloomIntensity = intensityOrig + intensity * t;
		}
	}
}
