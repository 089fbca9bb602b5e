/*
 * Drives a gear list scene: it builds a horizontal row of gear buttons from the model's filtered
 * and sorted list, shows the selected gear's stats, and handles equip, unequip, upgrade and
 * multi-select selling. OnRefreshList turns the sort panel's state into model calls. ResetUI then
 * destroys and re-instantiates the buttons, reselects the equipped or highlighted gear and clamps
 * the scroll camera. Each button press runs through OnItemPreviewButtonPressed, which in sell mode
 * also toggles that gear in gearToSell and the running total. Equip and unequip change only the
 * model's local equipped id, which is sent to the server on transition out.
 */
using System.Collections.Generic;
using ThriftProtocol.Equipment;
using UnityEngine;
using Helpers;

public class GearDetailSceneController : GameSceneController<GearDetailSceneModel>
{
	public GameObject itemButtonPrefab;
	
	public UIWidget scrollContentBoundry;
	public UIDraggableCamera scrollCamera;
	public GameObject scrollerItemParent;
	public ScrollerViewport scrollView;
	public UIWidget spaceBridgeButton;
	
	public GearDetailStatsContainer gearStatsContainer;

	public ButtonController equipButton;
	private UILabel equipButtonText;
	
	public UILabel equippedOtherCharacter;
	public UILabel equippedCharacter;

	public ButtonController upgradeQureyButton;
	public ButtonController upgradePurchaseButton;
	public ButtonController upgradeCloseButton;
	public UILabel upgradeCostText;
		
	public UISceneAudioController audioController;

	/// <summary>
	/// Controllers for the buttons built by the last ResetUI, in the model's list order; index i is
	/// the index passed to model.SetButtonDetails.
	/// </summary>
	private GearScrollButtonController[] scrollItems;
	private GearScrollButtonController currentlySelectedScrollItem;
	/// <summary>
	/// Button last marked as locally equipped; OnEquipButtonPressed clears its marker and restores
	/// its equipped-on-other flag before marking the new button.
	/// </summary>
	private GearScrollButtonController prevEquippedScrollItem;
	
	private CharacterTurntableController turntableController;
	/// <summary>
	/// Power sampled right after an upgrade succeeds, used as the start value of the level-up
	/// tween.
	/// </summary>
	private int prevGearPower;

	/// <summary>
	/// Button objects from the last rebuild, kept so the next ResetUI can destroy them before
	/// creating new ones.
	/// </summary>
	private List<GameObject> buttonList;

	/// <summary>
	/// Content width captured in Start; ResetUI goes back to it before adding the new row's span,
	/// so widths do not pile up across rebuilds.
	/// </summary>
	private int originalContentWidth;

	private bool sellGearMode;
	/// <summary>
	/// Running sum of the sell values stored in gearToSell, shown in sellModeCurrency.
	/// </summary>
	private float sellCurrencyCost;

	public UILabel sellGearModeLabel;
	public GameObject sellModeParent;
	public UILabel sellModeCurrency;
	public ButtonController sellModeButton;
	public ButtonController sellGearButton;
	/// <summary>
	/// Gear instance ids picked for sale, mapped to the sell value recorded when picked;
	/// deselecting subtracts this stored value, so the total returns exactly to its earlier amount.
	/// </summary>
	private Dictionary<string, float> gearToSell = new Dictionary<string, float>();
	
	public GameObject characterSpecificHolder;
	public UILabel characterSpecificText;

	public SortFilterModel sortPanel;
	public ButtonController filterButton;

	public GameObject emptyListText;
	public GameObject noGearOwnedText;

	public GameObject initialLoadingSpiner;
	
	private int loadingSpinnerId;
	
	/// <summary>
	/// Captures the untouched content width and puts the upgrade controls into their idle state:
	/// query shown, purchase hidden, and close disabled with its tween rewound.
	/// </summary>
	private void Start()
	{
		originalContentWidth = scrollContentBoundry.width;
		
		upgradePurchaseButton.gameObject.SetActive(false);
		upgradeQureyButton.gameObject.SetActive(true);
		
		upgradeCloseButton.GetComponent<UITweener>().ResetToBeginning();
		upgradeCloseButton.Enable(false);
	}
	
