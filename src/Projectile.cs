using UnityEngine;
using static Constants;

public class Projectile : MonoBehaviour, ICacheable
{
    public float speed;
    public float lateralSpeed;
    public float lifespan;
    /// <summary>
    /// Projectiles are released once they fall this many units behind the player in z.
    /// </summary>
    public float killDistance = -5;	// Some projectiles behave differently and need their own age limits

    // Protect against live bullet teleportation
    private float minSweepSpeed = 100;
    
    /// <summary>
    /// If true, the shooter's speed is added to the launch speed.
    /// </summary>
    public bool speedRelativeToShooter = true;
    
    public AttackInfo damage;
    public float instantHitChance;
    
    public EnemyWeapon sourceWeapon;

    public GunController gun;

    public GameObject muzzleFlashPrefab;
    private GameObject muzzleFlash;
    public GameObject impactVFX;

    private GameObject prefab;
    
    private Transform playerTransform;
    private int idNum;

    private Rigidbody thisRigidbody;

    private Quaternion origRotation;
    
    protected float age;

    /// <summary>
    /// Overrides ICachable.CachKey
    /// </summary> <returns>The key</returns>
	public GameObject CacheKey()
	{
		return prefab;
	}	
	
	/// <summary>
	/// Cache rigidbody and original rotation and assign an id value
	/// </summary>
	private void Awake()
    {
        // The original rotation is kept so Fire can combine it with the aim rotation on every
        // reuse.
        thisRigidbody = rigidbody;
        origRotation = transform.rotation;
        // The id stays the same across pool reuse but is random, so two instances can share one.
        idNum = Random.Range(10000000, 99999999);
    }

    /// <summary>
    /// (For ObjectCache) Init the projectile.  This just resets the particle systems.
    /// This was for swamp emitters, but it is here too in case they become needed.
    /// </summary>
	public void Initialize(GameObject prefabIn)
	{
		prefab = prefabIn;
		age = 0;
		damage.targetVector = Vector3.zero;
		damage.damageAmount = prefabIn.GetComponent<Projectile>().damage.damageAmount;
		
		ParticleSystem[] ss = GetComponentsInChildren<ParticleSystem>();
		
		foreach (ParticleSystem s in ss)
		{
			s.Stop();
			s.Clear();
			s.Play();
		}
	}
	
	private void FixedUpdate()
    {
    

		// Fast projectiles sweep ahead each step so they cannot skip past colliders. Slower ones
		// are handled in OnCollisionEnter, so the two paths never overlap.
		if (rigidbody.velocity.magnitude < minSweepSpeed)
        {
            return;
        }
        
        float distance = thisRigidbody.velocity.magnitude * Time.fixedDeltaTime;
        
        RaycastHit hit;

		hit = new RaycastHit();
		
        bool result = thisRigidbody.SweepTest(thisRigidbody.velocity.normalized, out hit, distance);
		
        if ( result )
        {
            GameObject hitObject = hit.collider.gameObject;
           
			HandleCollision(hitObject, hit.point);
        }
    }

    /// <summary>
    /// Releases the projectile when no player exists, when it falls behind killDistance, or when it
    /// reaches its lifespan.
    /// </summary>
    private void Update()
    {
        if (PlayerController.instance == null)
        {
            Release();
            return;
        }

        // Cache player instance, this should never be null because if it is, we would've returned ealier
        if (playerTransform == null)
        {
            playerTransform = PlayerController.instance.transform;
        }

        float z = transform.position.z - playerTransform.position.z;

        if (z < killDistance)
        {
            Release();
            return;
        }

		// otherwise, kill by age
		age += Time.deltaTime;

		if (age >= lifespan)
		{
			Release();
			return;
		}
    }
	
	
	/// <summary>
	/// Throw projectile back in the cache
	/// </summary>
	public virtual void Release()
	{
		Singleton<ProjectileGenerator>.Instance.ReleaseProjectile(this);
	}
    
