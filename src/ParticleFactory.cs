/*
 * Pools particle effect instances. GetParticleSystem takes an instance for a prefab from the
 * inactive-particles cache and makes sure it has a CachedParticleSystem. It then moves the
 * instance under the active holder, restarts its effects and plays any attached effect audio.
 * ReleaseParticleSystem hands the instance back to the cache. numLiveInstances counts fetches
 * minus releases.
 */
using UnityEngine;

public class ParticleFactory : Singleton<ParticleFactory> {
	InstanceCache particleCache;
	int numLiveInstances;
	GameObject actives;
	
	// audio to play when the particle is spawned
	private ParticleEffectAudioController audioController;
	
	
	public void Awake() {
		GameObject pcache = new GameObject();
		pcache.name = "Inactive Particles";
		pcache.transform.parent = transform;
		particleCache = new InstanceCache(pcache);
		
		actives = new GameObject();
		actives.name = "Active Particles";
		actives.transform.parent= transform;
	}
	
	public GameObject GetParticleSystem(GameObject prefab) {
		GameObject holder = particleCache.RetrieveOrCreate<CachedParticleSystem>(prefab);
		CachedParticleSystem cached = holder.GetComponent<CachedParticleSystem>();
		if (cached == null) {
			cached = holder.AddComponent<CachedParticleSystem>();
		}
		
		numLiveInstances ++;

		holder.transform.parent = actives.transform;

		// Initialize records the prefab as the cache key and restarts every child particle system,
		// so it must run after the component has been ensured.
		cached.Initialize(prefab);
		
		// play the audio with the particle effect
		audioController = holder.GetComponent<ParticleEffectAudioController>();
		if (audioController != null) {
			audioController.PlaySfx();
		}
		
		return holder;
	}
	
	public GameObject GetParticleSystem(GameObject prefab, IKillParticles owner) {
		GameObject holder = GetParticleSystem(prefab);
		CachedParticleSystem cached = holder.GetComponent<CachedParticleSystem>();
		if (cached != null && owner != null) {
			// The owner can end the effect early through Kill, which unregisters it and returns it
			// to the pool.
			cached.AddKillParticlesOwner(owner);
		}
		return holder;
	}
	
	public void ReleaseParticleSystem(CachedParticleSystem partSys) {
		numLiveInstances --;
		
		particleCache.Store(partSys);
	}
}
