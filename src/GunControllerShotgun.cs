/*
 * Fires a volley of pooled projectiles, each turned by a random pitch and yaw offset, and divides
 * the damage evenly among them.
 */
using UnityEngine;

public class GunControllerShotgun : GunController
{
	public int numProjectiles;
	public float vertSpread;
	public float horizSpread;
	
	public override void Fire()
	{
		for (int i = 0; i < numProjectiles; ++i)
		{
			Projectile proj = GetNewProjectile(combatBehavior);
			Quaternion origRotation = weaponHook.transform.rotation;
			weaponHook.transform.rotation *= Quaternion.Euler(new Vector3(Random.Range(-vertSpread, vertSpread), Random.Range(-horizSpread, horizSpread), 0));
			proj.Fire(weaponHook.transform, null, false);
			weaponHook.transform.rotation = origRotation;
		}
	}
	
	public override void SetDamage(float damage)
	{
		// Splits the total damage, e.g. 40 over 8 projectiles gives 5 each.
		overrideDamage = damage / numProjectiles;
	}
}
