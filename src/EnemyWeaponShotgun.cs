/*
 * Ranged weapon that fires numProjectiles pellets per shot, each sent in its own random direction,
 * with the weapon's damage split evenly among them.
 */
using System;
using UnityEngine;

public class EnemyWeaponShotgun : EnemyWeaponRanged {
	
	public int numProjectiles = 5;
	public float vertSpread = 5;
	public float horizSpread = 5;
	
	
	public override void Fire()
	{
		for( int i=0; i<numProjectiles; i++ ) {
			Projectile projScript = GetNewProjectile();
			Quaternion rot = transform.rotation;
			// Each pellet briefly points the transform along world back, offset by a random pitch
			// and yaw within the spreads. Firing then reads that aim, and the saved rotation is
			// restored.
			transform.rotation = Quaternion.LookRotation(Vector3.back);
			transform.rotation *= Quaternion.Euler(new Vector3(UnityEngine.Random.Range(-vertSpread, vertSpread),UnityEngine.Random.Range(-horizSpread, horizSpread),0));
	        projScript.Fire(transform, null, false);
			transform.rotation = rot;
	        projScript.sourceWeapon = this;
		}
        // Generate muzzle flash
        TriggerMuzzleFlash(transform);
	}

    public override void SetDamage(float damage_) {
        // For example, damage 10 with 5 pellets sets 2 per pellet.
        this.damage = damage_ / numProjectiles;
	}
} // class EnemyWeaponShotgun
