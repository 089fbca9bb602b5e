/*
 * Drives the pre-mission character screen. Once startup finishes, it builds a list of selectable
 * character definition ids, filtered by hidden flags and, when a mission is set, by the mission's
 * character requirement. It then fills stat labels, gear rarity frames and gear thumbnails loaded
 * in coroutines. Swipes and the arrow handlers step through that list, load the chosen model on
 * the shared turntable and refresh the UI; a locked character swaps in unlock UI, whose cost comes
 * from profile currency or, for cost item id 0, from a remote bank balance. Profile and balance
 * events subscribed in Start and removed in OnDestroy trigger the same refresh, and the go button
 * runs mission checks before pushing the minigame scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ThriftProtocol;
using UnityEngine;

public class CharacterPrepSceneController : GameSceneController<CharacterPrepSceneModel>
{
	public UILabel characterName;
	
	public UILabel characterLevel;
	
	public UILabel characterXp;
	
	public UILabel missionEnegronRequirement;
	
	public RarityController armorFrame;

	public RarityController meleeFrame;

	public RarityController rangedFrame;

	public UISprite currentXp;
	
	public UISprite levelXp;

	public UITexture armorThumbnail;

	public UITexture meleeThumbnail;

	public UITexture rangedThumbnail;

	public UILabel armorLevelLabel;

	public UILabel meleeLevelLabel;

	public UILabel rangedLevelLabel;

	public TweenAlpha armorLoading;

	public TweenAlpha meleeLoading;

	public TweenAlpha rangedLoading;

	public PrefabProxy masterProxy;

	public GameObject goButton;
	
	public PressToPlayWidget pressToPlay;

	public GameObject[] lockedCharacterUI;

	public GameObject[] unlockedCharacterUI;

	public Collider[] gearButtons;

	public ItemIcon unlockMaterialIcon;

	public UILabel unlockMaterialCost;

	public ButtonController unlockCharacterButton;

	public ButtonController facebookConnectButton;
	
	public ItemIcon facebookRewardIcon;

	public UILabel facebookRewardCountLabel;

	public UISceneAudioController audioController;

    private CharacterTurntableController turntableController;

    /// <summary>
    /// Definition ids the turntable steps through. It is filled in SessionReadyCallback and stays
    /// null until then, so the turntable handlers rely on startup having completed.
    /// </summary>
    private int[] characterSelectionList;

    /// <summary>
    /// Definition id shown on the turntable, which can be a locked character rather than the
    /// profile's current one. It starts as the profile's current character.
    /// </summary>
    private int displayedDefId;

	public ButtonController leftCharacterButton;

	public ButtonController rightCharacterButton;

	public UILabel hitPoints;

	public UILabel melee;
	
	public UILabel ranged;

	public UILabel tier;

	public UILabel level;

	public ButtonController characterDetailsButton;

    public SwipeGestureController swipeController;
    /// <summary>
    /// Set for a short time after a swipe by SwipeDetectBlock, so one drag gesture that reports
    /// many deltas advances only one character.
    /// </summary>
    private bool isBlockingSwipe;

	private void OnDestroy()
	{
        UserProfileManager instance = Singleton<UserProfileManager>.Instance;
        // This must match the += in Start. Otherwise the destroyed controller stays
        // subscribed and keeps getting profile updates.
        instance.Updated -= new UserProfileManager.UpdatedCallback(OnGearChangedInGearDetailScreenReturn);
        // Same pairing for the balance event, which would otherwise keep calling
        // UpdateUIBasedOnCurrentCharacter on this destroyed component.
        IxdalorPurchaseManager instance2 = Singleton<IxdalorPurchaseManager>.Instance;
        instance2.IxdalorBalanceUpdated -= new IxdalorPurchaseManager.IxdalorBalanceUpdatedCallback(OnIxdalorBalanceUpdated);
	}

	/// <summary>
	/// Subscriptions happen at once, but the selection list and the drag hook wait for
	/// StartupManager. Events that arrive earlier are harmless because
	/// UpdateUIBasedOnCurrentCharacter returns while turntableController is still null.
	/// </summary>
	private void Start()
	{
        UserProfileManager instance = Singleton<UserProfileManager>.Instance;
        instance.Updated += new UserProfileManager.UpdatedCallback(OnGearChangedInGearDetailScreenReturn);
        IxdalorPurchaseManager instance2 = Singleton<IxdalorPurchaseManager>.Instance;
        instance2.IxdalorBalanceUpdated += new IxdalorPurchaseManager.IxdalorBalanceUpdatedCallback(OnIxdalorBalanceUpdated);
        Singleton<StartupManager>.Instance.Callback((Action)delegate{
            // Read before SessionReadyCallback so that a character-specific mission can overwrite
            // it there.
            displayedDefId = Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacterDefinitionId();
            SessionReadyCallback();
            // Hooked last, so no swipe can reach OnTurntableLeft or OnTurntableRight before
            // characterSelectionList exists.
            swipeController.dragDelegate = DragInput;
        });
	}

	/// <summary>
	/// Runs on every profile Updated event, not only gear changes. The null check covers events
	/// that arrive before SessionReadyCallback has looked up the turntable.
	/// </summary>
	public void OnGearChangedInGearDetailScreenReturn(UserProfile newUserProfile)
	{
		UpdateUIBasedOnCurrentCharacter();
        if (turntableController != null)
        {
            turntableController.WeaponRefreshOnCharacter();
        }
	}

	/// <summary>
	/// Loads displayedDefId, which may be a browsed locked character, then refreshes the stats, the
	/// weapons on the model and the equip animation. Nothing happens without a loaded profile.
	/// </summary>
	public void OnBeginTransitionIn()
	{
		base.OnBeginTransitionIn();
		if (Singleton<UserProfileManager>.Instance.UserProfile != null)
		{
			turntableController.LoadNextModel(displayedDefId);
            UpdateUIBasedOnCurrentCharacter();
            turntableController.WeaponRefreshOnCharacter();
            turntableController.PlayEquipAnimaions();
		}
	}

	public override void OnEndTransitionIn()
	{
		base.OnEndTransitionIn();
		// Refreshes the SceneTurntableController on this object once the incoming transition has
		// finished.
		GetComponent<SceneTurntableController>().Refresh();
	}

	public void OnBeginTransitionOut()
	{
		base.OnBeginTransitionOut();
		// When the scene reported by SceneTransitionManager is not MissionSelect, the turntable
		// goes back to the profile's current character at the start of the transition. For
		// MissionSelect the same load waits until OnEndTransitionOut.
		if (SceneTransitionManager.GetCurrentScene() != SceneRegistry.Scene.MissionSelect && Singleton<UserProfileManager>.Instance.UserProfile != null)
		{
			turntableController.LoadNextModel(Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacter.DefinitionId);
		}
		if (SceneTransitionManager.GetCurrentScene() == SceneRegistry.Scene.GearDetail)
		{
			// The gear detail scene needs the turntable camera at its own location before that
			// scene appears.
			turntableController.RefreshCamForNextScene(TurntableCameraLocationId.GearDetail);
		}
	}

	public void OnEndTransitionOut()
	{
		base.OnEndTransitionOut();
		if (SceneTransitionManager.GetCurrentScene() == SceneRegistry.Scene.MissionSelect && Singleton<UserProfileManager>.Instance.UserProfile != null)
		{
			turntableController.LoadNextModel(Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacter.DefinitionId);
		}
	}

	/// <summary>
	/// Without a profile it shows an OK popup and returns. characterSelectionList and
	/// turntableController then stay unset, so later UI refreshes return early.
	/// </summary>
	protected void SessionReadyCallback()
	{
		UserProfile userProfile = Singleton<UserProfileManager>.Instance.UserProfile;
		if (userProfile == null)
		{
			StandardPopupDataModel popupModel = StandardPopupDataModel.Ok("캐릭터 로딩 시간 초과", "네트워크를 확인 바랍니다");
			PopupManager.Show(popupModel);
			return;
		}
        PersistentSceneObjects persistentObjects = GetComponent<PersistentSceneObjects>();
        TopHUDController topHud = persistentObjects.GetPersistentObjectComponent<TopHUDController>();
        List<int> list = new List<int>();
        turntableController = persistentObjects.GetPersistentObjectComponent<CharacterTurntableController>();
        topHud.heading.text = "출격준비";
        topHud.subHeading.text = string.Empty;
        // A missing model or a negative mission id means browse mode: the go button is hidden and
        // every non-hidden character can be selected.
        if (model == null || model.missionId < 0)
        {
            goButton.SetActive(false);
            foreach (ThriftDataModel.Character character in Singleton<DataModelManager>.Instance.DataModel.Characters.Values)
            {
                if (!PlayerInventory.IsCharacterHidden(character.CharacterId))
                {
                    list.Add(character.CharacterId);
                }
            }
            characterSelectionList = list.ToArray();
        }
        else
        {
            ThriftDataModel.Mission mission = Singleton<DataModelManager>.Instance.DataModel.Missions[model.missionId];
            foreach (ThriftDataModel.Character character in Singleton<DataModelManager>.Instance.DataModel.Characters.Values)
            {
                // A character qualifies when it is not hidden and either the mission is not
                // character specific or its CharacterReqId equals the mission's. For example, a
                // character-specific mission with requirement 3 admits only characters whose
                // CharacterReqId is 3.
                if (!PlayerInventory.IsCharacterHidden(character.CharacterId) && (character.CharacterReqId == mission.CharacterReqId || !PlayerInventory.IsCharacterSpecificMission(mission)))
                {
                    list.Add(character.CharacterId);
                }
            }
            characterSelectionList = list.ToArray();
            if (PlayerInventory.IsCharacterSpecificMission(mission))
            {
                // The heading becomes the required set's name followed by the existing heading
                // text.
                topHud.heading.text = Singleton<DataModelManager>.Instance.DataModel.CharacterSets[mission.CharacterReqId].SetName + " " + topHud.heading.text;
                // Starts at the first entry, and the loop overwrites it with each unlocked
                // character, so the last unlocked one in list order is shown. If all are locked,
                // the first entry stays.
                displayedDefId = characterSelectionList[0];
                foreach (int definitionId in characterSelectionList)
                {
                    if (!PlayerInventory.IsCharacterLocked(Singleton<DataModelManager>.Instance.DataModel.Characters[definitionId]))
                    {
                        displayedDefId = definitionId;
                    }
                }
            }
            // Arrow buttons are only disabled in the mission branch, when at most one character
            // qualifies.
            if (characterSelectionList.Length <= 1)
            {
                leftCharacterButton.Enable(false);
                rightCharacterButton.Enable(false);
            }
            missionEnegronRequirement.text = mission.EnergonReq.ToString();
        }
        ThriftDataModel.DataModel dataModel = Singleton<DataModelManager>.Instance.DataModel;
		// The first fbLogin campaign gift drives the reward icon and count. Only Currency gifts
		// are displayed, and the count label is written only when Quantity is above 1.
		ThriftDataModel.CampaignGift campaignGift = dataModel.CampaignGifts["fbLogin"][0];
		string bundle = null;
		int bundleId = 0;
		if (campaignGift.ProductType == ItemType.Currency)
		{
			ThriftDataModel.Item item = dataModel.Items[campaignGift.ProductId];
			bundle = item.AssetName;
			bundleId = dataModel.GetItemBundleId(item);
			// The icon is only set while the icon object is active in the hierarchy.
			if (facebookRewardIcon.gameObject.activeInHierarchy)
			{
				facebookRewardIcon.setIcon(bundle, bundleId);
			}
			if (campaignGift.Quantity > 1)
			{
				facebookRewardCountLabel.text = string.Format("{0}개 획득", campaignGift.Quantity);
			}
		}
		// Stats start from the profile's current character. Inside UpdateUI, the lock toggle
		// follows the turntable's visible character instead.
		UpdateUI(Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacter);
		// The press-to-play hint is attached to the go button only while the first mission is
		// unlocked with zero stars.
		if (Singleton<UserProfileManager>.Instance.UserProfile.IsFirstMissionUnlockedWithZeroStars())
		{
			pressToPlay.gameObject.SetActive(true);
			pressToPlay.AttachToWidget(goButton.GetComponent<UIWidget>(), true);
		}
	}

	/// <summary>
	/// Full stat view for an owned character instance. Equipped gear ids are resolved through
	/// PlayerInventory into one GearSet, which feeds HP. Each weapon alone feeds its damage label,
	/// and three coroutines then fetch the gear thumbnails.
	/// </summary>
	private void UpdateUI(Character currCharacter)
	{
		UserProfile userProfile = Singleton<UserProfileManager>.Instance.UserProfile;
		EquippedGear equippedGear = userProfile.EquipmentByCharacterId[currCharacter.InstanceId];
		RangedWeapon rangedWeaponForId = PlayerInventory.GetRangedWeaponForId(equippedGear.EquippedRangedWeapon, currCharacter.DefinitionId);
		MeleeWeapon meleeWeaponForId = PlayerInventory.GetMeleeWeaponForId(equippedGear.EquippedMeleeWeapon, currCharacter.DefinitionId);
		Armor armorForId = PlayerInventory.GetArmorForId(equippedGear.EquippedArmor, currCharacter.DefinitionId);
		PlayerInventory.GearSet gearSet = new PlayerInventory.GearSet(meleeWeaponForId, rangedWeaponForId, armorForId);
        characterName.text = Singleton<DataModelManager>.Instance.DataModel.Characters[currCharacter.DefinitionId].CharacterName;
        characterLevel.text = currCharacter.Level.ToString();
		// Shows progress inside the current level, for example 40/100 xp, using both
		// PlayerInventory values.
		characterXp.text = PlayerInventory.GetLevelXp(currCharacter, Singleton<DataModelManager>.Instance.DataModel) + "/" + PlayerInventory.GetLevelXpRequired(currCharacter, Singleton<DataModelManager>.Instance.DataModel) + " xp";
        // "N0" gives group separators and no decimals under the current culture.
        hitPoints.text = PlayerInventory.GetMaxHP(currCharacter, gearSet).ToString("N0");
		ranged.text = PlayerInventory.GetRangedDamageAmount(currCharacter, rangedWeaponForId).ToString("N0");
		melee.text = PlayerInventory.GetMeleeDamageAmount(currCharacter, meleeWeaponForId).ToString("N0");
		meleeLevelLabel.text = meleeWeaponForId.Level.ToString();
		armorLevelLabel.text = armorForId.Level.ToString();
		rangedLevelLabel.text = rangedWeaponForId.Level.ToString();
		level.text = "LV. " + currCharacter.Level;
		// The tier is EvoCount plus one, so EvoCount 0 shows tier 1.
		tier.text = "등급 " + (currCharacter.EvoCount + 1);
		ThriftDataModel.DataModel dataModel = Singleton<DataModelManager>.Instance.DataModel;
		ThriftDataModel.WeaponRanged weaponRanged = dataModel.WeaponsRanged[rangedWeaponForId.DefinitionId];
		ThriftDataModel.WeaponMelee weaponMelee = dataModel.WeaponsMelee[meleeWeaponForId.DefinitionId];
		ThriftDataModel.Armor armor = dataModel.Armor[armorForId.DefinitionId];
		armorFrame.SetRarity(armor.Rarity);
		rangedFrame.SetRarity(weaponRanged.Rarity);
		meleeFrame.SetRarity(weaponMelee.Rarity);
		// Clears the previous character's thumbnails and restarts the loading tweens before the
		// new loads begin, so stale images never stay visible.
		ResetLoadingGearIcons();
		// Each load carries its gear definition id, which the After callbacks compare with the
		// current equipment. A load that finishes after the gear or character changed is
		// discarded.
		StartCoroutine(ShowGearImage(armor.ThumbnailAsset, dataModel.GetArmorBundleId(armor), AfterArmorLoaded, armorForId.DefinitionId));
		StartCoroutine(ShowGearImage(weaponRanged.ThumbnailAsset, dataModel.GetRangedWeaponBundleId(weaponRanged), AfterRangedLoaded, rangedWeaponForId.DefinitionId));
		StartCoroutine(ShowGearImage(weaponMelee.ThumbnailAsset, dataModel.GetMeleeWeaponBundleId(weaponMelee), AfterMeleeLoaded, meleeWeaponForId.DefinitionId));
		// The bar width is the normalized progress times the full bar width, truncated: 0.25 with
		// a 200 wide bar gives 50.
		currentXp.width = (int)(PlayerInventory.GetNormalizedCurrentLevelXp(currCharacter, Singleton<DataModelManager>.Instance.DataModel) * (float)levelXp.width);
		characterDetailsButton.Enable(true);
        // Lock UI follows the turntable's visible character, not the instance passed in.
        if (turntableController != null)
        {
            ToggleUIForLockedCharacter(turntableController.CurrentVisibleCharacter);
        }
	}

	private void ResetLoadingGearIcons()
	{
		armorLoading.ResetToBeginning();
		meleeLoading.ResetToBeginning();
		rangedLoading.ResetToBeginning();
		armorLoading.PlayForward();
		meleeLoading.PlayForward();
		rangedLoading.PlayForward();
		// A chained assignment that sets all three thumbnail textures to null.
		Texture texture3 = (armorThumbnail.mainTexture = null);
		Texture mainTexture = (meleeThumbnail.mainTexture = texture3);
		rangedThumbnail.mainTexture = mainTexture;
	}

	/// <summary>
	/// Placeholder view for a locked definition with no owned instance. Only the name is real,
	/// stats show dashes, the XP bar is emptied and details are disabled. Gear thumbnails and gear
	/// level labels keep their previous contents.
	/// </summary>
	private void UpdateUI(ThriftDataModel.Character currCharacter)
	{
		characterName.text = currCharacter.CharacterName;
		characterLevel.text = "-";
		characterXp.text = "0/0 XP";
		currentXp.width = 0;
		hitPoints.text = "-";
		melee.text = "-";
		ranged.text = "-";
		level.text = "LV. -";
		tier.text = "등급 -";
		characterDetailsButton.Enable(false);
        if (turntableController != null)
        {
            ToggleUIForLockedCharacter(turntableController.CurrentVisibleCharacter);
        }
	}

	/// <summary>
	/// Success path of an unlock request: a popup whose confirm runs CharacterUnlockComplete, plus
	/// the unlock sound.
	/// </summary>
	private void CharacterUnlocked(int defId)
	{
        ThriftDataModel.Character character = Singleton<DataModelManager>.Instance.DataModel.Characters[defId];
        StandardPopupDataModel model = StandardPopupDataModel.One("잠금 해제!", character.CharacterName, "확인", CharacterUnlockComplete);
		PopupManager.Show(model);
		audioController.PlayOneShot(audioController.GetClip("Unlock_Character"));
	}

	/// <summary>
	/// Reloads the turntable and stats from the profile's current character, not from
	/// displayedDefId.
	/// </summary>
	private void CharacterUnlockComplete()
	{
		turntableController.LoadNextModel(Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacter.DefinitionId);
		UpdateUI(Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacter);
	}

    /// <summary>
    /// Hides the go button, swaps the locked and unlocked UI groups, and disables the gear button
    /// colliders so gear screens cannot open for a locked character. It then works out the unlock
    /// cost.
    /// </summary>
    private void EnableLockedCharacterUI(ThriftDataModel.Character character)
    {
        goButton.SetActive(false);
        foreach (GameObject lockedUI in lockedCharacterUI)
        {
            lockedUI.SetActive(true);
        }
        foreach (GameObject unlockedUI in unlockedCharacterUI)
        {
            unlockedUI.SetActive(false);
        }
        foreach (Collider gearButton in gearButtons)
        {
            gearButton.enabled = false;
        }
        ValidateUnlocking(character);
    }

	/// <summary>
	/// Shows the unlock cost and decides whether the unlock button is enabled. Cost item id 0 asks
	/// the bank for its balance asynchronously and enables the button immediately. Any other item
	/// compares the profile's currency count with CostCount: 3/5 disables the button and 5/5
	/// enables it.
	/// </summary>
	private void ValidateUnlocking(ThriftDataModel.Character character)
	{
		int costItemId = character.CostItemId;
		int itemCost = character.CostCount;
		ThriftDataModel.DataModel dataModel = Singleton<DataModelManager>.Instance.DataModel;
		ThriftDataModel.Item item = dataModel.Items[costItemId];
		int currencyCount = Singleton<UserProfileManager>.Instance.UserProfile.GetCurrencyCount(item.Name);
		Debug.LogWarning("item for unlock is " + item.DisplayName);
		unlockMaterialIcon.setIcon(item.AssetName, Singleton<DataModelManager>.Instance.DataModel.GetItemBundleId(item));
		if (costItemId == 0)
		{
			unlockMaterialCost.text = string.Empty;
			IxdalorPurchaseManager.GetBankBalance(delegate(IxdalorPurchaseManager.Result result, int balance, string name)
			{
			    // The balance arrives later, and the user may have swiped to another character
			    // meanwhile, so the label is written only if the same character is still visible.
			    if(turntableController.CurrentVisibleCharacter.CharacterId == character.CharacterId)
			    {
					unlockMaterialCost.text = balance + "/" + itemCost;
			    }
			});
			facebookConnectButton.gameObject.SetActive(false);
			unlockCharacterButton.Enable(true);
		}
		else
		{
			unlockMaterialCost.text = currencyCount + "/" + itemCost;
			// When funds fall short, the connect button appears only if the fbLogin gift is the
			// same currency as the cost and the user has no FacebookId.
			if (itemCost > currencyCount)
			{
				unlockCharacterButton.Enable(false);
				ThriftDataModel.CampaignGift campaignGift = dataModel.CampaignGifts["fbLogin"][0];
				if (campaignGift.ProductType == ItemType.Currency && costItemId == campaignGift.ProductId && Singleton<UserProfileManager>.Instance.UserProfile.UserStats.FacebookId == null)
				{
					facebookConnectButton.gameObject.SetActive(true);
				}
				else
				{
					facebookConnectButton.gameObject.SetActive(false);
				}
			}
			else
			{
				facebookConnectButton.gameObject.SetActive(false);
				unlockCharacterButton.Enable(true);
			}
		}
	}

	private void DisableLockedCharacterUI(ThriftDataModel.Character character)
	{
		// Mirrors browse mode: the go button returns only when a mission is set.
		if (model != null && model.missionId >= 0)
		{
			goButton.SetActive(true);
		}
		foreach (GameObject lockedUI in lockedCharacterUI)
		{
			lockedUI.SetActive(false);
		}
		foreach (GameObject unlockedUI in unlockedCharacterUI)
		{
			unlockedUI.SetActive(true);
		}
		foreach (Collider gearButton in gearButtons)
		{
			gearButton.enabled = true;
		}
	}

	private void ToggleUIForLockedCharacter(ThriftDataModel.Character character)
	{
		if (PlayerInventory.IsCharacterLocked(character))
		{
			EnableLockedCharacterUI(character);
		}
		else
		{
			DisableLockedCharacterUI(character);
		}
	}

	private void SetUnlockingIcon(ThriftDataModel.Character character)
	{
	}

	/// <summary>
	/// Each call instantiates its own copy of masterProxy, so the three loads run side by side. The
	/// copy is passed to the callback together with the definition id the load was started for.
	/// </summary>
	private IEnumerator ShowGearImage(string asset, int bundleId, Action<int, PrefabProxy> cb, int defId)
	{
		GameObject tmp = (GameObject)Instantiate(masterProxy.gameObject);
		PrefabProxy proxy = tmp.GetComponent<PrefabProxy>();
		yield return StartCoroutine(proxy.ChangeAssetCoroutine(asset, bundleId));
		if (cb != null)
		{
			cb(defId, proxy);
		}
	}

	/// <summary>
	/// Requires the loaded prefab to carry a ThumbnailHolder with a texture. The texture is applied
	/// only when the id still matches the current ranged weapon of the profile's current character;
	/// otherwise the result is ignored, and the proxy copy is destroyed in both cases.
	/// </summary>
	private void AfterRangedLoaded(int loadedDefId, PrefabProxy proxy)
	{
		if (proxy.Prefab == null || proxy.Prefab.GetComponent<ThumbnailHolder>() == null || proxy.Prefab.GetComponent<ThumbnailHolder>().thumbnail == null)
		{
			Debug.LogError("PrefabProxy failed on gear ID: " + loadedDefId);
			return;
		}
		EquippedGear currentCharacterEquipment = Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacterEquipment;
		RangedWeapon rangedWeaponForId = PlayerInventory.GetRangedWeaponForId(currentCharacterEquipment.EquippedRangedWeapon, Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacter.DefinitionId);
		Texture thumbnail = proxy.Prefab.GetComponent<ThumbnailHolder>().thumbnail;
		if (loadedDefId == rangedWeaponForId.DefinitionId)
		{
			rangedLoading.gameObject.SetActive(false);
			rangedThumbnail.mainTexture = thumbnail;
		}
		UnityEngine.Object.Destroy(proxy.gameObject);
	}

	/// <summary>
	/// Same checks and id match as AfterRangedLoaded, for the melee slot.
	/// </summary>
	private void AfterMeleeLoaded(int loadedDefId, PrefabProxy proxy)
	{
		if (proxy.Prefab == null || proxy.Prefab.GetComponent<ThumbnailHolder>() == null || proxy.Prefab.GetComponent<ThumbnailHolder>().thumbnail == null)
		{
			Debug.LogError("PrefabProxy failed on gear ID: " + loadedDefId);
			return;
		}
		EquippedGear currentCharacterEquipment = Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacterEquipment;
		MeleeWeapon meleeWeaponForId = PlayerInventory.GetMeleeWeaponForId(currentCharacterEquipment.EquippedMeleeWeapon, Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacter.DefinitionId);
		Texture thumbnail = proxy.Prefab.GetComponent<ThumbnailHolder>().thumbnail;
		if (loadedDefId == meleeWeaponForId.DefinitionId)
		{
			meleeLoading.gameObject.SetActive(false);
			meleeThumbnail.mainTexture = thumbnail;
		}
		UnityEngine.Object.Destroy(proxy.gameObject);
	}

	/// <summary>
	/// Same checks and id match as AfterRangedLoaded, for the armor slot.
	/// </summary>
	private void AfterArmorLoaded(int loadedDefId, PrefabProxy proxy)
	{
		if (proxy.Prefab == null || proxy.Prefab.GetComponent<ThumbnailHolder>() == null || proxy.Prefab.GetComponent<ThumbnailHolder>().thumbnail == null)
		{
			Debug.LogError("PrefabProxy failed on gear ID: " + loadedDefId);
			return;
		}
		EquippedGear currentCharacterEquipment = Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacterEquipment;
		Armor armorForId = PlayerInventory.GetArmorForId(currentCharacterEquipment.EquippedArmor, Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacter.DefinitionId);
		Texture thumbnail = proxy.Prefab.GetComponent<ThumbnailHolder>().thumbnail;
		if (loadedDefId == armorForId.DefinitionId)
		{
			armorLoading.gameObject.SetActive(false);
			armorThumbnail.mainTexture = thumbnail;
		}
		UnityEngine.Object.Destroy(proxy.gameObject);
	}

	public void OnCharacterDetailButtonPressed()
	{
		CharacterDetailSceneModel model = new CharacterDetailSceneModel();
		SceneTransitionManagerHelper.PushToScene(SceneRegistry.Scene.CharacterDetail, model);
	}

    /// <summary>
    /// Only the horizontal delta matters. For example, 0.3 steps right, -0.3 steps left and 0.05 is
    /// ignored. Each accepted swipe starts a block of blockingTime seconds.
    /// </summary>
    private void DragInput(Vector2 delta)
    {
        const float threshold = 0.1f;
        const float blockingTime = 0.5f;

        if (isBlockingSwipe)
        {
            return;
        }

        if (delta.x > threshold)
        {
            OnTurntableRight();
            StartCoroutine(SwipeDetectBlock(blockingTime));
        }
        else if (delta.x < -threshold)
        {
            OnTurntableLeft();
            StartCoroutine(SwipeDetectBlock(blockingTime));
        }
    }

    /// <summary>
    /// Holds the swipe block for the given time, then releases it.
    /// </summary>
    private IEnumerator SwipeDetectBlock(float time)
    {
        isBlockingSwipe = true;
        yield return new WaitForSeconds(time);
        isBlockingSwipe = false;
    }

    /// <summary>
    /// Finds the displayed id in characterSelectionList and asks Utilities.NextCircularIndex for
    /// the position one step back. It then loads that definition and refreshes the UI, which picks
    /// the locked or owned stat view.
    /// </summary>
    public void OnTurntableLeft()
    {
        int index = Array.FindIndex(characterSelectionList, (int x) => x == displayedDefId);
        int offset = Utilities.NextCircularIndex(index, -1, characterSelectionList.Length);
        displayedDefId = characterSelectionList[offset];
        turntableController.LoadNextModel(displayedDefId);
        UpdateUIBasedOnCurrentCharacter();
    }

    /// <summary>
    /// Same as OnTurntableLeft with a step of +1.
    /// </summary>
    public void OnTurntableRight()
    {
        int index = Array.FindIndex(characterSelectionList, (int x) => x == displayedDefId);
        int offset = Utilities.NextCircularIndex(index, 1, characterSelectionList.Length);
        displayedDefId = characterSelectionList[offset];
        turntableController.LoadNextModel(displayedDefId);
        UpdateUIBasedOnCurrentCharacter();
    }

    /// <summary>
    /// A balance change can alter the bank-based unlock cost label, so the whole view is refreshed.
    /// </summary>
    private void OnIxdalorBalanceUpdated(int newBalance)
    {
        UpdateUIBasedOnCurrentCharacter();
    }

    /// <summary>
    /// Returns early until both the profile and the turntable exist. A locked visible character
    /// gets the placeholder view of its definition; otherwise the stats come from the profile's
    /// current character, not necessarily the visible one.
    /// </summary>
    private void UpdateUIBasedOnCurrentCharacter()
    {
        if (Singleton<UserProfileManager>.Instance.UserProfile == null || turntableController == null)
        {
            return;
        }
        if (PlayerInventory.IsCharacterLocked(turntableController.CurrentVisibleCharacter))
        {
            UpdateUI(turntableController.CurrentVisibleCharacter);
        }
        else
        {
            UpdateUI(Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacter);
        }
    }

	public void OnArmorButtonPressed()
	{
		// Each gear button pushes GearDetail with a model subclass for its slot.
		// OnBeginTransitionOut then moves the turntable camera.
		GearDetailSceneModel model = new ArmorGearDetailSceneModel();
		SceneTransitionManagerHelper.PushToScene(SceneRegistry.Scene.GearDetail, model);
	}

	public void OnMeleeButtonPressed()
	{
		GearDetailSceneModel model = new MeleeGearDetailSceneModel();
		SceneTransitionManagerHelper.PushToScene(SceneRegistry.Scene.GearDetail, model);
	}

	public void OnRangedButtonPressed()
	{
		GearDetailSceneModel model = new RangedGearDetailSceneModel();
		SceneTransitionManagerHelper.PushToScene(SceneRegistry.Scene.GearDetail, model);
	}

	public void OnSpaceBridgeButtonPressed()
	{
		StoreGachaSceneModel model = new StoreGachaSceneModel();
		SceneTransitionManagerHelper.PushToScene(SceneRegistry.Scene.StoreGacha, model);
	}

	/// <summary>
	/// Checks run in order and the first failure shows a dialog and stops: mission unlocked
	/// (mission 1001 is exempt), objective character, character set requirement, then energon. All
	/// checks use the profile's current character, not the displayed one.
	/// </summary>
	public void OnGoButtonPressed()
	{
		ThriftDataModel.Mission mission = Singleton<DataModelManager>.Instance.DataModel.Missions[model.missionId];
		if (model.missionId != 1001 && !Singleton<UserProfileManager>.Instance.UserProfile.MissionUnlocked(mission))
		{
			ShowErrorDialog("먼저 이 미션을 잠금 해제해야 합니다!");
			return;
		}
		int definitionId = Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacter.DefinitionId;
		int characterReqId = Singleton<DataModelManager>.Instance.DataModel.Characters[definitionId].CharacterReqId;
		int characterIdForCurrentObjective = CharacterForCurrentObjective(mission);
		// -1 means the current objective names no specific character.
		if (characterIdForCurrentObjective != -1 && definitionId != characterIdForCurrentObjective)
		{
			ShowErrorDialog("이 미션 수행에 필요한 캐릭터가 아직 없습니다!");
			return;
		}
		int missionCharacterReqId = mission.CharacterReqId;
		if (missionCharacterReqId != SharedConstants.NoCharacterSpecificRequirement && characterReqId != missionCharacterReqId)
		{
			string setName = Singleton<DataModelManager>.Instance.DataModel.CharacterSets[missionCharacterReqId].SetName;
			ShowErrorDialog("이 미션은 다음 캐릭터가 필요합니다: " + setName);
			return;
		}
		int energonReq = mission.EnergonReq;
		int energon = Singleton<UserProfileManager>.Instance.UserProfile.CurrentEnergon();
		// A requirement of 0 never blocks. A requirement of 5 with 3 energon opens the recharge
		// popup instead of starting the mission.
		if (energonReq > 0 && energon < energonReq)
		{
			PopupManager.Show(new EnergonRechargePopupModel(energonReq)
			{
				scene = SceneRegistry.Scene.EnergonRechargePopup
			});
		}
		else
		{
			PersistentSceneObjects persistentObjects = GetComponent<PersistentSceneObjects>();
			MinigameLoadingScreenController loadingScreen = persistentObjects.GetPersistentObjectComponent<MinigameLoadingScreenController>();
			// The loading screen is shown before the mission is initialized and the minigame scene
			// is pushed.
			loadingScreen.ShowLoadingScreen();
			loadingScreen.DisplayRandomTipOnSessionReady();
			if (model != null)
			{
				Singleton<MissionManager>.Instance.InitMission(model.missionId);
			}
			SceneTransitionManager.PushToScene(SceneRegistry.Scene.Minigame, new MinigameSceneModel());
		}
	}

	/// <summary>
	/// Returns -1 when the mission has no current objective, otherwise that objective's
	/// UseCharacter.
	/// </summary>
	private int CharacterForCurrentObjective(ThriftDataModel.Mission missionDef)
	{
		int objectiveId = Singleton<UserProfileManager>.Instance.UserProfile.CurrentObjectiveForMission(missionDef);
		if (objectiveId == -1)
		{
			return -1;
		}
		ThriftDataModel.Objective objective = Singleton<DataModelManager>.Instance.DataModel.Objectives[objectiveId];
		return objective.UseCharacter;
	}

	private void ShowErrorDialog(string error)
	{
		StandardPopupDataModel model = StandardPopupDataModel.One("진행 불가", error, "확인", Ok);
		PopupManager.Show(model);
	}

	/// <summary>
	/// Dismiss handler of the error dialog; it only logs.
	/// </summary>
	public void Ok()
	{
		Log.Debug("PreMission error dialog dismissed");
	}

	/// <summary>
	/// Disables the unlock button first so that repeated presses send nothing twice. For cost item
	/// id 0, it fetches the bank balance behind a loading popup and then shows a confirmation that
	/// can unlock or open the bank page. Other costs get a plain cancel or unlock popup.
	/// </summary>
	public void OnUnlockCharacterPressed()
	{
		unlockCharacterButton.Enable(false);
		Debug.Log("Trying to unlock character: " + turntableController.CurrentVisibleCharacter);
        PopupController.Model popup;
        if (turntableController.CurrentVisibleCharacter.CostItemId == 0)
		{
			int loadingPopupId = LoadingPopupManager.Show();
			IxdalorPurchaseManager.GetBankBalance(delegate(IxdalorPurchaseManager.Result result, int balance, string name)
			{
				LoadingPopupManager.Hide(loadingPopupId);
				// The button is enabled again once the balance has arrived, before the
				// confirmation shows.
				unlockCharacterButton.Enable(true);
				ThriftDataModel.Item item = Singleton<DataModelManager>.Instance.DataModel.Items[0];
				PopupController.Model model = new ConfirmationPopupDataModel(item.DisplayName, 0, balance, turntableController.CurrentVisibleCharacter.CostCount, RequestCharacterEvolution, OnCharacterUnlockAscBelowRequirement);
				PopupManager.Show(model);
			});
		}
		else
		{
			popup = StandardPopupDataModel.Full("캐릭터 잠금 해제", "다음 캐릭터를 잠금 해제하시겠습니까? :  " + turntableController.CurrentVisibleCharacter.CharacterName, "취소", UnlockCharacterCanceled, "잠금 해제", RequestCharacterEvolution);
			PopupManager.Show(popup);
		}
	}

	/// <summary>
	/// Opens the bank page and enables the unlock button again through the cancel path.
	/// </summary>
	public void OnCharacterUnlockAscBelowRequirement()
	{
		IxdalorPurchaseManager.ShowIxdalorBankPage();
		UnlockCharacterCanceled();
	}

	public void UnlockCharacterCanceled()
	{
		unlockCharacterButton.Enable(true);
	}

	/// <summary>
	/// Sends an unlock request for the visible character. The success callback reads the id from
	/// the request object, so the popup names the character that was requested even if the
	/// turntable has moved since.
	/// </summary>
	public void RequestCharacterEvolution()
	{
		ThriftProtocol.Equipment.UnlockCharacterRequest request = new ThriftProtocol.Equipment.UnlockCharacterRequest();
		request.CharacterId = turntableController.CurrentVisibleCharacter.CharacterId;
		SessionManager.Inventory.UnlockCharacter(request, delegate
		{
			CharacterUnlocked(request.CharacterId);
		});
	}

	public void OnFacebookConnect()
	{
		StartCoroutine(OnFacebookConnectInternal());
	}

	/// <summary>
	/// Waits for the upgrade attempt to finish. The connect button is hidden only if the user ended
	/// up logged in; otherwise it stays available for another try.
	/// </summary>
	public IEnumerator OnFacebookConnectInternal()
	{
		yield return StartCoroutine(FacebookUpgradeHelper.AttemptFacebookUpgrade());
		if (FB.IsLoggedIn)
		{
			facebookConnectButton.gameObject.SetActive(false);
		}
	}
}
