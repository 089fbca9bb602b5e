/*
 * Each time this object is enabled, it takes a particle system for effectPrefab from the shared
 * ParticleFactory and moves it here.
 */
using UnityEngine;

public class EnvrionmentEffectSpawner : MonoBehaviour {

    public Transform effectPrefab;
	
	void OnEnable () {
        GameObject particleSystem = Singleton<ParticleFactory>.Instance.GetParticleSystem(effectPrefab.gameObject);
        particleSystem.transform.position = transform.position;
    }
}
