/*
 * Fires a projectile whose hit is decided at the moment of firing. A sphere cast along the
 * weapon's forward axis against the player layer makes it a certain hit on the player; otherwise
 * it has no target and no chance of an instant hit.
 */
using UnityEngine;

public class EnemyWeaponInstant : EnemyWeaponRanged {
    public float sphereCastRadius = 3f;
    
    public override void Fire() {
        Projectile projectile = GetNewProjectile();
        projectile.instantHitChance = 0f;
        
        // check if player is in the way
        Actor target = null;
        RaycastHit hit;
        if(Physics.SphereCast(transform.position, sphereCastRadius, transform.forward, out hit, Mathf.Infinity, Constants.LayerMasks.Player)) {
            projectile.instantHitChance = 1f;
            target = PlayerController.instance;
        }
        
        projectile.Fire(transform, target, false);
    }
}
