using System.Collections;
using UnityEngine;

/// <summary>
/// Shows each won item in turn with rarity effects, sound and pedestal glow, sliding the row
/// between items.
/// </summary>
public class RevealPhase : MonoBehaviour 
{    
    public RarityController revealEffect;        // The VFX to animate the rarity display
    public GearModelsHolder gearModels;   
    public MonoBehaviour nextPhase;     // The next phase to be triggered after this phase
    public GameObject skipButton;       // The button used to skip the reveal animations
    public GameObject pedestalSpinner;

    public RarityColorHolder rarityColor;

    public float displayWaitTime;	    // Time to wait on each weapon object when displaying
    public float interactionSpeedup;    // Not in use now, but meant to speed up display when skip clicked
    /// <summary>
    /// The skip button only appears after this delay has counted down.
    /// </summary>
    public float waitTimeForSpeedupDetect; // Wait time before activating speedup detection

    public float gearTranslateTime; // the time for the gear horizontal line to translate to new gears

	public GachaRevealAudioController audioController;
	
	void Start() 
	{
        revealEffect.gameObject.SetActive(true);

        foreach (GachaRevealObject gear in gearModels.UnlockedGearList)
        {
            gear.proxy.gameObject.SetChildrenActiveRecursively(true);
        }

        StartCoroutine(RevealAllAnimation());
	}

    void Update()
    {
        if (waitTimeForSpeedupDetect > 0)
        {
            waitTimeForSpeedupDetect -= Time.deltaTime;
            return;
        }

        if (skipButton.activeSelf == false)
        {
            skipButton.SetActive(true);
        }
    }

    /// <summary>
    /// Zero wait and zero translate time make the remaining items jump through instantly.
    /// </summary>
    private void OnSkipButtonPressed()
    {
        gearTranslateTime = 0;
        displayWaitTime = 0f;
        skipButton.SetActive(false);
    }

    private IEnumerator RevealAllAnimation() 
	{		
        for (int i = 0; i < gearModels.UnlockedGearList.Length; i++)
		{
            var gear = gearModels.UnlockedGearList[i];

            revealEffect.SetRarity(gear.rarity);
            var revealObject = revealEffect.CurrentRarityObject;
            
			audioController.PlayRaritySfx(gear.rarity);
			
			revealObject.particleSystem.Play();
            
            pedestalSpinner.renderer.materials[0].SetColor("_Glow", rarityColor.GetColorForRarity(gear.rarity));
            
            float timer = 0;
            while (timer < displayWaitTime)
            {
                timer += Time.deltaTime;
                yield return null;
            }

            // No slide after the last item.
            if (i == gearModels.UnlockedGearList.Length - 1)
            {
                break;
            }

            yield return StartCoroutine(gearModels.OffsetGear(i + 1, gearTranslateTime));
		}

        revealEffect.gameObject.SetActive(false);        
        skipButton.SetActive(false);        
		
		enabled = false;
		nextPhase.enabled = true;

        // Resets the global time scale when the reveal ends.
        Time.timeScale = 1f;
	}
}
