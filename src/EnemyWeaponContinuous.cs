/*
 * Ranged enemy weapon that keeps one muzzle-flash particle system running while it fires.
 * Initialize sets fireRate after the base setup, the flash never expires on its own, and
 * KillMuzzleFlash returns it to the ParticleFactory.
 */
using UnityEngine;
using ThriftDataModel;

public class EnemyWeaponContinuous : EnemyWeaponRanged {
    
    public override void Initialize() {
        base.Initialize();

        fireRate = 99999;
    }
    
    protected override GameObject TriggerMuzzleFlash(Transform weaponHookTransform) {
        GameObject obj = base.TriggerMuzzleFlash(weaponHookTransform);
        if(obj == null) return null;
        
        CachedParticleSystem system = obj.GetComponent<CachedParticleSystem>();
        
        // this particle system never dies - it is released explicitly in KillMuzzleFlash
        system.lifespan = -1;

        return obj;
    }
    
    protected override void KillMuzzleFlash() {
        if(muzzleFlash) {
            // Clearing the field after release means a second call does nothing.
            Singleton<ParticleFactory>.Instance.ReleaseParticleSystem(muzzleFlash.GetComponent<CachedParticleSystem>());
            muzzleFlash = null;
        }
    }
}