	/// <summary>
	/// Fire the projectile from the weapon hook.
	/// </summary>
	public virtual void Fire(Transform weaponHookTransform, Actor targetActor, bool maskX)
	{
		// Store the spawn position and rotation
		Vector3 weaponHookPosition = weaponHookTransform.position;
		Quaternion weaponHookRotation = weaponHookTransform.rotation;

        // The aim point defaults to 3 units above the target unless the target supplies a
        // HitTarget.
        if (targetActor != null)
        {
            Vector3 targetPosition = targetActor.transform.position + Vector3.up * 3;
			if (targetActor.HitTarget())
			{
				targetPosition = targetActor.HitTarget().transform.position;
			}

			weaponHookRotation = Quaternion.LookRotation(targetPosition - weaponHookPosition, Vector3.up);
			
            // A chance of exactly 1 deals damage at fire time, then zeroes the amount so the hit
            // on impact adds nothing.
            if (instantHitChance == 1)
            {
                targetActor.TakeDamage(damage, gameObject, null);
				damage.damageAmount = 0; // so it's not applied twice
                PlayImpactEffects(targetPosition, targetActor);
            }
        }

		// Manage rotation.  Make the bullet level with flat ground. The bullet velocity is already relative to the shooter.
		// Also, flip it, because the projectile is pointing in the opposite direction at spawn as originally coded.
		Vector3 euler = weaponHookRotation.eulerAngles;
		// Roll is removed and the prefab's own rotation is applied after the aim.
		weaponHookRotation = Quaternion.Euler(euler.x, euler.y, 0);
		
        // Assign rotation and position
        transform.position = weaponHookPosition;
        transform.rotation = weaponHookRotation * origRotation;

        float fireSpeed = speed + (speedRelativeToShooter ? gun.GetVelocity().magnitude : 0);

        // Main thrust, with spread (force relative to transform)
        Vector3 amountToAdd = weaponHookRotation * Vector3.forward * fireSpeed;
        
        // maskX keeps the shot moving in the y-z plane.
        if (maskX)
        {
            amountToAdd.x = 0;
        }
        
        thisRigidbody.AddForce(amountToAdd, ForceMode.VelocityChange);
    }

    private void OnCollisionEnter(Collision collision)
    {
		if (rigidbody.velocity.magnitude >= minSweepSpeed)
        {
            return;
        }
        // Uses the first contact point.
        HandleCollision(collision.gameObject, collision.contacts[0].point);
	}
	
	private void HandleCollision(GameObject hitObject, Vector3 collisionPoint)
	{
		bool shouldRelease = true;
		
		// This expects an Obstacle component in the parents of anything on the obstacle layer, and
		// an Actor on any hit not matched by a layer.
		if (hitObject.layer == Layers.Obstacle)
		{
			ZenleVia.Obstacle obstacle = Utilities.GetComponentInParents<ZenleVia.Obstacle>(hitObject.transform);
            obstacle.Break(transform);
		}
		else if(hitObject.layer == Layers.Ground)
		{
			// A hit on the ground drops the projectile to y = 0 and stops it, but does not release
			// it.
			shouldRelease = false;
			transform.position += new Vector3(0, -transform.position.y, 0);
			rigidbody.AddForce(-rigidbody.velocity, ForceMode.VelocityChange);
		}
        else if (hitObject.layer == Layers.Wall)
        {
            // hit wall, do nothing
        }
		else 
		{
			Actor actor = hitObject.GetComponent<Actor>();
					
			if(actor == null)
			{
				actor = Utilities.GetComponentInParents<Actor>(hitObject.transform);
			}

            actor.TakeDamage(damage, gameObject, null);
			actor.PlayDamgeSfx(damage.impactSfx);
			   
			if (instantHitChance == 0)	// instant hit guarantees another set of damage particles will be spawned at the impact point in this case too, so don't spawn them here
			{
				PlayImpactEffects(collisionPoint, actor);
			}
		}

		if (shouldRelease)
		{
			if (impactVFX != null)
			{
				GameObject impactParticle = Singleton<ParticleFactory>.Instance.GetParticleSystem(impactVFX);
				impactParticle.transform.position = transform.position;
			}
			
			Release();
		}
	}
	
	private void PlayImpactEffects(Vector3 position, Actor targetObject)
	{
		if (damage.impactParticles != null)
        {
            GameObject impactParticle = Singleton<ParticleFactory>.Instance.GetParticleSystem(damage.impactParticles.gameObject);
			impactParticle.transform.position = position;
		}
	}
	
	/// <summary>
	/// Gets the identifier number.  Unique per instance, IDs don't change with cache recycling.  This is used by Tag, and is useful for debugging.
	/// </summary>
	/// <returns>
	/// The identifier number
	/// </returns>
	public int GetIdNum()
	{
		return idNum;
	}
};