	/// <summary>
	/// Puts the turntable back to normal weapon display. It then sends the locally equipped gear to
	/// the server, with the weapon refresh as callback, only when that gear differs from what the
	/// server reports for the current character.
	/// </summary>
	public void OnBeginTransitionOut()
	{
		base.OnBeginTransitionOut();
		
		// We don't need to keep showing the armor once the scene has ended.
		turntableController.EnableArmorDisplay(false);

		// If the user has gone away from this scene via the back button etc. and weapon is not equipped. It show go back to the default weapon
		turntableController.placeWeaponsOnCharacter = true;
		turntableController.WeaponRefreshOnCharacter();
						
		// Set flags here so that turntable knows when to play when scene goes away and a new turn table is created.
		model.SetTurntableAnimationFlags(turntableController);

		// if there is a change in the selected gear (while switching scenes), we need to notify the server of that change.
		if((Singleton<UserProfileManager>.Instance.UserProfile != null) &&
		   (model.currentlyEquippedLocalGearId != null) &&
		   (model.EquippedOnCharacterInServer(model.currentlyEquippedLocalGearId) != Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacter.InstanceId))
		{
			model.SetGearInServer(model.currentlyEquippedLocalGearId, Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacter.InstanceId, turntableController.WeaponRefreshOnCharacter);
		}
	}

	public void OnBeginTransitionIn()
	{
		base.OnBeginTransitionIn();
		
		// Setup waits for the startup callback; a scene opened without a model falls back to the
		// melee gear model.
		Singleton<StartupManager>.Instance.Callback( () => 
		                                            {
			if (model == null)
			{
				SetModel(new MeleeGearDetailSceneModel());
			}
			gearStatsContainer.SetType(model.gearType);
			OnRefreshList();

			GetComponent<SceneTurntableController>().Refresh();
		});
	}
	
	// Called when the app is paused.
	void OnApplicationPause(bool pauseStatus)
	{
		// On resume the list is rebuilt so it matches the current profile; on pause nothing is
		// done.
		if(pauseStatus == false)
		{
			if (model != null)
				OnRefreshList();
		}
	}

	/// <summary>
	/// Reads rarity checkboxes and the sort choice into the model, rebuilds the model's list,
	/// chooses the empty-state text, then rebuilds the buttons through ResetUI.
	/// </summary>
	public void OnRefreshList()
	{
		List<int> rarityFilter = new List<int>();

		// When the sort panel is open and unchanged the list is kept as is and only the panel
		// closes without saving; entering, resuming and leaving sell mode always rebuild it.
		if(sortPanel.sortPanelDisplay.activeSelf && !sortPanel.StateChanged)
		{
			HideFilterPanel(false);
			return;
		}

		model.currentlyHighlightedGearId = null; // item selected before
		// changing filter will get deselcted as it is unavailable in the list.

		HideFilterPanel(true);

		// Each checked rarity box adds its value; with no box checked the model receives an empty
		// array.
		if(sortPanel.filterCommon.value)
		{
			rarityFilter.Add(Constants.RarityValues.Common);
		}
		if(sortPanel.filterUncommon.value)
		{
			rarityFilter.Add(Constants.RarityValues.UnCommon);
		}
		if(sortPanel.filterRare.value)
		{
			rarityFilter.Add(Constants.RarityValues.Rare);
		}
		if(sortPanel.filterEpic.value)
		{
			rarityFilter.Add(Constants.RarityValues.Epic);
		}
		if(sortPanel.filterLegendary.value)
		{
			rarityFilter.Add(Constants.RarityValues.Legendary);
		}

		model.FilterRarity(rarityFilter.ToArray());

		// The ascending option is produced by reversing whatever order the chosen sort gave.
		if(sortPanel.sortRarity.value)
		{
			model.SortByRarityThenLevel();
			
			if(sortPanel.orderAscending.value)
			{
				model.ReverseList();
			}
		}
		else
		{
			model.SortByPower();
			
			if(sortPanel.orderAscending.value)
			{
				model.ReverseList();
			}
		}

		model.Reset();

		// Owning no gear at all takes precedence over a filter that merely leaves the list empty.
		if(model.noGearOwned)
		{
			emptyListText.SetActive(false);
			noGearOwnedText.SetActive(true);
		}
		else if(model.ScrollListCount == 0)
		{
			emptyListText.SetActive(true);
			noGearOwnedText.SetActive(false);
		}
		else 
		{
			emptyListText.SetActive(false);
			noGearOwnedText.SetActive(false);
		}

		initialLoadingSpiner.SetActive(false);

		ResetUI();
	}

