using UnityEngine;

/// <summary>
/// Handles display of a unit's health bar.
/// </summary>
public class ActorUI3D : MonoBehaviour
{
    public UISlider healthSlider;		// Health bar UI object attached to this unit.
    public UISlider damageSlider;		// Red-section of health bar that shows how much damage we've taken
    public float damageDrainRate;		// Rate per second at which the damage bar drains down to the current HP ratio.

    /// <summary>
    /// Must be set by Initialize before the first LateUpdate, which reads it unguarded.
    /// </summary>
    private Actor owner;				// The unit that owns this health bar.  Used to determine this health bar's ratio of current HP to max HP.
    private UIPanel panel;				// UIPanel attached to this health bar, used to set opacity.

    /// <summary>
    /// Initializes this health bar element to the given parent element.
    /// </summary>
    /// <param name="parentActor">Unit that this health bar belongs to.</param>
    public void Initialize(Actor parentActor)
    {
        panel = transform.GetComponent<UIPanel>();
        owner = parentActor;

        // Default opacity to hidden so we don't see the bar until the unit takes damage for the first time.
        panel.alpha = 0;

        // Init to full health / no damage
        healthSlider.value = 1;
        damageSlider.value = 1;
    }

    /// <summary>
    /// Function called every frame by Unity.  Updates the health bar UI component.
    /// </summary>
    public void LateUpdate()
    {
        // Runs in LateUpdate so the bar reflects HP changes made during this frame's Update.
        float hpRatio = owner.GetCurrentHPRatio();
        UpdateHPBar(hpRatio);
        UpdateDamageBar(hpRatio);

        // Rotate health bar to always appear head-on to the player camera.
        transform.rotation = Quaternion.identity;

        // Update opacity to be visible during updates.
        panel.alpha = (hpRatio == 1.0f) ? 0 : 1;
        // An empty health fill is hidden so only the draining damage bar remains visible at 0 HP.
        healthSlider.gameObject.SetActive(hpRatio > 0);
    }

    /// <summary>
    /// Updates the bar to the given hp values.
    /// </summary>
    /// <param name="curr">Current HP of unit.</param>
    /// <param name="max">Max HP of unit.</param>
    public void UpdateHPBar(float curr, float max)
    {
        // Clamped so overheal or negative HP stays within the slider's 0..1 range.
        float value = Mathf.Clamp01(curr / max);
        healthSlider.value = value;
    }

    /// <summary>
    /// Updates the bar to the given normalized hp value.
    /// </summary>
    /// <param name="value">Normalized value between 0 and 1.</param>
    public void UpdateHPBar(float value)
    {
        healthSlider.value = value;
    }

    /// <summary>
    /// Updates the damage bar towards the given normalized hp value.
    /// </summary>
    /// <param name="value">Normalized value between 0 and 1.</param>
    public void UpdateDamageBar(float value)
    {
        float curValue = damageSlider.value;

        // Decrement bar by damageDrainRate to simulate "draining" meter.
        if (curValue > value)
        {
            // Drains linearly; with damageDrainRate 0.5, a drop from 1.0 to 0.4 takes 1.2 seconds.
            // It may undershoot the target by one frame's step, and the next frame snaps it up to
            // the target.
            curValue -= Time.deltaTime * damageDrainRate;
        }
        else
        {
            // Healing snaps the damage bar up at once instead of draining.
            curValue = value;
        }

        damageSlider.value = curValue;
    }

    /// <summary>
    /// Removes the health bar from the unit.
    /// </summary>
    public void TearDown()
    {
        if (healthSlider && healthSlider.gameObject)
        {
            Destroy(healthSlider.gameObject);
        }
        if (damageSlider && damageSlider.gameObject)
        {
            Destroy(damageSlider.gameObject);
        }
    }
}
