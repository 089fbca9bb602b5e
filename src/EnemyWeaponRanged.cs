/*
 * Drives a ranged enemy weapon through a repeating cycle of cooldown, tell and firing, advanced
 * each frame by Update. currentAttackTime counts up; once it reaches coolDownTime the weapon
 * starts attacking. It shows the tell object for tellTime, then fires every fireRate seconds until
 * tellTime plus attackTime has passed, when Initialize resets it and the weapon lowers. Each shot
 * takes a pooled projectile from the shared ProjectileGenerator, fires it from this transform and
 * requests a muzzle flash from the shared ParticleFactory.
 */
using UnityEngine;

public class EnemyWeaponRanged : EnemyWeapon {

    public GameObject projectilePrefab;

	public bool fireAtPlayer;
    public bool fireDownAtPlayer;
    public bool turnTowardsPlayer;
	public bool turnWhenNotFiring = true;
	
	private bool raiseWeapon;
	
	public float fireRate;
	private float currentShotSpacing;

	public GameObject muzzleFlashPrefab;
	protected GameObject muzzleFlash;
	
	public EnemyAudio.RangedWeaponClip.AudioType audioType;
	
	public override void Initialize() {
        base.Initialize();
        // Zero spacing makes the first shot fire on the first frame after the tell ends.
        currentShotSpacing = 0;
		// Makes the next Update raise the weapon once.
		raiseWeapon = true;
		if (mover != null && attacking && turnWhenNotFiring) {
			mover.RotateTowards(180);
		}
		KillMuzzleFlash();
    }
	
	public virtual void Update(){
		
		currentAttackTime += Time.deltaTime;
		
		if (raiseWeapon) {
			raiseWeapon = false;
			enemy.TriggerRaiseRangedWeapon(this);
		} 
		
		//is attacking
        if (attacking) {
			//has finished attacking
            if (currentAttackTime >= tellTime+attackTime) {
                // Initialize runs while attacking is still true, so its turn to 180 fires first.
                // The lines after it clear the raiseWeapon flag it set and turn the mover back to
                // 0.
                Initialize();
				attacking = false;
				raiseWeapon = false;
				enemy.TriggerLowerRangedWeapon(this);
				if (turnWhenNotFiring)
				{
					mover.RotateTowards(0);
				}
            }
		} else {
			//needs to start attacking
			if (currentAttackTime >= coolDownTime) {
				// Restarting the counter at zero makes the tell and the firing window measure from
				// this moment.
				currentAttackTime = 0;
				attacking = true;
				enemy.TriggerRaiseRangedWeapon(this);
				if (turnWhenNotFiring)
				{
					mover.RotateTowards(180);
				}
			}
		}
		
		// wind up
		if (attacking) {
			
			enemy.TriggerUseRangedWeapon(this);
			
			if (currentAttackTime < tellTime) {
				if(tellObject!=null)
					tellObject.SetActive(true);
			} else {
				if(tellObject!=null)
					tellObject.SetActive(false);
				
				// For example, with fireRate 0.5 the weapon fires when the tell ends and then
				// about every half second until the attack window closes.
				currentShotSpacing -= Time.deltaTime;
				
				if (currentShotSpacing <= 0) {
					currentShotSpacing = fireRate;
					if (turnTowardsPlayer && playerActor) {
						transform.LookAt(playerActor.transform);
					}
					enemy.TriggerFireRangedWeapon(this, audioType);
					// fireAtPlayer takes priority; fireDownAtPlayer aims at the same actor but
					// passes maskX true; with neither set, Fire shoots straight along this
					// transform.
					if (fireAtPlayer) {
						FireAtActor(playerActor, false);
					} else if (fireDownAtPlayer) {
                        FireAtActor(playerActor, true);
					} else {
						Fire();
					}
				}
			}
		}
	}

    public Projectile GetNewProjectile()
    {
        GameObject projectile = Singleton<ProjectileGenerator>.Instance.GetProjectile(projectilePrefab);
        Projectile projScript = projectile.GetComponentInChildren<Projectile>();
		// A damage of zero keeps the damage already set on the projectile prefab.
		if( damage!=0.0f )
        	projScript.damage.damageAmount = damage;
        return projScript;
    }
    
    public virtual void Fire()
    {
        Projectile projScript = GetNewProjectile();
        projScript.Fire(transform, null, false);

        // Generate muzzle flash
        TriggerMuzzleFlash(transform);

        projScript.sourceWeapon = this;
    }

    public void FireCritical(Actor targetActor)
    {
        Projectile projScript = GetNewProjectile();
        // The critical shot scales the projectile's damage by the configured ranged crit
        // multiplier before firing at the target.
        projScript.damage.damageAmount *= (float)Singleton<DataModelManager>.Instance.DataModel.Config.CritRangedMultiplier;
        projScript.Fire(transform, targetActor, false);

        // Generate muzzle flash
        TriggerMuzzleFlash(transform);

        projScript.sourceWeapon = this;
    }

    public virtual void FireAtActor(Actor targetActor, bool maskX)
    {
        Projectile projScript = GetNewProjectile();
        projScript.Fire(transform, targetActor, maskX);

        // Generate muzzle flash
        TriggerMuzzleFlash(transform);

        projScript.sourceWeapon = this;
    }

    protected virtual GameObject TriggerMuzzleFlash(Transform weaponHookTransform)
    {
        if (muzzleFlashPrefab)
        {
            Enemy enemy = Utilities.GetComponentInParents<Enemy>(weaponHookTransform.transform);

            // Generate muzzle flash
            muzzleFlash = Singleton<ParticleFactory>.Instance.GetParticleSystem(muzzleFlashPrefab);
            MatchPosition matchPosScript = muzzleFlash.GetComponent<MatchPosition>();
            if (matchPosScript)
            {
                matchPosScript.MatchTransform(weaponHookTransform);
            }
        }
        else
        {
            Debug.LogWarning("No muzzle flash assigned to weapon " + name);
        }
        // With no prefab, this returns whatever muzzleFlash held from an earlier shot, possibly
        // null.
        return muzzleFlash;
    }

    protected virtual void KillMuzzleFlash()
    {
        
    }
} // class EnemyWeaponRanged