	/// <summary>
	/// Rebuilds the scroll list from the model. Equipped and highlighted ids are synced first: with
	/// nothing equipped locally, the highlight becomes the equipped id; otherwise the highlight
	/// jumps to the equipped gear, so that gear is reselected after a rebuild.
	/// </summary>
	public void ResetUI()
	{
		int scrollListCount = model.ScrollListCount;	
		float itemButtonSize = itemButtonPrefab.GetComponent<UIWidget>().width;

		bool isNewHighlight = false;
		
		if(model.currentlyEquippedLocalGearId == null)
		{
			model.currentlyEquippedLocalGearId = model.currentlyHighlightedGearId;
		}
		else
		{
			model.currentlyHighlightedGearId = model.currentlyEquippedLocalGearId;
		}

		turntableController = GetComponent<PersistentSceneObjects>().GetPersistentObjectComponent<CharacterTurntableController>();
		equipButtonText = equipButton.GetComponentInChildren<UILabel>();
		
		ShowCharacterNameOnItem(Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacter.DefinitionId);

		// Weapons stay off the character while browsing here; OnBeginTransitionOut turns this back
		// on.
		turntableController.placeWeaponsOnCharacter = false;
		
		ResetUpgradeButton();
		scrollItems = new GearScrollButtonController[scrollListCount];
		model.UpdateSceneUIWithDefaultData(gearStatsContainer, equipButton, turntableController, characterSpecificHolder);

		scrollContentBoundry.width = originalContentWidth;

		// Old buttons are destroyed before new ones are made; on the first call the list is still
		// null.
		if(buttonList != null)
		{
			foreach(GameObject btn in buttonList)
			{
				TF2Memory.CleanGameObject( btn );
			}
			buttonList.Clear();
		}

		buttonList =  new List<GameObject>();

		currentlySelectedScrollItem = null;

		// Selling stays disabled until a button is pressed, because the current selection was just
		// cleared.
		sellModeButton.Enable(false);
		
		for (int i = 0; i < scrollListCount; i++)
		{
			// instantiate list of gear buttons
			GameObject scrollItem = Instantiate(itemButtonPrefab) as GameObject;
			buttonList.Add(scrollItem);
			
			scrollItem.transform.parent = scrollerItemParent.transform;
			// Buttons sit in a row to the right of the space bridge button, one button width
			// apart: with a width of 100, item 0 is at +100 and item 2 at +300.
			scrollItem.transform.localPosition = spaceBridgeButton.transform.localPosition + new Vector3((1 + i) * itemButtonSize, 0.0f, 0.0f);
			scrollItem.transform.localScale = Vector3.one;				// Reset the scale
			
			scrollItems[i] = scrollItem.GetComponent<GearScrollButtonController>();
			scrollItems[i].GetComponent<UIDragCamera>().draggableCamera = scrollCamera;
			scrollItems[i].parentSceneController = this;
			
			// The selection tween grows the button from its reset scale of 1 to 1.25 on each axis.
			scrollItems[i].tween.from = scrollItem.transform.localScale;
			scrollItems[i].tween.to = scrollItems[i].tween.from + new Vector3(0.25f, 0.25f, 0.25f);
			
			model.SetButtonDetails(scrollItems[i], i);
			
			// The highlighted gear centres the camera on its button and is selected through the
			// normal press path, which fills the stats panel; other buttons only show whether the
			// server has them on a different character.
			if ((scrollItems[i].gearInstanceId == model.currentlyHighlightedGearId) && (model.currentlyHighlightedGearId != null ))
			{
				Vector3 pos = scrollCamera.transform.position;
				pos.x = scrollItem.transform.position.x;
				scrollCamera.transform.position = pos;
				isNewHighlight = true;
				
				scrollItems[i].currentlyEquipped.SetActive(true); // who ever is equippped on any character display it on gear list (until server accepts change and then other char item is highlighted)
				OnItemPreviewButtonPressed(scrollItems[i]); // if the current gear is highlighted, then update the right panel with gear stats and (other) details
				
				prevEquippedScrollItem = scrollItems[i];
			}
			else
			{
				// gear instances equipped for character to be displayed on correct button
				string charId = model.EquippedOnCharacterInServer(scrollItems[i].gearInstanceId); 
				scrollItems[i].equippedOnOther.SetActive((charId != null) && (charId != Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacter.InstanceId));
			}
		}

		// Content width grows by the distance from the space bridge button to the last item, and
		// its centre goes midway between them, so drag bounds cover the row: with width 100 and
		// three items, 300 is added.
		if (scrollListCount > 0)
		{
			scrollContentBoundry.width += (int)Mathf.Abs(spaceBridgeButton.transform.localPosition.x - scrollItems[scrollListCount - 1].transform.localPosition.x);
			scrollContentBoundry.transform.position = (spaceBridgeButton.transform.position + scrollItems[scrollListCount - 1].transform.position) / 2.0f;	// Place the bounding box so the scroll view matches.
		}
		else
		{
			scrollContentBoundry.transform.position = spaceBridgeButton.transform.position;
		}
		// Height is twice the space bridge button's height.
		scrollContentBoundry.height = (int)(spaceBridgeButton.height * 2.0f);

		PersistentSceneObjects persistentSceneObjects = GetComponent<PersistentSceneObjects>();
		
		TopHUDController topHUDController = persistentSceneObjects.GetPersistentObjectComponent<TopHUDController>();
		topHUDController.heading.text = model.headingString;
		topHUDController.subHeading.text = string.Empty;
				
		gearStatsContainer.AfterLevelUpTween();

		Vector3 camTxfm = scrollCamera.transform.position;
		camTxfm.y = spaceBridgeButton.transform.position.y;
		// With a highlight, the camera x is clamped into the scroll range; the Max keeps the range
		// valid when a short list puts the right limit left of the left one. Without a highlight
		// the camera starts at the left end.
		camTxfm.x = isNewHighlight ? Mathf.Clamp(camTxfm.x, LeftMostScrollCamPos(), Mathf.Max(RightMostScrollCamPos(), LeftMostScrollCamPos())) : LeftMostScrollCamPos();
		scrollCamera.transform.position = camTxfm;
	}

