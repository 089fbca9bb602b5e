using UnityEngine;

/// <summary>
/// Specific to Fixed enemies
/// They'll turn towards the player and attack
/// </summary>
public class CombatBehaviorShoot : CombatBehavior
{
	public GameObject weaponHook;
	
	private Enemy enemy;
	
	public Actor playerActor;
	
	public bool fireAtPlayer;
	public bool fireDownAtPlayer;
	public bool turnTowardsPlayer;
	
	public GunController gun;
	
	private bool firing;
	private float currentFiringTime;
	private float currentShotSpacing;
	private float flashTime;
	private bool flash;
	
	public GameObject tellObject;
	
	public bool turnWhenNotFiring;
	
	private bool turning;
	private float turnAngle;
	
	public float tellTime = 0.5f;
	public float fireRate = 0.5f;
	public float fireTime = 4f;
	public float coolDownTime = 3f;
	public float flashRate = 0.05f;
	public float turnSpeed = 360f;
	
	private void Start() 
	{
		enemy = Utilities.GetComponentInParents<Enemy>(transform);
		playerActor = PlayerController.instance.gameObject.GetComponent<Actor>();

		Initialize();
	}

	public override void Initialize ()
	{
		base.Initialize();

		// Without a gun the behavior starts idle and Update returns early.
		firing = gun != null;
		currentFiringTime = 0f;
		currentShotSpacing = 0f;
		flash = false;
		flashTime = 0f;
		
		if (tellObject != null)
		{
			// Hide the 'charging' indicator
			tellObject.SetActive(false);
		}
	}
	
	private void Update() 
	{
		if (gun == null)
		{
			return;
		}

		currentFiringTime += Time.deltaTime;
		
		if (firing)
		{
			// One cycle is tellTime of warning plus fireTime of shooting; with defaults 0.5 + 4 =
			// 4.5 s.
			if (currentFiringTime >= tellTime + fireTime)
			{
				// Initialize sets firing back to true, so the explicit false right after is
				// needed.
				Initialize();
				
				firing = false;
				
				if (turnWhenNotFiring)
				{
					// Mover angles used here: 0 while not firing, 180 while firing.
					enemy.GetComponent<Mover>().RotateTowards(0);
				}
			}
		}
		else
		{
			if (currentFiringTime >= coolDownTime)
			{
				// Resetting makes the next firing cycle start with the tell phase.
				currentFiringTime = 0f;
				
				firing = true;
				
				if (turnWhenNotFiring)
				{
					enemy.GetComponent<Mover>().RotateTowards(180);
				}
			}
		}
		
		if (firing)
		{
			// Start the ranged attack animation
			enemy.TriggerUseRangedWeapon(null);
			
			// While charging, just show the 'tell' animation
			if (currentFiringTime < tellTime)
			{
				if (tellObject != null)
				{
					// Show the 'charging' indicator
					tellObject.SetActive(true);
				}

				// flash toggles every flashRate seconds during the tell; nothing in this class
				// reads it.
				flashTime += Time.deltaTime;
				if (flashTime >= flashRate)
				{
					flash = !flash;
					flashTime = 0f;
				}
			}
			// Time to fire!
			else
			{
				if (tellObject != null)
				{
					// Hide the 'charging' indicator
					tellObject.SetActive(false);
				}

				// handle shot spacing timing
				currentShotSpacing -= Time.deltaTime;

				if (currentShotSpacing <= 0)
				{
					// Shot spacing starts at 0, so the first shot fires right after the tell ends.
					currentShotSpacing = fireRate;						

					// Point at the player before shooting
					if (turnTowardsPlayer && playerActor)
					{
						transform.LookAt(playerActor.transform);
					}
						
					// Fire the weapon, either straight ahead or at the player
					if (fireAtPlayer)
					{
						gun.FireAtActor(playerActor, false);
					}
					else if (fireDownAtPlayer)
					{
						// The bool argument selects aiming down at the player.
						gun.FireAtActor(playerActor, true);
					}
					else
					{
						gun.Fire();
					}
				}
			}
		}
	}
	
	// Override to give Bot turrets unique damage values
	public override void SetDamage(float damage)
	{
		if (gun != null)
			gun.SetDamage(damage);
	}
	
	// Returns if this enemy's shoot behavior is in the process of firing.
	public bool IsFiring()
	{
		return firing;
	}
}
