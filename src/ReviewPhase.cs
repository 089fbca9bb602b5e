/*
 * Runs the final browse step of the reveal. On start it shows a bonus popup if bonus items exist,
 * reports gifts, moves the 3D camera to endCamPos, then lets the player step through
 * GearModelsHolder's items with two buttons. currentIndex selects the item. Each step refreshes
 * the detail panel, slides the row to that index with OffsetGear, and re-enables only the buttons
 * that still lead somewhere.
 */
using System.Collections;
using ThriftDataModel;
using ThriftProtocol;
using UnityEngine;

/// <summary>
/// The final phase that the gacha goes through. It displays all gear items that the user has gotten
/// and let the user scan though the different items.
/// </summary>
public class ReviewPhase : MonoBehaviour
{
    public GameObject statContainer;
    public GearModelsHolder gearModels;
    public ButtonController leftButton;     // Click to go back to the previous item
    public ButtonController rightButton;    // Click to go to the next article item

    public RarityController gearRarityController;

    public UILabel recievedCount;

    public float cameraMoveTime;
    public Transform endCamPos;
    public Transform cam3DTransform;

    public float gearTranslateTime;
	
	public GameObject pedestalSpinner;
    public RarityColorHolder rarityColor;

    public GearDetailStatsContainer gearStats;

    private int currentIndex;   // Gear index which the player is currenly browsing

    #region UI Callbacks
    
    public void OnRightButtonPressed()
    {
        // Right moves toward slot 0, which matches the count label's number going up.
        currentIndex--;
        StartCoroutine(MoveGear());
    }

	public void OnLeftButtonPressed()
    {
        currentIndex++;
        StartCoroutine(MoveGear());
    }

	public void OnContinueButtonPressed()
	{
		SceneTransitionManagerHelper.PopScene();
	}
    
    #endregion

    #region Starting functions

    void Start()
    {
        // A null list skips the popup, but an empty non-null list still shows it.
        if(gearModels.bonusItems != null)
        {
            Debug.LogWarning("Loading gacha bonus scene!  bonusItems: " + gearModels.bonusItems.Count);
            	
            PopupManager.Show(new GachaBonusPopupModel()
            {                
                bonusItems = gearModels.bonusItems, 
                scene = SceneRegistry.Scene.GachaBonusPopup, 
                title = "구입 보너스 입수!",
                leftLabel = string.Empty, 
                rightLabel = "OK"
            });            
        }

        gearModels.CheckForGiftsAndNotify();

        foreach (GachaRevealObject mGear in gearModels.UnlockedGearList)
        {
            mGear.proxy.gameObject.SetChildrenActiveRecursively(true);
        }

        gearRarityController.gameObject.SetActive(true);

        StartCoroutine(LazyStart());
    }

    private IEnumerator LazyStart()
    {
        float totalTime = 0;
		
        Vector3 startPos = cam3DTransform.position;
        Quaternion startRot = cam3DTransform.rotation;
		
		Vector3 endPos = endCamPos.position;
		Quaternion endRot = endCamPos.rotation;

        // Lerp clamps the fraction at 1, so a final frame that overshoots cameraMoveTime still
        // lands on endCamPos.
        while (totalTime <= cameraMoveTime)
        {
            totalTime += Time.deltaTime;
			
            cam3DTransform.position = Vector3.Lerp(startPos, endPos, totalTime / cameraMoveTime);
            cam3DTransform.rotation = Quaternion.Lerp(startRot, endRot, totalTime / cameraMoveTime);
            yield return null;
        }

        // Browsing starts at the last slot, which the count label shows as 1 of N.
        currentIndex = gearModels.UnlockedGearList.Length - 1;
        statContainer.SetActive(true);
        
        // With 0 or 1 items there is nothing to step to, so both buttons are hidden.
        if (gearModels.UnlockedGearList.Length < 2)
        {
            leftButton.gameObject.SetActive(false);
            rightButton.gameObject.SetActive(false);
        }

        StartCoroutine(MoveGear());      
    }

    #endregion

    /// <summary>
    /// Updates the UI to display the currently selected gear
    /// </summary>
    private void UpdateUI()
    {
        GachaRevealObject currentGear = gearModels.UnlockedGearList[currentIndex];
		gearStats.SetType(currentGear.gearType);
        gearStats.UpdateContainer(
            currentGear.gearName, 
            currentGear.gearLevel,
            currentGear.gearMaxLevel,
            currentGear.gearPower,
            currentGear.rarity,
            currentGear.gearStats);
		
        if (currentGear.gearType == ItemType.RangedWeapon)
        {
            gearStats.SetRateOfFire(currentGear.rateOfFire);
        }
			
        pedestalSpinner.renderer.materials[0].SetColor("_Glow", rarityColor.GetColorForRarity(currentGear.rarity));
        // Counts from the end: with 3 items, index 2 shows 1/3 and index 0 shows 3/3.
        recievedCount.text = (gearModels.UnlockedGearList.Length - currentIndex) + "/" + gearModels.UnlockedGearList.Length;
    }

	private IEnumerator MoveGear()
    {
		// Both buttons stay disabled while the row slides, so presses cannot change currentIndex
		// mid-move.
		leftButton.Enable(false);
        rightButton.Enable(false);

        UpdateUI();
        yield return StartCoroutine(gearModels.OffsetGear(currentIndex, gearTranslateTime));
        DisableButtonsBasedOnIndex();
    }
    
    private void DisableButtonsBasedOnIndex()
    {
		// Only re-enables buttons. At index 0 the left button, which raises the index, comes back.
		// At the last index the right button, which lowers it, comes back. In between, both
		// return. The button at the far end stays disabled from MoveGear.
		if (gearModels.UnlockedGearList.Length > 1)
        {   
            if (currentIndex == 0)
            {
				leftButton.Enable(true);
            }
			else if (currentIndex == gearModels.UnlockedGearList.Length-1)
            {
				rightButton.Enable(true);
			}
            else
            {
                rightButton.Enable(true);
                leftButton.Enable(true);
            }
        }
    }
}