	/// <summary>
	/// Left limit for the camera centre: the bounds widget's left edge (corner 1) plus half the
	/// visible world width. Orthographic size is half the view height; multiplying by screen aspect
	/// and the viewport rect's width-to-height ratio gives half the width, about 1.78 for size 1 on
	/// a full 16:9 view.
	/// </summary>
	public float LeftMostScrollCamPos()
	{
		Rect cameraRect = scrollCamera.GetComponent<Camera>().rect;

		float winRatio = ((float)Screen.width / (float) Screen.height);
		return scrollCamera.rootForBounds.GetComponent<UIWidget>().worldCorners[1].x + cameraRect.width * winRatio * scrollCamera.GetComponent<Camera>().orthographicSize / cameraRect.height;
	}

	/// <summary>
	/// Mirror of LeftMostScrollCamPos: the bounds' right edge (corner 3) minus the same half view
	/// width.
	/// </summary>
	public float RightMostScrollCamPos()
	{
		Rect cameraRect = scrollCamera.GetComponent<Camera>().rect;

		float winRatio = ((float)Screen.width / (float) Screen.height);
		return scrollCamera.rootForBounds.GetComponent<UIWidget>().worldCorners[3].x - cameraRect.width * winRatio * scrollCamera.GetComponent<Camera>().orthographicSize / cameraRect.height;
	}

	private void OnFilterButtonPressed()
	{
		sortPanel.ShowPanel();
	}

	public void OnSortClosePressed()
	{
		HideFilterPanel(false);
	}

	private void HideFilterPanel(bool saveState)
	{
		sortPanel.HidePanel(saveState);
	}

	private void AfterEquippedPortraitLoaded(HolographicPrefabProxy proxy)
	{
		proxy.GetComponent<UITexture>().mainTexture = proxy.Prefab.GetComponent<ThumbnailHolder>().thumbnail;
	}
	
