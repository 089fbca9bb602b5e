/*
 * Takes projectiles from the shared pool, ties each one to this gun and fires it from the weapon
 * hook, optionally aimed at an actor; subclasses change how many are fired and how damage is
 * split.
 */
using UnityEngine;

public class GunController : MonoBehaviour
{
	public GameObject projectilePrefab; 
	public GameObject weaponHook;
	public float overrideDamage;

	public CombatBehavior combatBehavior;

	public Vector3 GetVelocity()
	{
		// Walks up from this object: the first Rigidbody found supplies the velocity, and an Actor
		// without one stops the search with zero.
		for (Transform t = transform; t != null; t = t.parent)
		{
			if (t.rigidbody)
				return t.rigidbody.velocity;
			else if (t.GetComponent<Actor>() != null) // Protect against being a child of Actor that doesn't move
				return Vector3.zero;
		}
		return Vector3.zero;
	}

	/// <summary>
	/// Gets a projectile from the cache.
	/// </summary>
	/// <returns>
	/// Projectile.
	/// </returns>
	public Projectile GetNewProjectile(CombatBehavior combatBehavior)
	{
		GameObject proj = Singleton<ProjectileGenerator>.Instance.GetProjectile(projectilePrefab);
		Projectile projScript = proj.GetComponentInChildren<Projectile>();
		projScript.gun = (GunController)this;
		
        // Zero means no override, so the pooled projectile keeps the prefab damage it was
        // initialized with.
        if (overrideDamage != 0) {
            projScript.damage.damageAmount = overrideDamage;
        }
		return projScript;
	}

	public virtual void Fire()
	{
		Projectile proj = GetNewProjectile(combatBehavior);
		
		proj.Fire(weaponHook.transform, null, false);
	}

	public void FireCritical(Actor targetObject)
	{
		Projectile proj = GetNewProjectile(combatBehavior);
		
		// Change the damage amount of this crittable projectile
		proj.damage.damageAmount *= (float)Singleton<DataModelManager>.Instance.DataModel.Config.CritRangedMultiplier;
		
		
		// The multiplier is applied after the projectile is fetched, so it scales the fresh
		// damage, e.g. 10 with a multiplier of 1.5 becomes 15.
		proj.Fire(weaponHook.transform, targetObject, false);
	}
	
	public virtual void FireAtActor(Actor targetActor, bool maskX)
	{
		Projectile proj = GetNewProjectile(combatBehavior);
		proj.Fire(weaponHook.transform, targetActor, maskX);
	}

	public virtual void SetDamage(float damage)
	{
		overrideDamage = damage;
	}
}
