using UnityEngine;

/// <summary>
/// Pools projectiles, keeping inactive ones and live ones under separate parents.
/// </summary>
public class ProjectileGenerator : Singleton<ProjectileGenerator>
{
	private InstanceCache projectileCache;
	private int numLiveInstances;
	
	private GameObject actives;
	
	/// <summary>
	/// Create projectile cache in the scene.
	/// </summary>
	public void Awake()
	{
		GameObject go = new GameObject();
		go.name = "Inactive Projectiles";
		go.transform.parent = transform;
		projectileCache = new InstanceCache(go);
		
		actives = new GameObject();
		actives.name = "Active Projectiles";
		actives.transform.parent = transform;
	}
	
	/// <summary>
	/// Grab a projectile from the cache, generating a new one if one is not available.
	/// </summary>
	public GameObject GetProjectile(GameObject prefab)
	{
		// Initialize runs on every retrieval, and velocities are cleared so the previous flight
		// does not carry over.
		GameObject projObject = projectileCache.RetrieveOrCreate<Projectile>(prefab);
		Projectile proj = projObject.GetComponent<Projectile>();
		numLiveInstances++;
		proj.Initialize(prefab);
		projObject.transform.parent = actives.transform;
		
		// Precautionary rigidbody reset
		if (projObject.rigidbody != null)
		{
			projObject.rigidbody.velocity = Vector3.zero;
			projObject.rigidbody.angularVelocity = Vector3.zero;
		}
		
		return projObject;
	}
	
	/// <summary>
	/// Returns a projectile to the cache for later use.
	/// </summary>
	/// <param name='projectile'>
	/// Projectile instance.
	/// </param>
	public void ReleaseProjectile(Projectile projectile)
	{
		// The counter has no guard, so releasing the same projectile twice drives it below the
		// real count.
		numLiveInstances--;
		projectileCache.Store(projectile);
	}
};