	/// <summary>
	/// Selects a gear button: it reverses the previous button's tween, fills the panels from the
	/// model, plays this button's tween and shows which character holds the gear. The local equip
	/// state is checked before the server's. In sell mode each press toggles the gear in
	/// gearToSell, and the sell button is enabled only while at least one gear is picked.
	/// </summary>
	public void OnItemPreviewButtonPressed(GearScrollButtonController button)
	{
		if(model.waitingForServerChangeStatus > 0) // user is repeatedly pressing between gear while upgrading
		{
			return;
		}
		
		// Check the last gear that was selected and if a active tween then revert it.
		if(currentlySelectedScrollItem != null)
		{
			currentlySelectedScrollItem.tween.PlayReverse();
		}

		model.UpdateSceneUIWithData(button, gearStatsContainer, equipButton, equipButtonText, turntableController, characterSpecificHolder, characterSpecificText);
		model.currentlyHighlightedGearId = button.gearInstanceId;

		currentlySelectedScrollItem = button;
		currentlySelectedScrollItem.tween.PlayForward();
		
		ResetUpgradeButton(false);  // Turn off upgrade to avoid player clicking "upgrade" when opening an already upgraded gear

		sellModeButton.Enable(true);
		
		// show character that currently has this gear equipped (for character specific weapons)
		string charId = null;
		// first see if current item is locally equipped
		if((model.currentlyEquippedLocalGearId != null) && (model.currentlyHighlightedGearId == model.currentlyEquippedLocalGearId))
		{
			charId = Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacter.InstanceId;
		}
		else // then look into server based instance equipped state
		{
			charId = model.EquippedOnCharacterInServer(model.currentlyHighlightedGearId); 
		}
		
		if(charId != null)
		{
			ShowCharacterNameOnItem(Singleton<UserProfileManager>.Instance.UserProfile.CharacterForId(charId).DefinitionId);
		}
		else
		{
			equippedOtherCharacter.gameObject.SetActive(false);
			equippedCharacter.gameObject.SetActive(false);
		}
				
		// A negative upgrade cost means no upgrade, so the query button stays disabled from the
		// reset above.
		if(model.UpgradeCost(currentlySelectedScrollItem) >= 0)
		{
			upgradeQureyButton.Enable(true);				
		}
	
		if(sellGearMode)
		{
			float cost;
			// The stored value is subtracted rather than a fresh SellCost, keeping the total
			// consistent with what was added.
			if(gearToSell.TryGetValue(currentlySelectedScrollItem.gearInstanceId, out cost))
			{
				// Was previously selected
				// Remove selection and the currency cost of the gear.
				button.sellGearSelection.gameObject.SetActive(false);
				sellCurrencyCost -= cost;
				sellModeCurrency.text = sellCurrencyCost.ToString("N0");
				gearToSell.Remove(currentlySelectedScrollItem.gearInstanceId);
				button.EnableAlphaEffect(true);
				if(gearToSell.Count <= 0)
					sellGearButton.Enable(false);
			}
			else
			{
				// Wasn't selected.
				// Add selection and also add gears value to currency.
				
				button.sellGearSelection.gameObject.SetActive(true);
				cost = model.SellCost(button);
				sellCurrencyCost += cost;
				sellModeCurrency.text = sellCurrencyCost.ToString("N0");
				gearToSell.Add(currentlySelectedScrollItem.gearInstanceId, cost);
				button.EnableAlphaEffect(false);
				sellGearButton.Enable(true);
			}
		}
	}
	
	/// <summary>
	/// Returns the local choice to the default gear id; nothing is sent here, since the change is
	/// committed on transition out.
	/// </summary>
	public void OnUnequipButtonPressed()
	{
		if(model.waitingForServerChangeStatus > 0) // user is repeatedly pressing between gear while upgrading
		{
			return;
		}
		
		// Check the last gear that was selected and if a active tween then revert it.
		if(currentlySelectedScrollItem != null)
		{
			currentlySelectedScrollItem.tween.PlayReverse();
		}

		model.currentlyEquippedLocalGearId = ThriftProtocol.SharedConstants.DefaultGearId;
		currentlySelectedScrollItem.currentlyEquipped.SetActive(false);
		model.UpdateSceneUIWithDefaultData(gearStatsContainer, equipButton, turntableController, characterSpecificHolder);
		ResetUpgradeButton();
		ShowCharacterNameOnItem(Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacter.DefinitionId);
	}
	
