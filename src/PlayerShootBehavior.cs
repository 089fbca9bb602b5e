/*
 * Fires the ranged weapon automatically while the player is in robot form and in the Shooting
 * state, but not while in car form, attack dash, nightmare state or road rage. Shooting only
 * starts after acquisitionTime of unbroken Shooting; after that, each frame fires a shot if
 * fireRate seconds have passed since the last one and the aim IK has settled. Every shot rolls a
 * crit and aims at whatever enemy a forward sphere cast hit. Init(transformer) must run first to
 * set up references and the gun, and it then calls the base Init.
 */
using UnityEngine;

/// <summary>
/// Requirement for this behavior.
/// </summary>
[RequireComponent (typeof (PlayerController))]
[RequireComponent (typeof (PlayerStateMachine))]
public class PlayerShootBehavior : LateLoadedBehavior
{
    // Does this behavior control firing?
    public bool playerShoots = true;

    // Reference to gun.
    private GunController gun;				
    // Player stats for crit and fire rate.
    public float critChance;						
    public float fireRate;

    /// <summary>
    /// Player targeting vars
    /// </summary>
    public float acquisitionTime;
    public float acquisitionRange;

    public float sphereCastRadius;
    private float currentFiringTime;
    private float currentShotSpacing;
    public float targetingHeightOffset = 4.0f;

    private PlayerStateMachine stateMachine;
    private PlayerController playerController;
    private PlayerTransformer playerTransformer;

    private RootMotion.FinalIK.AimIK aimIK;

    public void Init( PlayerTransformer transformer )
    {
        stateMachine = GetComponent<PlayerStateMachine>();
        playerController = GetComponent<PlayerController>();
        playerTransformer = GetComponentInChildren<PlayerTransformer>();
        if (playerTransformer)
        {
            aimIK = playerTransformer.RobotNode.GetComponentInChildren<RootMotion.FinalIK.AimIK>();
        }

        currentFiringTime = 0f;
        // allow shooting from start.
        currentShotSpacing = fireRate;

        // control player firing based on transformer state.
        gun = transformer.gunController;

        // This overwrites any acquisitionTime set in the inspector with the value from the data
        // model config.
        acquisitionTime = (float)Singleton<DataModelManager>.Instance.DataModel.Config.RangedTargetTime;

        Init();
    }

	protected override void RealUpdate ()
	{
        // Spacing keeps growing even while not firing, so after a pause the next allowed shot
        // fires at once.
        currentShotSpacing += Time.deltaTime;
        if (playerShoots && stateMachine.InState(PlayerActionState.RobotForm) && !stateMachine.InState((PlayerActionState)(
                                                                                                        PlayerActionState.CarForm |
                                                                                                        PlayerActionState.AttackDash |
                                                                                                        PlayerActionState.NightmareState |
                                                                                                        PlayerActionState.RoadRage))) {

            if (stateMachine.InState(PlayerActionState.Shooting))
            {
                RaycastHit hit;

                // The cast runs every frame in Shooting, even during acquisition; it starts
                // targetingHeightOffset above the player and reaches acquisitionRange along the
                // enemy layer.
                bool foundEnemy = Physics.SphereCast(transform.position + (Vector3.up * targetingHeightOffset), sphereCastRadius, transform.forward, out hit, acquisitionRange, Constants.LayerMasks.Enemy);

                currentFiringTime += Time.deltaTime;

                if (currentFiringTime > acquisitionTime)
                {
                    // This is called every frame after acquisition, whether or not a shot goes off
                    // this frame.
                    playerController.TriggerUseRangedWeapon();
                    if (currentShotSpacing >= fireRate)
                    {
                        // Without an AimIK component, shots fire whenever spacing allows; with
                        // one, a weight of 0.95 or less skips the shot without resetting spacing,
                        // so it is tried again next frame.
                        if (aimIK == null || aimIK.GetIKSolver().GetIKPositionWeight() > .95f)
                        {
                        	
							// critChance is on a 0 to 100 scale in the roll below; a value of 25
							// makes about one shot in four a crit.
							Singleton<EventObserver>.Instance.PlayerAttacked(AttackType.Ranged);
							
							// Crit?
	                        bool isCrit = Random.Range(0.0f, 100.0f) <= critChance;
	
	                        // Resetting here limits shots to one per fireRate seconds; for example
	                        // a fireRate of 0.25 allows at most four shots per second.
	                        currentShotSpacing = 0f;
	                        Actor actor = null;

	                        if (foundEnemy)
	                        {
	                            // actor stays null when the cast hit nothing or the hit collider
	                            // has no Actor in its parents, and the gun is then given null.
	                            actor = Utilities.GetComponentInParents<Actor>(hit.collider.transform);
	                        }

	                        playerController.TriggerFireProjectile();

	                        if (isCrit)
	                        {
	                            gun.FireCritical(actor);
	                        }
	                        else
	                        {
	                            gun.FireAtActor(actor, false);
	                        }
                        }
                    }
                }
            }
            else
            {
                // Leaving Shooting, or leaving the allowed states below, resets acquisition, so
                // the full acquisitionTime must pass again before the next shot.
                currentFiringTime = 0f;
            }
        }
        else
        {
            currentFiringTime = 0f;
        }
	}
}
