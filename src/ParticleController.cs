/*
 * Drives a particle system by setting its time to an intensity clamped to 0.0001–0.99 on each
 * physics step, tints it, and can push its intensity and colour to every ParticleController
 * beneath it.
 */
using UnityEngine;

public class ParticleController : MonoBehaviour 
{
	public float intensity;
	public bool applyIntensityToSubControllers;
	public Color color;
	
	private ParticleController[] subControllers;

	void Start()
	{
		// Includes this component itself, because GetComponentsInChildren also searches its own
		// GameObject.
		subControllers = GetComponentsInChildren<ParticleController>();
		CopyCurrentIntensityToChildren();
	}
	
	public void CopyCurrentIntensityToChildren() 
	{
		foreach(ParticleController p in subControllers)
		{
			p.intensity = intensity;
			p.color = color;
		}
	}
	
	public void StopAllParticles() 
	{
		enabled = false;
		particleSystem.Stop();
		
		foreach(ParticleController p in subControllers)
		{
			p.enabled = false;				
			p.particleSystem.Stop();
		}
	}

	void FixedUpdate() 
	{
		intensity = Mathf.Clamp(intensity,0.0001f, 0.99f);
		particleSystem.time = intensity;
		particleSystem.startColor = color;
		
		if(applyIntensityToSubControllers)
		{
			CopyCurrentIntensityToChildren();
		}
		
		if(!particleSystem.isPlaying)
			particleSystem.Play();
	}
}