	/// <summary>
	/// Marks the highlighted gear as locally equipped and moves the equipped marker from the
	/// previous button; the server learns of it only on transition out.
	/// </summary>
	public void OnEquipButtonPressed()
	{
		if(model.waitingForServerChangeStatus > 0) // user is repeatedly pressing between gear while upgrading
		{
			return;
		}
		
		if(prevEquippedScrollItem != null)
		{
			prevEquippedScrollItem.currentlyEquipped.SetActive(false);
			string charId = model.EquippedOnCharacterInServer(prevEquippedScrollItem.gearInstanceId); 
			prevEquippedScrollItem.equippedOnOther.SetActive((charId != null) && (charId != Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacter.InstanceId));
		}
		
		// Show "On me" text in case item was not shown before.
		currentlySelectedScrollItem.equippedOnOther.SetActive(false);
		
		model.currentlyEquippedLocalGearId = model.currentlyHighlightedGearId;
		currentlySelectedScrollItem.currentlyEquipped.SetActive(true);
		model.MakeUnequipButtonState(equipButton, equipButtonText);
		
		ShowCharacterNameOnItem(Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacter.DefinitionId);
		
		prevEquippedScrollItem = currentlySelectedScrollItem;
		audioController.PlayOneShot(audioController.GetClip("Equip_Item"));
	}
	
	/// <summary>
	/// First step of the two-step upgrade: swaps the query button for the purchase button, shows
	/// the cost and opens the close tween. Red cost text only warns about gold; the purchase
	/// handler checks gold again.
	/// </summary>
	public void OnUpgradeButtonQuried()
	{
		if(model.waitingForServerChangeStatus > 0) // user is repeatedly pressing between gear while upgrading
		{
			return;
		}
		
		int cost = model.UpgradeCost(currentlySelectedScrollItem);
		if(cost >= 0)
		{
			upgradeQureyButton.gameObject.SetActive(false);
			upgradePurchaseButton.gameObject.SetActive(true);
			
			upgradeCloseButton.Enable(true);
			
			upgradeCostText.text = cost.ToString();
			upgradeCloseButton.GetComponent<UITweener>().PlayForward();
			
			if(Singleton<UserProfileManager>.Instance.UserProfile.CurrentGold() < cost)
			{
				upgradeCostText.color = Color.red;
			}
			else
			{
				upgradeCostText.color = Color.white;
			}
		}
		else
		{
			ResetUpgradeButton();
		}
	}

	public void OnUpgradeCloseButtonPressed()
	{
		ResetUpgradeButton(true);
	}
	
	/// <summary>
	/// Returns the upgrade controls to idle: close hidden, query shown, purchase hidden and cost
	/// cleared. isEnabled decides whether the query can be pressed, and the default leaves it
	/// disabled.
	/// </summary>
	public void ResetUpgradeButton(bool isEnabled = false)
	{
		upgradeCloseButton.GetComponent<UITweener>().PlayReverse();
		upgradeCloseButton.Enable(false);

		upgradeQureyButton.gameObject.SetActive(true);
		upgradePurchaseButton.gameObject.SetActive(false);
		upgradeCostText.text = string.Empty;

		upgradeQureyButton.Enable(isEnabled);
		// Marks the label changed so it redraws after the enable change.
		upgradeQureyButton.GetComponentInChildren<UILabel>().MarkAsChanged();
	}
	
