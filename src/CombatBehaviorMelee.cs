using UnityEngine;

/// <summary>
/// Specific to Bot ground enemies
/// Allows them to attack and look for Player to attack
/// </summary>
public class CombatBehaviorMelee : CombatBehavior
{
	public Collider meleeCollider;
	
	private Actor baseActor;
	private EnemyAnimationController animController;
	private Actor playerActor;
	
	private bool attacking;
	
	public AttackInfo attackDamage;
	
	private float currentAttackTime;
	
	public float attackTime = 1f;
	public float coolDownTime = 3f;
	
	private void Awake()
	{
	}
	
	// Use this for initialization
	private void Start () 
	{
		// Get the actor component in this tree
		Transform curTransform = transform;
		baseActor = curTransform.GetComponent<Actor>();
		// Walks up the parents until it finds an Actor, so the behavior can sit on a child object.
		while (!baseActor && curTransform.parent)
		{
			curTransform = curTransform.parent;
			baseActor = curTransform.GetComponent<Actor>();
		}
		
		if (!baseActor)
		{
			Debug.LogError("Could not find base Actor for CombatBehavior");
		}
		
		// Still runs if no Actor was found, so the error above is followed by an exception here.
		animController = baseActor.GetComponent<EnemyAnimationController>() as EnemyAnimationController;
		playerActor = PlayerController.instance.gameObject.GetComponent<Actor>();
		
		Initialize();
	}
	
	public override void Initialize ()
	{
		base.Initialize();
		
		meleeCollider.enabled = false;
		attacking = false;
		currentAttackTime = 0;
	}
	
	private void Update() 
	{
		// Counts down in both states: attack duration while attacking, cooldown otherwise.
		currentAttackTime -= Time.deltaTime;

		if (attacking)
		{
			if (currentAttackTime <= 0f) 
			{
				attacking = false;
				currentAttackTime = coolDownTime;
				meleeCollider.enabled = false;
			}
		}
		else
		{
			if (currentAttackTime <= 0f) 
			{
				// Attacks only a player less than 10 units behind in z and within 3 units
				// sideways.
				if (baseActor.transform.position.z > playerActor.transform.position.z)
				{
					if (baseActor.transform.position.z - playerActor.transform.position.z < 10)
					{
						if (Mathf.Abs(baseActor.transform.position.x - playerActor.transform.position.x) < 3f)
						{
							attacking = true;
							currentAttackTime = attackTime;
							// The collider stays off here; it is enabled elsewhere, presumably by
							// the animation.
							animController.TriggerMeleeAttack();
						}
					}
				}
				
			}
		}		
	}

	// override set parameter
	public override void SetDamage(float damage)
	{
		attackDamage.damageAmount = damage;
	}

	// disable attacking and reset cooldown timer
	public void DealtDamage()
	{
		meleeCollider.enabled = false;
		attacking = false;
		// A hit ends the attack early and starts the full cooldown.
		currentAttackTime = coolDownTime; 
	}
	
	// returns if this enemy's melee behavior is in the process of attacking
	public bool IsAttacking()
	{
		return attacking;
	}
}
