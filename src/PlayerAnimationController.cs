/*
 * Drives a two-form player (a robot and a car): its animators, FinalIK solvers and sound effects.
 * Init must run first: it caches components, turns the weapon and character definition AudioType
 * strings into enum values, registers the volume callback, and shows the car node while hiding the
 * robot node. Each frame RealUpdate picks the active animator, forces its override layer, replays
 * triggers queued while the robot was hidden, and passes state machine flags to
 * UpdateMovementAudio. RealLateUpdate then blends and runs the IK solvers. Gameplay calls the
 * Trigger methods, and the transform coroutines scale and toggle meshes while the state machine
 * stays in a form, ending the Transforming state.
 */
using System.Collections;
using RootMotion.FinalIK;
using UnityEngine;

[RequireComponent(typeof(PlayerStateMachine))]
[RequireComponent(typeof(PlayerController))]
public class PlayerAnimationController : LateLoadedBehavior
{
    /// <summary>
    /// Pairs a melee audio category with its swing and impact clips; TriggerMeleeAttack and
    /// TriggerMeleeImpact use the first array entry whose audioType equals meleeAudioType.
    /// </summary>
    [System.Serializable]
    public class MeleeAudioClip
    {
        /// <summary>
        /// The names must equal the definition AudioType strings exactly, since Init matches them
        /// with Enum.GetName and ordinal string equality.
        /// </summary>
        public enum MeleeAudioType
        {
            Blunt,
            Blade
        }
        public MeleeAudioType audioType;
        public AudioClip swingClip;
        public AudioClip impactClip;
    }

    /// <summary>
    /// Holds one firing clip per ranged audio category; TriggerFireProjectile plays the first entry
    /// that matches rangedAudioType.
    /// </summary>
    [System.Serializable]
    public class RangedAudioClip
    {
        public enum RangedAudioType
        {
            AssaultRifle,
            Gattling,
            IonCannon,
            Missile,
            SciFi_Pistol,
            SciFi_Rifle,
            Shotgun,
            Shuriken,
            Sniper,
            SubMachineGun
        }

        public RangedAudioType audioType;
        public AudioClip clip;
    }

    /// <summary>
    /// Holds a looping drive clip per vehicle category; UpdateMovementAudio picks it when the
    /// Driving state begins.
    /// </summary>
    [System.Serializable]
    public class CharacterAudioClip
    {
        public enum DrivingAudioType
        {
            Truck,
            MuscleCar,
            SportsCar
        }

        public DrivingAudioType audioType;
        public AudioClip clip;
    }

    /// <summary>
    /// If Init finds no enum name equal to the definition's AudioType, this keeps its earlier value
    /// (inspector-set or default).
    /// </summary>
    public MeleeAudioClip.MeleeAudioType meleeAudioType;
    public MeleeAudioClip[] meleeAudioClips;

    public RangedAudioClip.RangedAudioType rangedAudioType;
    public RangedAudioClip[] rangedAudioClips;
    public AudioClip altMeleeAudioClip;
    public AudioClip altRangedAudioClip;
    public CharacterAudioClip.DrivingAudioType drivingAudioType;
    public CharacterAudioClip[] characterAudioClips;

    public AudioSource generalAudio;
    public AudioClip transformToCarClip;
    public AudioClip transformToRobotClip;
    public AudioClip jumpingClip;
    public AudioClip dashClip;
    public AudioClip drivingClip;
    public AudioClip pickUpSparkClip;
    /// <summary>
    /// Footstep clips play one random clip per step; audioOverrides.runStepsClips replaces them
    /// when that array is not empty.
    /// </summary>
    public AudioClip[] runStepsClips;
    /// <summary>
    /// Used by TriggerStumble and TriggerHitReact; an empty array means no damage sound.
    /// </summary>
    public AudioClip[] damageClips;

    /// <summary>
    /// Taken from the transformer in Init; it may be null, and every read below checks for that
    /// first.
    /// </summary>
    private PlayerAudioOverrides audioOverrides;