	/// <summary>
	/// Rechecks gold, then sends the upgrade. waitingForServerChangeStatus is raised before the
	/// request and lowered in its callback, so every press handler ignores input until the server
	/// answers.
	/// </summary>
	public void OnUpgradeButtonPurchasePressed()
	{
		if(model.waitingForServerChangeStatus > 0) // user is repeatedly pressing between gear while upgrading
		{
			return;
		}
		
		int cost = model.UpgradeCost(currentlySelectedScrollItem);

		if(Singleton<UserProfileManager>.Instance.UserProfile.CurrentGold() < cost)
		{
			string currencyDisplayName = Singleton<UserProfileManager>.Instance.UserProfile.CurrentGoldDisplayName();
			SceneTransitionManagerHelper.LowCreditsPopup(currencyDisplayName + " 부족", "기어를 업그레이드 할 " + currencyDisplayName + "가 부족합니다!");

			ResetUpgradeButton(true);
		}
		else
		{
			model.waitingForServerChangeStatus++;
		
			LoadWaitPopupModel waitPopup = new LoadWaitPopupModel();
			UpgradeGearRequest request = new UpgradeGearRequest();
			request.ItemId = currentlySelectedScrollItem.gearInstanceId;
			request.ItemType = model.gearType;
	
			PopupManager.Show( waitPopup );

			SessionManager.Inventory.UpgradeGear(request, cost, () =>
			                                     {
				model.OnUpgradeSuccessful(turntableController, request.ItemId);
				// The upgraded button is found by the id stored in the request.
				model.SetUpgradedDetails(System.Array.Find(scrollItems, (gear) => gear.gearInstanceId == request.ItemId));
				
				// currentPower is read here and again after UpdateSceneUIWithData, and the two
				// readings bound the level-up tween.
				prevGearPower = model.currentPower;
				
				model.waitingForServerChangeStatus--;
				if(model.UpgradeCost(currentlySelectedScrollItem) >= 0)
				{
					upgradeQureyButton.Enable(true);				
				}
				
				// Update scene with new level.
				model.UpdateSceneUIWithData(currentlySelectedScrollItem, gearStatsContainer, equipButton, equipButtonText, turntableController, characterSpecificHolder, characterSpecificText);

				gearStatsContainer.StartLevelUpTween(prevGearPower, model.currentPower);

				//Sfx:  Level up Gear
				audioController.PlayOneShot(audioController.GetClip("Gear_Level_Up"));

				waitPopup.LoadingComplete();
			});

			// Imediatly reset the purchase button.
			ResetUpgradeButton(false);
		}
	}
	
	/// <summary>
	/// Shows the name in exactly one label: equippedCharacter when the id is the current
	/// character's definition, equippedOtherCharacter otherwise; both are hidden first.
	/// </summary>
	private void ShowCharacterNameOnItem(int charDefId)
	{
		equippedOtherCharacter.gameObject.SetActive(false);
		equippedCharacter.gameObject.SetActive(false);
			
		if (charDefId == Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacterDefinitionId())
		{
			equippedCharacter.text = Singleton<DataModelManager>.Instance.DataModel.Characters[charDefId].CharacterName;
			equippedCharacter.gameObject.SetActive(true);
		}
		else
		{
			equippedOtherCharacter.text = Singleton<DataModelManager>.Instance.DataModel.Characters[charDefId].CharacterName; 
			equippedOtherCharacter.gameObject.SetActive(true);
		}
	}
			
	/// <summary>
	/// Leaving sell mode clears the picks and rebuilds the list, which rebuilds every button and
	/// its visuals. Entering hides the equip and upgrade controls, zeroes the total and dims every
	/// button. It then re-presses the current selection so, through the sell branch, that gear
	/// becomes the first one picked.
	/// </summary>
	public void ToggleSellGearMode()
	{
		if(sellGearMode)
		{
			// Turn off sellmode
			sellGearMode = false;
			sellGearModeLabel.text = "판매";

			filterButton.Enable(true);
			
			equipButton.gameObject.SetActive(true);
			upgradeQureyButton.gameObject.SetActive(true);
			upgradePurchaseButton.gameObject.SetActive(true);
			sellModeParent.SetActive(false);
			gearToSell.Clear();
			OnRefreshList();
		}
		else
		{
			// Turn on sell mode
			sellGearMode = true;
			sellGearModeLabel.text = "판매 취소";

			filterButton.Enable(false);
			
			equipButton.gameObject.SetActive(false);
			upgradeQureyButton.gameObject.SetActive(false);
			upgradePurchaseButton.gameObject.SetActive(false);
			sellModeParent.SetActive(true);
			sellCurrencyCost = 0.0f;
			sellModeCurrency.text = sellCurrencyCost.ToString("N0");
			sellGearButton.Enable(false);
			gearToSell.Clear();
			EnableAlphaOnGearList();
			OnItemPreviewButtonPressed( currentlySelectedScrollItem );
		}
	}

