using UnityEngine;

/// <summary>
/// A pooled effect that returns itself to ParticleFactory once its lifespan has run out or its
/// owner kills it.
/// </summary>
public class CachedParticleSystem : MonoBehaviour, ICacheable {
	GameObject prefab;
	float age;
	public float lifespan;
	ParticleSystem[] particleSystems;
	
	private int idNum;	// For pools
	
	private IKillParticles killParticlesOwner;
	
	public void Awake() {
		particleSystems = GetComponentsInChildren<ParticleSystem>(true);
		if (particleSystems.Length == 0) {
			TrailRenderer[] trails = GetComponentsInChildren<TrailRenderer>(true);
			if (trails.Length > 0) {
				for (int i = 0; i < trails.Length; i++) {
					// With only trails, lifespan is the longest trail time so the trails fade out
					// in full.
					lifespan = Mathf.Max(lifespan, trails[i].time);
				}
			} else {
				Debug.LogWarning(name + " has no ParticleSystems or TrailRenderers in object heirarchy!");
			}
		} else {
			for (int i = 0; i < particleSystems.Length; i++) {
				// Example: duration 2 with start lifetime 1.5 keeps the effect for 3.5 s. The
				// inspector value is a floor.
				lifespan = Mathf.Max(lifespan, particleSystems[i].duration + particleSystems[i].startLifetime);
			}
		}
		// The random 8-digit ID is not checked for uniqueness.
		idNum = Random.Range(10000000, 99999999);
	}
	
	void OnDisable() {
		// Need to cancel all particle systems.
		// Only have to do this with particle systems, trails don't emit, just linger
		foreach(ParticleSystem ps in particleSystems) {
			ps.Stop();
			ps.Clear();
		}
	}
	
	public GameObject CacheKey() {
		return prefab;
	}
	
	public void Initialize(GameObject prefabIn) {
		prefab = prefabIn;
		age = 0;
		
		for (int i = 0; i < particleSystems.Length; i ++) {
			ParticleSystem ps = particleSystems[i];
			// Stop and Clear come before Play so a reused instance does not show particles from
			// its last use.
			ps.Stop();
			ps.Clear();
			ps.Play();
		}
	}
	
	public void Remove() {
		if (killParticlesOwner != null) {
			// Unregisters first so the owner cannot kill an instance that is back in the pool or
			// reused.
			killParticlesOwner.KillParticlesUnregister(new KillParticlesDelegate(Kill));
		}
		ParticleFactory.Instance.ReleaseParticleSystem(this);
	}
	
	public void AddKillParticlesOwner(IKillParticles owner) {
		if (owner != null) {
			killParticlesOwner = owner;
			killParticlesOwner.KillParticlesRegister(new KillParticlesDelegate(Kill));
		}
	}
	
	// Interface KillParticles as an alternative to Remove.
	// The caller may still have a pointer to this particle system.
	// It'll go away in lifespan seconds.
	// It is safe to AddKillParticlesOwner after calling Remove, and before the next GameObject.SetActive(true) call.
	// RemoveKillParticlesOwner is handled in Remove.
	public void Kill() {
		Remove();
	}
	
	// Update is called once per frame
	public void Update () {
		age += Time.deltaTime;
		// A negative lifespan disables the automatic removal.
		if (lifespan >= 0 && age > lifespan) {
			Remove();
		}
	}
	
	public int GetID() {
		return idNum;
	}
}
