/*
 * Flashes the _Damage_Color property of one skinned mesh's material while health is low.
 * TriggerNewHealthLevel picks the matching HealthLevel. A coroutine that runs while the component
 * is enabled alternates that level's colour with the original, holding each for flashFrequency
 * seconds. Disabling stops the loop and restores the original colour.
 */
using UnityEngine;
using System.Collections;

public class HealthFlasher : MonoBehaviour {

    [System.Serializable]
    public class HealthLevel {
        public float HealthPercentage;
        public Color ColorToFlash;
        public float flashFrequency;
    }

    public HealthLevel[] healthLevels;

    public SkinnedMeshRenderer meshToOverride;
    private HealthLevel currentHealthLevel;
    private Color originalColor;

	// Use this for initialization
	void Awake () {
        currentHealthLevel = null;
        if (meshToOverride != null)
        {
            var mat = meshToOverride.material;
            // Captured once and used both as the off colour and for restoring on disable; without
            // a mesh it falls back to white.
            originalColor = mat.GetColor("_Damage_Color");
        }
        else
        {
            originalColor = Color.white;
        }
	}

	void OnEnable(){
		StartCoroutine("UpdateCurrentFlash");
	}
	
	void OnDisable(){
		// Stopped by name to match the string-started coroutine in OnEnable.
		StopCoroutine("UpdateCurrentFlash");
        if (meshToOverride != null)
        {
            var mat = meshToOverride.material;
            if (mat != null)
            {
                mat.SetColor("_Damage_Color", originalColor);

            }
        }
         
	}
	
	private IEnumerator UpdateCurrentFlash() {
        while (true)
        {
            if (currentHealthLevel != null && meshToOverride != null)
            {
                var materialToOverride = meshToOverride.material;
                if (materialToOverride != null)
                {
                    materialToOverride.SetColor("_Damage_Color", currentHealthLevel.ColorToFlash);
                    // One on phase plus one off phase, so a full flash cycle lasts twice
                    // flashFrequency.
                    yield return new WaitForSeconds(currentHealthLevel.flashFrequency);
                    materialToOverride.SetColor("_Damage_Color", originalColor);

                    // The level may have been cleared during the wait; the second wait reads
                    // whichever level is current by then.
                    if (currentHealthLevel != null)
                    {
                        yield return new WaitForSeconds(currentHealthLevel.flashFrequency);
                    }
                }
            }
            else
            {
                // Waits a frame while idle so the endless loop does not block.
                yield return null;
            }
        }
	}

	public void TriggerNewHealthLevel(float healthPercentage) {
		HealthLevel triggerHealthLevel = null;
		// Starts at 1.0, so levels are compared on a 0–1 scale and a level above 1.0 is never
		// picked.
		float minHealthPercentageDiff = 1.0f;
		foreach (HealthLevel hl in healthLevels) {
			// Keeps the smallest threshold at or above the given health: with levels 0.5 and 0.25,
			// health 0.2 selects 0.25, 0.4 selects 0.5, and 0.6 selects none, which stops the
			// flashing.
			if(hl.HealthPercentage >= healthPercentage
			   	&& hl.HealthPercentage <= minHealthPercentageDiff) {
				triggerHealthLevel = hl;
				minHealthPercentageDiff = triggerHealthLevel.HealthPercentage;
			}
		}
        currentHealthLevel = triggerHealthLevel;
	}
}