	private void EnableAlphaOnGearList()
	{
		foreach(GearScrollButtonController button in scrollItems)
		{
			button.EnableAlphaEffect(true);
		}
	}

	/// <summary>
	/// With picks, asks for confirmation and sells on yes; with no picks, the button just leaves
	/// sell mode.
	/// </summary>
	public void OnSellGear()
	{
		if(gearToSell.Count > 0)
		{
			StandardPopupDataModel pop = StandardPopupDataModel.Full("장비 판매?", "정말로 팝니까?\n이 동작은 취소할 수 없습니다.", "예팔게", new System.Action(SellGearServerRequest), "아니요", null);
			PopupManager.Show(pop);
		}
		else
		{
			ToggleSellGearMode();
		}
	}

	public void OnSpaceBridgePressed()
	{		
		StoreGachaSceneModel gachaModel = new StoreGachaSceneModel();
		SceneTransitionManagerHelper.PushToScene(SceneRegistry.Scene.StoreGacha, gachaModel, true);
	}

	/// <summary>
	/// If the locally equipped gear is being sold, the local choice falls back to the default gear
	/// id, so the transition out commits that id instead.
	/// </summary>
	private void SellGearServerRequest()
	{
		loadingSpinnerId = LoadingPopupManager.Show(0.0f, "장비 판매 중...");
		
		SellGearRequest request = new SellGearRequest();
		request.GearIds = gearToSell.Keys.ToList();
		if((model.currentlyEquippedLocalGearId != null) && (gearToSell.Keys.ToList().Find((x) => x == model.currentlyEquippedLocalGearId) != null))
		{
			model.currentlyEquippedLocalGearId = ThriftProtocol.SharedConstants.DefaultGearId;
		}

		StartCoroutine(SellGearRequest(loadingSpinnerId, request));
	}
	
	/// <summary>
	/// Coroutine that builds analytics ids, waits frame by frame until the sell callback sets done,
	/// reports each sale, leaves sell mode, plays a sound and hides the spinner.
	/// </summary>
	private System.Collections.IEnumerator SellGearRequest(int loadingPopupId, SellGearRequest request)
	{
		//Analytics
		TF2Analytics.GearType gearType = TF2Analytics.GearType.Unknown;
		// Item types other than the three listed stay Unknown.
		switch(model.gearType)
		{
		case ThriftProtocol.ItemType.MeleeWeapon:
			gearType = TF2Analytics.GearType.Melee;
			break;
		case ThriftProtocol.ItemType.RangedWeapon:
			gearType = TF2Analytics.GearType.Ranged;
			break;
		case ThriftProtocol.ItemType.Armor:
			gearType = TF2Analytics.GearType.Armor;
			break;
		}
		List<TF2Analytics.GearAnalyticsId> gearAnalyticsIds = new List<TF2Analytics.GearAnalyticsId>();
		foreach(string gearId in gearToSell.Keys)
		{
			gearAnalyticsIds.Add(new TF2Analytics.GearAnalyticsId(gearId, gearType));
		}

		//request
		bool done = false;
		SessionManager.Inventory.SellGear(request, () => { done = true; });
		while (!done) yield return null;

		// Values are read from a copy taken before ToggleSellGearMode below clears gearToSell.
		Dictionary<string, float> gearToSellCopy = new Dictionary<string, float>(gearToSell);

		foreach (TF2Analytics.GearAnalyticsId gearAnalyticsId in gearAnalyticsIds)
		{
			// The cast truncates, so a stored value of 12.7 is reported as 12.
			Singleton<TF2Analytics>.Instance.GearSell(gearAnalyticsId, (int)gearToSellCopy[gearAnalyticsId.gearInstanceId]);
		}
		
		ToggleSellGearMode();

		//Sfx: Sell Gear
		audioController.PlayOneShot(audioController.GetClip("Sell_Item"));

		LoadingPopupManager.Hide(loadingPopupId);
	}
	
}