    /// <summary>
    /// Records which movement sound is current, so UpdateMovementAudio starts a clip only when the
    /// state changes instead of every frame.
    /// </summary>
    private enum MovementAudioState
    {
        None,
        Jumping,
        Dashing,
        Running,
        Driving,
        Transforming
    }

    private MovementAudioState movementAudioState;
    public AudioSource movementAudio;

    /// <summary>
    /// botAnimator sits under the robot node and altAnimator under the car node; whether
    /// botAnimator's object is activeInHierarchy is used throughout to tell if the robot form is
    /// showing.
    /// </summary>
    private Animator botAnimator;
    private Animator altAnimator;

    private Transform thisTransform;
    private PlayerStateMachine stateMachine;
    private PlayerController playerController;

    private CCDIK botCCDIK;
    private FABRIK botFabrikIK;
    private AimIK botAimIK;
    /// <summary>
    /// Blend factors for easing the IK weight in UpdateIK: 0.5 closes half the gap to the goal each
    /// frame, 0.05 closes 5% of it.
    /// </summary>
    private const float IKTargetWeightFadeFactorUp = 0.5f;
    private const float IKTargetWeightFadeFactorDown = 0.05f;
    private Transform handTarget;
    private Transform weaponIKTarget;
    /// <summary>
    /// IKTargetWeight is the goal (0 or 1); IKTargetTimer counts down the seconds after a ranged
    /// use before the goal falls back to 0.
    /// </summary>
    private float IKTargetWeight;
    private float IKTargetTimer;
    private float IKTargetWeightFadeFactor;

    /// <summary>
    /// Requests made while the robot animator is inactive; RealUpdate sets the triggers once the
    /// robot is active again.
    /// </summary>
    private bool pendingDashAttack;
    private string pendingAttackType;
    private bool pendingDeathRun;

    private string overrideLayerName;

