using UnityEngine;
using System.Collections;

public class HoldParticlesForTransition : MonoBehaviour
{
	private ParticleSystem[] systems;

	void OnPrepareTransitionIn()
	{
		StartCoroutine(HoldParticles());
	}

	private IEnumerator HoldParticles()
	{
		// Particle children are hidden from one frame after preparation until the transition
		// begins.
		yield return 0;
		
		systems = GetComponentsInChildren<ParticleSystem>();
		foreach (var p in systems)
		{
			p.gameObject.SetActive(false);
		}
	}

	void OnBeginTransitionIn()
	{
		// If the transition begins before the coroutine has run, it is cancelled and there is nothing to re-enable.
		StopAllCoroutines();
		if (systems == null)
			return;

		foreach (var p in systems)
		{
			p.gameObject.SetActive(true);
		}
	}
}
