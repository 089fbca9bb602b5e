/*
 * Abstract base for game characters that hold hit points, switch between forms, play damage sounds
 * and turn weapons and combat behaviors on or off. Awake caches the Motor and adds an AudioSource
 * whose volume follows the VolumeController; OnDestroy removes that registration. TransformTo
 * picks the matching CharacterFormInfo from characterForms and applies its speed to the motor. It
 * then calls SetActiveWeapon(NoFire), so every weapon starts off. A static list of kill-particle
 * callbacks is shared by all actors, and DoKillParticles runs and empties it when an actor leaves
 * one form for another.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Signature of the callbacks kept in the shared static list and invoked once by DoKillParticles.
/// </summary>
public delegate void KillParticlesDelegate();

public abstract class Actor : MonoBehaviour, ITransformable, DamageReceiver, IKillParticles
{
    protected Motor motor;
    public float maxHP = 1.0f;
    /// <summary>
    /// Starts at 1 whatever maxHP is set to. TakeDamage(float) lowers it with no lower bound, so it
    /// can go negative; GetCurrentHPRatio clamps the reported ratio.
    /// </summary>
    protected float currentHP = 1.0f;
    public List<CharacterFormInfo> characterForms;
    /// <summary>
    /// Null until TransformTo finds a form in characterForms that matches; Initialize sets it back
    /// to null.
    /// </summary>
    public CharacterFormInfo curFormInfo;
    AudioSource actorAudio;

    #region DamageReceiver implementation

    public abstract void TakeDamage (AttackInfo damage, GameObject sourceObject, Collision collision = null);

    #endregion

	#region IKillParticles implementation

	/// <summary>
	/// Static, so every Actor adds to and fires the same list; the event accessors below write to
	/// it directly.
	/// </summary>
	private static List<KillParticlesDelegate> killParticlesDelegates = new List<KillParticlesDelegate>();
	/// <summary>
	/// List.Add accepts the same delegate more than once, and remove takes out only its first
	/// occurrence.
	/// </summary>
	public static event KillParticlesDelegate KillParticles { add { killParticlesDelegates.Add(value); } remove { killParticlesDelegates.Remove(value); } }

	#endregion
	
	public void Awake()
    {
        motor = GetComponent<Motor>();
        InitAudio();
    }

    void InitAudio()
    {
        // Each Awake adds a new AudioSource. The 25 and 50 distances set the range over which its
        // 3D sound fades.
        actorAudio = gameObject.AddComponent<AudioSource>();
        actorAudio.minDistance = 25.0f;
        actorAudio.maxDistance = 50.0f;
        // Paired with the removal in OnDestroy. SetVolume uses only the sfx value and ignores the
        // music volume.
        Singleton<VolumeController>.Instance.RegisterVolumeController(SetVolume);
    }

    public void SetVolume(float sfxVolume, float musicVolume)
    {
        actorAudio.volume = sfxVolume;
    }

    void OnDestroy()
    {
        Singleton<VolumeController>.Instance.RemoveVolumeController(SetVolume);
    }

    public virtual void Initialize()
    {
        // Clearing the form means the next TransformTo treats any form as new and does not fire
        // kill particles.
        curFormInfo = null;
    }
    
    public void TakeDamage(float amount)
    {
        // Not clamped; for example, 1 HP minus 1.5 leaves -0.5.
        currentHP -= amount;
    }
    
    public float GetCurrentHP()
    {
        return currentHP;
    }
    
    public float GetCurrentHPRatio()
    {
        // The result stays in [0,1]: -0.5/1 reports 0, and 3/2 reports 1.
        return Mathf.Clamp01(currentHP / maxHP);
    }

    #region ITransformable implementation
    public virtual void TransformTo(CharacterForm formIn)
    {
        // Does nothing when the requested form is already current.
        if (curFormInfo == null || formIn != curFormInfo.form)
        {
            // Kill particles fire only when leaving an existing form, not on the first
            // transformation after Initialize.
            if (curFormInfo != null)
            {
                DoKillParticles();
            }
            // The first matching entry wins. If none matches, curFormInfo keeps its old value and
            // that form's speed is applied again.
            foreach (CharacterFormInfo info in characterForms)
            {
                if (info.form == formIn)
                {
                    curFormInfo = info;
                    break;
                }
            }

            if (curFormInfo != null)
            {
                motor.SetSpeed(curFormInfo.speed);
            }

            // Set all weapons off; valid weapon can be enabled by subclass
            SetActiveWeapon(WeaponChoice.NoFire);
        }
    }

    /// <summary>
    /// NoChange stands for "no form selected yet".
    /// </summary>
    public CharacterForm CurrentForm()
    {
        if (curFormInfo != null)
        {
            return curFormInfo.form;
        }
        else
        {
            return CharacterForm.NoChange;
        }
    }
    #endregion

    /// <summary>
    /// Walks every form, not only the current one. Weapons and combat behaviors on other forms are
    /// disabled and reset, and weaponChoice selects what runs on the current form. Reads
    /// curFormInfo.form, so a form must already be selected.
    /// </summary>
    public void SetActiveWeapon(WeaponChoice weaponChoice)
    {
        foreach (CharacterFormInfo info in characterForms)
        {
            EnemyWeapon[] weaponComponents = info.gameObject.GetComponentsInChildren<EnemyWeapon>();
            foreach (EnemyWeapon weapon in weaponComponents)
            {
                if (info.form != curFormInfo.form)
                {
                    weapon.enabled = false;
                    weapon.Initialize();
                }
                else
                {
                    switch (weaponChoice) {
                        case WeaponChoice.NoFire:
                            weapon.enabled = false;
                            break;
                        case WeaponChoice.Melee:
                            // Melee enables only EnemyWeaponMelee components on the current form.
                            weapon.enabled = (weapon is EnemyWeaponMelee);
                            break;
                        case WeaponChoice.RangedCMS:
                            // RangedCMS enables only the ranged weapon that is this form's
                            // CMSWeapon; RangedOther enables every other ranged weapon.
                            weapon.enabled = (weapon is EnemyWeaponRanged && weapon == info.CMSWeapon());
                            break;
                        case WeaponChoice.RangedOther:
                            weapon.enabled = (weapon is EnemyWeaponRanged && weapon != info.CMSWeapon());
                            break;
                    }
                    // Any weapon left off is reset through Initialize, including those turned off
                    // by NoFire.
                    if (!weapon.enabled)
                    {
                        weapon.Initialize();
                    }
                }
            }
            
            // Also set active combat behaviors (which may interact with weapons)
            foreach (CombatBehavior cb in info.combatBehaviors)
            {
                if (info.form != curFormInfo.form)
                {
                    cb.enabled = false;
                    cb.Initialize();
                }
                else
                {
                    // Combat behaviors run only under the Melee choice and are reset otherwise.
                    cb.enabled = (weaponChoice == WeaponChoice.Melee);
                    if (!cb.enabled)
                    {
                        cb.Initialize();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Checks only the current form. It returns IsAttacking of the first enabled weapon found and
    /// ignores any later enabled ones.
    /// </summary>
    public bool IsFiring()
    {
        if (curFormInfo == null)
        {
            return false;
        }
        EnemyWeapon[] weaponComponents = curFormInfo.gameObject.GetComponentsInChildren<EnemyWeapon>();
        foreach (EnemyWeapon weapon in weaponComponents)
        {
            if (weapon.enabled)
            {
                return weapon.IsAttacking();
            }
        }
        return false;
    }

    public void PlayDamgeSfx(AudioClip sfxClip)
    {
        if (sfxClip != null)
        {
            actorAudio.PlayOneShot(sfxClip);
        }
    }

    /// <summary>
    /// Null when no form is selected.
    /// </summary>
    public GameObject HitTarget()
    {
        if (curFormInfo != null)
        {
            return curFormInfo.hitTarget;
        }
        else
        {
            return null;
        }
    }

	#region IKillParticles implementation

	public void KillParticlesRegister(KillParticlesDelegate func)
	{
        KillParticles += func;
	}

	public void KillParticlesUnregister (KillParticlesDelegate func)
	{
        KillParticles -= func;
	}

	#endregion

	/// <summary>
	/// Copies the list and clears it before invoking, so each callback runs once. Callbacks
	/// registered while these run go into the emptied list for the next call.
	/// </summary>
	public void DoKillParticles()
	{
        KillParticlesDelegate[] array = killParticlesDelegates.ToArray();
        killParticlesDelegates.Clear();

        foreach (KillParticlesDelegate func in array)
        {
            func();
        }
	}
}