    /// <summary>
    /// Sets the named layer's weight to 1 and every other layer to 0, except layers already at full
    /// weight, which stay at 1. A null or empty name, or a name with no matching layer, leaves all
    /// weights as they were. Example: weights [1, 0.5, 0] with the override at index 2 become [1,
    /// 0, 1].
    /// </summary>
    private void UseOnlyOverrideLayer(Animator animator, string overrideLayerName)
    {
        if (!string.IsNullOrEmpty(overrideLayerName))
        {
            var layerIndex = -1;
            for (var i = 0; i < animator.layerCount; i++)
            {
                // string.Compare without options is case-sensitive and returns 0 only on a match.
                if (string.Compare(animator.GetLayerName(i), overrideLayerName) == 0)
                {
                    layerIndex = i;
                    break;
                }
            }

            if (layerIndex != -1)
            {
                for (var i = 0; i < animator.layerCount; i++)
                {
                    // The check is exact float equality, so a layer at 0.999 is set to 0.
                    if (i == layerIndex || animator.GetLayerWeight(i) == 1.0f)
                    {
                        animator.SetLayerWeight(i, 1.0f);
                    }
                    else
                    {
                        animator.SetLayerWeight(i, 0.0f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Finds each solver under the robot node; any of them may be missing. Weights start at zero
    /// and the components are disabled, so the solvers are driven by the manual Update calls in
    /// UpdateIK.
    /// </summary>
    private void InitIK(PlayerTransformer playerTransformer)
    {
        botAimIK = playerTransformer.RobotNode.GetComponentInChildren<AimIK>();
        botCCDIK = playerTransformer.RobotNode.GetComponentInChildren<CCDIK>();
        botFabrikIK = playerTransformer.RobotNode.GetComponentInChildren<FABRIK>();
        handTarget = playerTransformer.RangedWeaponHandTarget;
        weaponIKTarget = playerTransformer.RangedWeaponAimTarget;
        IKTargetWeight = 0f;
        // Starts with the slow fade, so the first ranged use is the thing that raises the weight.
        IKTargetWeightFadeFactor = IKTargetWeightFadeFactorDown;

        if (botCCDIK != null)
        {
            botCCDIK.GetIKSolver().SetIKPositionWeight(IKTargetWeight);
            botCCDIK.Disable();
        }

        if (botFabrikIK != null)
        {
            botFabrikIK.GetIKSolver().SetIKPositionWeight(IKTargetWeight);
            botFabrikIK.Disable();
        }

        if (botAimIK != null)
        {
            botAimIK.GetIKSolver().SetIKPositionWeight(IKTargetWeight);
            botAimIK.Disable();
        }
    }

    /// <summary>
    /// Must be called before the update methods run, since RealUpdate and RealLateUpdate read
    /// stateMachine and the animators set here. It ends by calling the parameterless Init overload.
    /// </summary>
    public void Init(PlayerTransformer playerTransformer,
        ThriftProtocol.Character character,
        ThriftProtocol.MeleeWeapon meleeWeapon,
        ThriftProtocol.RangedWeapon rangedWeapon)
    {
        thisTransform = transform;
        stateMachine = GetComponent<PlayerStateMachine>();
        playerController = GetComponent<PlayerController>();

        botAnimator = playerTransformer.RobotNode.GetComponentInChildren<Animator>();
        altAnimator = playerTransformer.CarNode.GetComponentInChildren<Animator>();

        InitIK(playerTransformer);

        overrideLayerName = playerTransformer.AnimOverridesLayerName;

        // The player starts in car form: the car node is shown and the robot node hidden, so robot
        // triggers are queued until the robot appears.
        playerTransformer.CarNode.SetActive(true);
        playerTransformer.RobotNode.SetActive(false);

        var meleeDefinition = Singleton<DataModelManager>.Instance.DataModel.MeleeWeaponDefinitionForId(meleeWeapon.DefinitionId);
        var rangedDefinition = Singleton<DataModelManager>.Instance.DataModel.RangedWeaponDefinitionForId(rangedWeapon.DefinitionId);

        // Finds the enum value whose name equals the definition's AudioType text; for example
        // "Blade" gives Blade. With no match the loop ends without assigning anything.
        foreach (var audioType in System.Enum.GetValues(typeof(MeleeAudioClip.MeleeAudioType)))
        {
            if (string.Equals(meleeDefinition.AudioType,
                System.Enum.GetName(typeof(MeleeAudioClip.MeleeAudioType), audioType)))
            {
                meleeAudioType = (MeleeAudioClip.MeleeAudioType) audioType;
                break;
            }
        }

        foreach (var audioType in System.Enum.GetValues(typeof(RangedAudioClip.RangedAudioType)))
        {
            if (string.Equals(rangedDefinition.AudioType,
                System.Enum.GetName(typeof(RangedAudioClip.RangedAudioType), audioType)))
            {
                rangedAudioType = (RangedAudioClip.RangedAudioType) audioType;
                break;
            }
        }

        var characterDefinition = Singleton<DataModelManager>.Instance.DataModel.CharacterDefinitionForId(character.DefinitionId);

        foreach (var audioType in System.Enum.GetValues(typeof(CharacterAudioClip.DrivingAudioType)))
        {
            if (string.Equals(characterDefinition.AudioType,
                System.Enum.GetName(typeof(CharacterAudioClip.DrivingAudioType), audioType)))
            {
                drivingAudioType = (CharacterAudioClip.DrivingAudioType) audioType;
                break;
            }
        }
        
        audioOverrides = playerTransformer.audioOverrides;

        movementAudioState = MovementAudioState.None;

        // Registers SetVolume so global volume changes reach both audio sources; OnDestroy removes
        // the same callback.
        Singleton<VolumeController>.Instance.RegisterVolumeController(SetVolume);

        Init();
    }

    void OnDestroy()
    {
        Singleton<VolumeController>.Instance.RemoveVolumeController(SetVolume);
    }

    /// <summary>
    /// When the ranged timer crosses zero, the goal returns to 0 with the slow fade. Each solver's
    /// weight is then eased as w*(1-f) + goal*f; with w=0, goal 1 and f 0.5 the weight goes 0.5,
    /// 0.75, 0.875. While paused the weight is frozen, but the target position and solver Update
    /// still run, so the pose keeps following the targets.
    /// </summary>
    private void UpdateIK()
    {
        if (IKTargetTimer > 0f)
        {
            // Uses scaled Time.deltaTime, so the one-second hold follows the time scale.
            IKTargetTimer -= Time.deltaTime;
            if (IKTargetTimer <= 0f)
            {
                IKTargetWeight = 0f;
                IKTargetWeightFadeFactor = IKTargetWeightFadeFactorDown;
            }
        }

        if (botCCDIK != null && handTarget != null)
        {
            var botCCDIKSolver = botCCDIK.GetIKSolver();
            if (!Singleton<TimeScaler>.Instance.Paused())
            {
                var currentWeight = botCCDIKSolver.GetIKPositionWeight();
                botCCDIKSolver.SetIKPositionWeight(currentWeight * (1f - IKTargetWeightFadeFactor) + IKTargetWeight * IKTargetWeightFadeFactor);
            }
            botCCDIKSolver.SetIKPosition(handTarget.position);
            botCCDIKSolver.Update();
        }

        if (botFabrikIK != null && handTarget != null)
        {
            var botFabrikIKSolver = botFabrikIK.GetIKSolver();
            if (!Singleton<TimeScaler>.Instance.Paused())
            {
                var currentWeight = botFabrikIKSolver.GetIKPositionWeight();
                botFabrikIKSolver.SetIKPositionWeight(currentWeight * (1f - IKTargetWeightFadeFactor) + IKTargetWeight * IKTargetWeightFadeFactor);
            }
            botFabrikIKSolver.SetIKPosition(handTarget.position);
            botFabrikIKSolver.Update();
        }

        // CCDIK and FABRIK pull the hand to handTarget, while AimIK points the weapon at
        // weaponIKTarget.
        if (botAimIK != null && weaponIKTarget != null)
        {
            var botAimIKSolver = botAimIK.GetIKSolver();
            if (!Singleton<TimeScaler>.Instance.Paused())
            {
                var currentWeight = botAimIKSolver.GetIKPositionWeight();
                botAimIKSolver.SetIKPositionWeight(currentWeight * (1f - IKTargetWeightFadeFactor) + IKTargetWeight * IKTargetWeightFadeFactor);
            }
            botAimIKSolver.IKPosition = weaponIKTarget.position;
            botAimIKSolver.Update();
        }
    }

    /// <summary>
    /// Flags are checked in priority order: driving, jumping, dashing, transforming, otherwise
    /// running. A clip starts mainly when the state changes; dashing replays while the flag stays
    /// set, and running starts a new random step whenever the previous one has ended.
    /// </summary>
    private void UpdateMovementAudio(bool jumping, bool dashing, bool driving, bool transforming)
    {
        if (driving)
        {
            if (movementAudioState != MovementAudioState.Driving)
            {
                // Writes the first matching entry into the drivingClip field, so the inspector
                // value of drivingClip is used only when no entry matches.
                foreach (CharacterAudioClip characterClip in characterAudioClips)
                {
                    if (characterClip.audioType == drivingAudioType)
                    {
                        drivingClip = characterClip.clip;
                        break;
                    }
                }

                AudioClip[] overridesAtlClips = null;
                // Override alt-form clips win over the driving clip when there are any; a random
                // one is picked and looped.
                if (audioOverrides != null && audioOverrides.altFormRunClips.Length > 0) {
                    overridesAtlClips = audioOverrides.altFormRunClips;
                }
                
                if (overridesAtlClips != null && overridesAtlClips.Length > 0)
                {
                    // Random.Range with int arguments excludes the upper bound, so with 3 clips it
                    // returns 0, 1 or 2.
                    movementAudio.clip = overridesAtlClips[Random.Range(0, overridesAtlClips.Length)];
                    movementAudio.Play();
                    movementAudio.loop = true;
                }
                else if (drivingClip != null)
                {
                    movementAudio.clip = drivingClip;
                    movementAudio.Play();
                    movementAudio.loop = true;
                }

                // The state is set even when no clip played, so nothing is retried until the state
                // changes.
                movementAudioState = MovementAudioState.Driving;
            }
        }
        else if (jumping)
        {
            if (movementAudioState != MovementAudioState.Jumping)
            {
                if (jumpingClip != null)
                {
                    var jumpingClipToPlay = jumpingClip;
                    if (audioOverrides != null && audioOverrides.jumpingClip != null)
                    {
                        jumpingClipToPlay = audioOverrides.jumpingClip;
                    }
                    movementAudio.clip = jumpingClipToPlay;
                    movementAudio.Play();
                    movementAudio.loop = false;
                }

                movementAudioState = MovementAudioState.Jumping;
            }
        }
        else if (dashing)
        {
            if (movementAudioState != MovementAudioState.Dashing)
            {
                if (dashClip != null)
                {
                    movementAudio.clip = dashClip;
                    movementAudio.Play();
                    movementAudio.loop = false;
                }

                movementAudioState = MovementAudioState.Dashing;
            }
            else if (!movementAudio.isPlaying)
            {
                movementAudio.Play();
                movementAudio.loop = false;
            }
        }
        else if (transforming)
        {
            // Stops the current movement sound once on entering the transform; the transform
            // sounds play on generalAudio in the coroutines.
            if (movementAudioState != MovementAudioState.Transforming)
            {
                movementAudio.Stop();
            }

            movementAudioState = MovementAudioState.Transforming;
        }
        else
        {
            // Running is the fallback when no other flag is set; override step clips replace the
            // defaults when there are any.
            var stepsClips = runStepsClips;
            if (audioOverrides != null && audioOverrides.runStepsClips.Length > 0)
            {
                stepsClips = audioOverrides.runStepsClips;
            }
            
            if (movementAudioState != MovementAudioState.Running)
            {
                if (stepsClips.Length > 0)
                {
                    movementAudio.clip = stepsClips[Random.Range(0, stepsClips.Length)];
                    movementAudio.Play();
                    movementAudio.loop = false;
                }

                movementAudioState = MovementAudioState.Running;
            }
            else if (!movementAudio.isPlaying && stepsClips.Length > 0)
            {
                movementAudio.clip = stepsClips[Random.Range(0, stepsClips.Length)];
                movementAudio.Play();
                movementAudio.loop = false;
            }
        }
    }

    /// <summary>
    /// Runs IK only when the robot form is showing; the car form has no IK.
    /// </summary>
    protected override void RealLateUpdate()
    {
        base.RealLateUpdate();
        
        if (botAnimator.gameObject.activeInHierarchy)
        {
            UpdateIK();
        }
    }

    /// <summary>
    /// Car form is checked first, then a visible robot; if neither applies, nothing is updated this
    /// frame.
    /// </summary>
    protected override void RealUpdate()
    {
        if (stateMachine.InState(PlayerActionState.CarForm))
        {
            UseOnlyOverrideLayer(altAnimator, overrideLayerName);

            var transforming = stateMachine.InState(PlayerActionState.Transforming);
            // CarForm is already known to be true here, so driving equals !transforming.
            var driving = stateMachine.InState(PlayerActionState.CarForm) && !transforming;

            // Movement audio
            UpdateMovementAudio(false, false, driving, transforming);
        }
        else if (botAnimator.gameObject.activeInHierarchy)
        {
            UseOnlyOverrideLayer(botAnimator, overrideLayerName);

            // Sets the attack trigger queued by TriggerMeleeAttack while the robot was hidden;
            // only the most recent attackType is kept.
            if (pendingDashAttack)
            {
                botAnimator.SetTrigger(pendingAttackType);
                pendingDashAttack = false;
            }

            if (pendingDeathRun)
            {
                botAnimator.SetTrigger("deathRun");
                pendingDeathRun = false;
            }

            var jumping = stateMachine.InState(PlayerActionState.Jump);
            var dashing = stateMachine.InState(PlayerActionState.Dash);

            // Copies the state machine's jump and dash states to the animator every frame.
            botAnimator.SetBool("jumping", jumping);
            botAnimator.SetBool("dashing", dashing);

            var transforming = stateMachine.InState(PlayerActionState.Transforming);

            // Movement audio
            UpdateMovementAudio(jumping, dashing, false, transforming);
        }
    }

    public void SetHorizontalLean(float value)
    {
        botAnimator.SetFloat("direction", value);
    }

    /// <summary>
    /// Both sources follow the SFX volume; musicVolume is not used.
    /// </summary>
    public void SetVolume(float sfxVolume, float musicVolume)
    {
        generalAudio.volume = sfxVolume;
        movementAudio.volume = sfxVolume;
    }

    /// <summary>
    /// Shows the melee weapon and starts the dash animation only when the robot is visible;
    /// otherwise the call does nothing.
    /// </summary>
    public void TriggerDashEnter()
    {
        if (botAnimator.gameObject.activeInHierarchy)
        {
            TriggerUseMeleeWeapon();
            botAnimator.SetTrigger("dashEnter");
        }
    }

    /// <summary>
    /// The attack event and swing sound always fire; the animation trigger is set now if the robot
    /// is visible, otherwise it is queued for RealUpdate.
    /// </summary>
    public void TriggerMeleeAttack(string attackType)
    {
        Singleton<EventObserver>.Instance.PlayerAttacked(AttackType.Melee);

        foreach (MeleeAudioClip meleeClip in meleeAudioClips)
        {
            if (meleeClip.audioType == meleeAudioType)
            {
                generalAudio.PlayOneShot(meleeClip.swingClip);
                break;
            }
        }

        if (botAnimator.gameObject.activeInHierarchy)
        {
            TriggerUseMeleeWeapon();
            botAnimator.SetTrigger(attackType);
        }
        else
        {
            pendingDashAttack = true;
            pendingAttackType = attackType;
        }
    }

    public void TriggerMeleeImpact()
    {
        foreach (MeleeAudioClip meleeClip in meleeAudioClips)
        {
            if (meleeClip.audioType == meleeAudioType)
            {
                generalAudio.PlayOneShot(meleeClip.impactClip);
                break;
            }
        }
    }

    /// <summary>
    /// Shows the melee weapon and drops the IK goal to 0 with the slow fade, releasing the ranged
    /// aim pose.
    /// </summary>
    public void TriggerUseMeleeWeapon()
    {
        if (botAnimator != null && botAnimator.gameObject != null && botAnimator.gameObject.GetComponent<CharacterWeaponPlacementManager>() != null)
        {
            botAnimator.gameObject.GetComponent<CharacterWeaponPlacementManager>().UseMeleeWeapon();
        }
        else
        {
            Log.Error("Robot doesn't have a Melee weapon");
        }

        IKTargetWeight = 0f;
        IKTargetWeightFadeFactor = IKTargetWeightFadeFactorDown;
    }

    /// <summary>
    /// Shows the ranged weapon and sets the IK goal to full weight with the fast fade for one
    /// second, after which UpdateIK returns it to 0. Each call resets the timer to 1.
    /// </summary>
    public void TriggerUseRangedWeapon()
    {
        if (botAnimator != null && botAnimator.gameObject != null && botAnimator.gameObject.GetComponent<CharacterWeaponPlacementManager>() != null)
        {
            botAnimator.gameObject.GetComponent<CharacterWeaponPlacementManager>().UseRangedWeapon();
        }
        else
        {
            Log.Error("Robot doesn't have a Ranged weapon");
        }

        IKTargetWeight = 1f;
        IKTargetTimer = 1f;
        IKTargetWeightFadeFactor = IKTargetWeightFadeFactorUp;
    }

    /// <summary>
    /// Plays the firing clip of the first entry matching rangedAudioType; nothing plays if none
    /// matches.
    /// </summary>
    public void TriggerFireProjectile()
    {
        foreach (RangedAudioClip rangedClip in rangedAudioClips)
        {
            if (rangedClip.audioType == rangedAudioType)
            {
                generalAudio.PlayOneShot(rangedClip.clip);
                break;
            }
        }
    }

    /// <summary>
    /// Hides the weapons only when the placement component exists; unlike the other weapon calls it
    /// logs nothing otherwise.
    /// </summary>
    public void TriggerUseNoWeapon()
    {
        if (botAnimator != null && botAnimator.gameObject != null && botAnimator.gameObject.GetComponent<CharacterWeaponPlacementManager>() != null)
        {
            botAnimator.gameObject.GetComponent<CharacterWeaponPlacementManager>().HideWeapons();
        }
    }

    public void OnPickUpCollectible()
    {
        generalAudio.PlayOneShot(pickUpSparkClip);
    }

    /// <summary>
    /// After 0.25 s shows the car mesh, refreshes the damage effects and plays the car sound, then
    /// waits frame by frame until CarForm ends.
    /// </summary>
    public IEnumerator CarTransformEnter(GameObject CarMesh)
    {
        yield return new WaitForSeconds(0.25f);

        CarMesh.SetActive(true);
        playerController.CheckCreateDamageVfx();

        if (transformToCarClip != null)
        {
            generalAudio.PlayOneShot(transformToCarClip);
        }

        var scaleTime = 0f;
        while (stateMachine.InState(PlayerActionState.CarForm))
        {
            scaleTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Shrinks the robot as scale = max(1 - 2t, 0.3): t=0.2 gives 0.6, and from t=0.35 on it stays
    /// at 0.3. After 0.4 s the mesh is hidden and the Transforming state is asked to end. The loop
    /// runs while CarForm holds.
    /// </summary>
    public IEnumerator RobotTransformExit(GameObject RobotMesh)
    {
        if (botAnimator.gameObject.activeInHierarchy)
        {
            TriggerUseNoWeapon();
            botAnimator.SetTrigger("robotToCar");
        }

        yield return new WaitForSeconds(0.25f);

        {
            var scaleTime = 0f;
            var scaleFactor = 1f;
            while (stateMachine.InState(PlayerActionState.CarForm))
            {
                scaleFactor = Mathf.Max(1f - scaleTime * 2f, 0.3f);
                RobotMesh.transform.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);

                scaleTime += Time.deltaTime;

                // The activeInHierarchy check makes the hide and AttemptEndState happen only once.
                if (scaleTime > 0.4f && RobotMesh.activeInHierarchy)
                {
                    RobotMesh.SetActive(false);

                    stateMachine.AttemptEndState(PlayerActionState.Transforming);
                }

                yield return new WaitForEndOfFrame();
            }
        }
    }

    /// <summary>
    /// Grows the robot as scale = min(0.7 + 4t, 1): t=0 gives 0.7, t=0.05 gives 0.9, and from
    /// t=0.075 on it is 1. When RobotForm ends, the melee weapon is shown again if the robot is
    /// still visible.
    /// </summary>
    public IEnumerator RobotTransformEnter(GameObject RobotMesh)
    {
        yield return new WaitForSeconds(0.1f);

        RobotMesh.SetActive(true);
        playerController.CheckCreateDamageVfx();

        if (transformToRobotClip != null)
        {
            generalAudio.PlayOneShot(transformToRobotClip);
        }

        yield return new WaitForEndOfFrame();

        {
            var scaleTime = 0f;
            var scaleFactor = 0f;
            while (stateMachine.InState(PlayerActionState.RobotForm))
            {
                scaleFactor = Mathf.Min(0.7f + scaleTime * 4f, 1f);
                RobotMesh.transform.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);

                scaleTime += Time.deltaTime;

                yield return new WaitForEndOfFrame();
            }
        }
        
        if (botAnimator.gameObject.activeInHierarchy)
        {
            TriggerUseMeleeWeapon();
        }
    }

    /// <summary>
    /// Stops fire damage and starts the car exit animation; after 0.2 s in RobotForm the car mesh
    /// is hidden once and Transforming is asked to end.
    /// </summary>
    public IEnumerator CarTransformExit(GameObject CarMesh)
    {
        playerController.StopDealFireDamage();

        if (altAnimator.gameObject.activeInHierarchy)
        {
            altAnimator.SetTrigger("altModeExit");
        }

        {
            var scaleTime = 0f;
            while (stateMachine.InState(PlayerActionState.RobotForm))
            {
                scaleTime += Time.deltaTime;

                if (scaleTime > 0.2f && CarMesh.activeInHierarchy)
                {
                    CarMesh.SetActive(false);

                    stateMachine.AttemptEndState(PlayerActionState.Transforming);
                }

                yield return new WaitForEndOfFrame();
            }
        }
    }

    /// <summary>
    /// When the robot is hidden only the trigger is queued; the weapons are not hidden on that
    /// path.
    /// </summary>
    public void TriggerDeathRun()
    {
        if (botAnimator.gameObject.activeInHierarchy)
        {
            botAnimator.SetTrigger("deathRun");
            TriggerUseNoWeapon();
        }
        else
        {
            pendingDeathRun = true;
        }
    }

    public void TriggerStumble()
    {
        if (damageClips.Length > 0) {
            generalAudio.PlayOneShot(damageClips[Random.Range(0, damageClips.Length)]);
        }
        
        if (botAnimator.gameObject.activeInHierarchy)
        {
            botAnimator.SetTrigger("stumble");
        }
    }

    /// <summary>
    /// Plays the collision effect on the robot when it is visible, otherwise on the car; nothing
    /// plays if that form has no DamageVFX.
    /// </summary>
    public void TriggerObstacleVFX()
    {
        if (botAnimator.gameObject.activeInHierarchy)
        {
            if (botAnimator.gameObject.GetComponent<DamageVFX>() != null)
            {
                botAnimator.gameObject.GetComponent<DamageVFX>().TriggerDamageType(DamageType.ObjectCollision);
            }
        }
        else if (altAnimator.gameObject.activeInHierarchy)
        {
            if (altAnimator.gameObject.GetComponent<DamageVFX>() != null)
            {
                altAnimator.gameObject.GetComponent<DamageVFX>().TriggerDamageType(DamageType.ObjectCollision);
            }
        }
    }

    /// <summary>
    /// The damage sound always plays; the hit animation is set only on the robot, while the damage
    /// effect goes to whichever form is visible.
    /// </summary>
    public void TriggerHitReact()
    {
        if (damageClips.Length > 0) {
            generalAudio.PlayOneShot(damageClips[Random.Range(0, damageClips.Length)]);
        }
        
        if (botAnimator.gameObject.activeInHierarchy)
        {
            botAnimator.SetTrigger("hitReact");
            
            if (botAnimator.gameObject.GetComponent<DamageVFX>() != null)
            {
                botAnimator.gameObject.GetComponent<DamageVFX>().TriggerDamageType(DamageType.Damage);
            }
        }
        else if (altAnimator.gameObject.activeInHierarchy)
        {
            if (altAnimator.gameObject.GetComponent<DamageVFX>() != null)
            {
                altAnimator.gameObject.GetComponent<DamageVFX>().TriggerDamageType(DamageType.Damage);
            }
        }
    }

    /// <summary>
    /// Picks the left or right head-butt trigger on the car animator.
    /// </summary>
    public void TriggerAltMelee(bool left)
    {
        var type = left ? "headButtLeft" : "headButtRight";
        altAnimator.SetTrigger(type);
    }

    public void SetAltRanged(bool isShooting)
    {
        altAnimator.SetBool("rangedAttackFire", isShooting);
    }

    public void PlayAltMeleeSound()
    {
        generalAudio.PlayOneShot(altMeleeAudioClip);
    }

    /// <summary>
    /// Uses generalAudio's main clip on loop, so it keeps playing until StopAltRangedSound is
    /// called.
    /// </summary>
    public void PlayAltRangedSound()
    {
        generalAudio.clip = altRangedAudioClip;
        generalAudio.Play();
        generalAudio.loop = true;
    }

    /// <summary>
    /// Clears the clip and loop flag so a later Play on generalAudio does not restart the ranged
    /// loop.
    /// </summary>
    public void StopAltRangedSound()
    {
        generalAudio.Stop();
        generalAudio.clip = null;
        generalAudio.loop = false;
    }
}
