/*
 * Shows one character model on a turntable together with its melee weapon, ranged weapon and
 * armor. Each model is cloned from a shadow object whose HolographicPrefabProxy fills it from an
 * asset bundle, and callbacks finish the setup once the asset arrives. Each kind of model has its
 * own small cache keyed by definition id, trimmed with a most-recently-used linked list. The load
 * callbacks record each renderer's original materials in one shared map, which ShowMaterials uses
 * to put a locked-character material on the models or restore the originals. Display entry points
 * hide all gear first, then load, mark which pieces are showing and reposition them.
 */
using UnityEngine;
using System.Collections.Generic;
using Thrift.Collections;
using ThriftDataModel;
using System;
using Random = UnityEngine.Random;
using Helpers;

public class CharacterTurntableController : MonoBehaviour {

	#region shadows and models that we will instantiate to create our robots and weapons
	/// <summary>
	/// Templates cloned once per loaded item. Each clone must carry a HolographicPrefabProxy,
	/// because every load path calls GetComponent on it without a null check.
	/// </summary>
	public GameObject transformerShadow;
	public GameObject meleeWeaponShadow;
	public GameObject rangedWeaponShadow;
	public GameObject armorShadow;
	/// <summary>
	/// The armor controller's transform parents armor models, and LoadModel also gives its parent
	/// to both weapon containers.
	/// </summary>
	public RarityController armorController;
	public RarityController rangedController;
	public RarityController meleeController;
	/// <summary>
	/// Containers for the weapon proxies. UpdateWeaponPositions resets them to their local origin
	/// with no rotation.
	/// </summary>
	public GameObject meleeParent;
	public GameObject rangedParent;
	public Transform gearDetailArmorPosition;
	public Transform gearDetailCamPosition;
    /// <summary>
    /// Assigned only through SetSceneCameraController. While it is null, RefreshCam and
    /// RefreshCamForNextScene do nothing.
    /// </summary>
    private SceneTurntableController currentSceneCameraController;
	private Camera turntableCamera;
	
    // our data model
	private Character currCharacterObj;
	#endregion
	
	#region mono overrides
    /// <summary>
    /// LoadModel searches these by name for one matching the character's TurntableAsset and passes
    /// the match, or null, to the proxy load as its debug transform.
    /// </summary>
    public Transform[] debugTransformers;

	public Material matForLockedCharacter;
    /// <summary>
    /// Used against the raw input.x, so it scales the drag distance into rotation.
    /// </summary>
    public float interactionRotationMultiplier;
    /// <summary>
    /// Compared with the x of the normalized input, so only values between 0 and 1 make sense.
    /// </summary>
    public float interactionRotationThreshold;

	public UISceneAudioController audioController;
	
	public GameObject gearLevelUpAnimationPrefab;
	GearLevelUpAnimation gearLevelUpAnimation;
	
	/// <summary>
	/// Gets the number of characters initialized in the controller.
	/// </summary>
	public int CharacterCount { get { return visibleCharacters.Count; } }
    
	private void Start() {
		// One shared level-up animation object, created here and kept under this controller.
		gearLevelUpAnimation = ((GameObject)Instantiate(gearLevelUpAnimationPrefab)).GetComponent<GearLevelUpAnimation>();
		Utilities.ReparentTransformWRT(this.transform, gearLevelUpAnimation.transform);
		// Deferred until startup finishes. `if (this)` uses Unity's overloaded bool check, so a
		// controller destroyed in the meantime skips the setup.
		StartupManager.Instance.Callback(() => {
			if (this) {
				UpdateVisibleCharacters();
				// DisplayCharacter returns a non-null WaitObject only when the character was not
				// already cached, so the scene transition waits on the first asset load.
				LoadWaitObject = DisplayCharacter( UserProfileManager.Instance.UserProfile.CurrentCharacter.DefinitionId );
				SceneTransitionManager.AddTransitionWaitObject(LoadWaitObject);
				EnableArmorDisplay( true );
			}
		});
	}
    #endregion
	
	/// <summary>
	/// Uses Utilities.ReparentTransformWRT with the matching rarity controller's transform, then
	/// sets the parent back to this controller. Weapons pass their attach point's rigidbody to the
	/// animation and armor passes null. Any other item type does nothing.
	/// </summary>
	public void PlayGearUpgradeAnimation(int rarity, ThriftProtocol.ItemType type)
	{
		switch (type) {
			case ThriftProtocol.ItemType.Armor:
                Utilities.ReparentTransformWRT(armorController.transform, gearLevelUpAnimation.transform);
                gearLevelUpAnimation.transform.parent = this.transform;
				gearLevelUpAnimation.PlayLevelUpAnim( rarity, null );
				break;
			case ThriftProtocol.ItemType.RangedWeapon:
                Utilities.ReparentTransformWRT(rangedController.transform, gearLevelUpAnimation.transform);
                gearLevelUpAnimation.transform.parent = this.transform;
				gearLevelUpAnimation.PlayLevelUpAnim( rarity, GetComponent<CharacterWeaponPlacementManager>().rangedWeaponAttach.rigidbody );
				break;
			case ThriftProtocol.ItemType.MeleeWeapon:
                Utilities.ReparentTransformWRT(meleeController.transform, gearLevelUpAnimation.transform);
                gearLevelUpAnimation.transform.parent = this.transform;
				gearLevelUpAnimation.PlayLevelUpAnim( rarity, GetComponent<CharacterWeaponPlacementManager>().meleeWeaponAttach.rigidbody );
				break;
		}
	}

	#region character interaction

	
	private int currentCharacterDefId;
	private HolographicPrefabProxy currentCharacter;
	private HolographicPrefabProxy currentMelee;
	private HolographicPrefabProxy currentRanged;
	private HolographicPrefabProxy currentArmor;
	
	/// <summary>
	/// Keyed by character definition id. It stays null until the Start callback runs
	/// UpdateVisibleCharacters, so CharacterCount and LoadNextModel depend on that happening first.
	/// </summary>
	private Dictionary<int, Character> visibleCharacters;

	/// <summary>
	/// Gets the instance ID of the current profile character.
	/// </summary>
	/// <value>
	/// The instance identifier.
	/// </value>
	public string CurrentCharacterInstanceId { get { return UserProfileManager.Instance.UserProfile.CurrentCharacter.InstanceId; } }
	public Character CurrentVisibleCharacter
	{
		get
		{
			// Before any character is displayed, this falls back to the data-model entry for the
			// profile's current character.
			if (currCharacterObj != null) {
				return currCharacterObj;
			} else {
				return PlayerInventory.GetDataModelCharacter(UserProfileManager.Instance.UserProfile.CurrentCharacter);
			}
		}
	}

	public Camera TurntableCamera
	{
		get 
		{ 
			// Found lazily and cached: the first Camera among this object's children.
			if (turntableCamera == null) {
				turntableCamera = GetComponentInChildren<Camera>();
			}
			return turntableCamera;
		} 
	}

    public CharacterTurntableInstance CurrentCharacterTurntableInstance
    {
        get
        {
            if (currentCharacter != null)
            {
                // Searched among the proxy's children. The holder below, by contrast, must sit on
                // displayedModel itself.
                return currentCharacter.GetComponentInChildren<CharacterTurntableInstance>();
            }
            return null;
        }
    }

    public CharacterTurntableHolder CurrentCharacterTurntableHolder
    {
        get
        {
            if (currentCharacter != null)
            {
                return currentCharacter.displayedModel.GetComponent<CharacterTurntableHolder>();
            }
            return null;
        }
    }
	
	// update visible characters updates the characters
	public void UpdateVisibleCharacters()
	{
		// Reuses the dictionary if it exists, then copies in every data-model character whose key
		// is not hidden in the player's inventory.
		if (visibleCharacters == null) {
			
			visibleCharacters = new Dictionary<int, Character>();
		}
		else {
			visibleCharacters.Clear();
		}
		
		foreach(KeyValuePair<int, Character> aCharacter in DataModelManager.Instance.DataModel.Characters) {
			if (!PlayerInventory.IsCharacterHidden(aCharacter.Key)) {
				visibleCharacters.Add(aCharacter.Key, aCharacter.Value);
			}
		}
	}

    public void WeaponRefreshOnCharacter()
    {
        CharacterTurntableHolder holder = CurrentCharacterTurntableHolder;
        if (holder != null)
        {
            int rangedWeaponDefId, meleeWeaponDefId;
            // A locked character has no owned loadout, so its defaults come from the data model.
            // An unlocked one reads the weapons equipped on the profile's current character
            // instance, not on currCharacterObj.
            if (PlayerInventory.IsCharacterLocked(currCharacterObj))
            {
                rangedWeaponDefId = DataModelManager.Instance.DataModel.GetDefaultRangedWeaponForCharacterId(currCharacterObj.CharacterId).WeaponId;
                meleeWeaponDefId = DataModelManager.Instance.DataModel.GetDefaultMeleeWeaponForCharacterId(currCharacterObj.CharacterId).WeaponId;
            }
            else
            {
                rangedWeaponDefId = PlayerInventory.GetRangedWeaponDefIdForCharacterId(CurrentCharacterInstanceId);
                meleeWeaponDefId = PlayerInventory.GetMeleeWeaponDefIdForCharacterId(CurrentCharacterInstanceId);
            }

            // Uses the weapon placement manager on the character's holder and shows both weapons.
            WeaponRefreshOnPlacementManager(holder.weaponPlacementManager,
                                            rangedWeaponDefId, meleeWeaponDefId,
                                            true, true);
        }
        else
        {
            // With no holder, the character asset has not loaded yet, so gear stays hidden until
            // AfterModelLoaded calls this again.
            HideAllGear();
        }
    }
	
	/// <summary>
	/// Shows or hides the armor display
	/// </summary>
	/// <param name='flag'>
	/// Flag.
	/// </param>
	public void EnableArmorDisplay(bool flag) {
		armorController.gameObject.SetActive( flag );
	}

    public void ShowArmor(int armorDefId)
    {
		HideAllGear();
		// LoadArmor registers the shadow clone synchronously, so the loadedArmor lookup below
		// succeeds even while the asset is still loading.
		LoadArmor(armorDefId);

        armorController.SetRarity(DataModelManager.Instance.DataModel.Armor[armorDefId].Rarity);
        currentArmor = loadedArmor[armorDefId].GetComponent<HolographicPrefabProxy>();
        currentArmor.IsCurrentlyShowing = true;

        // Requires currentArmor to be set, which the line above guarantees.
        UpdateArmorPositions();
    }
	public void MeleeWeaponRefreshOnGearDetail(int meleeWeaponDefId) {
		// Keeps the equipped ranged weapon loaded but hidden by passing showRanged false. The
		// placement manager used is the one on this controller, not the character's.
		int rangedWeaponDefId = PlayerInventory.GetRangedWeaponDefIdForCharacterId(CurrentCharacterInstanceId);
		
		WeaponRefreshOnPlacementManager(GetComponent<CharacterWeaponPlacementManager>(),
			                            rangedWeaponDefId, meleeWeaponDefId,
										false, true);

		// Must follow the refresh, which switches both rarity controllers off.
		meleeController.gameObject.SetActive(true);
        meleeController.SetRarity(DataModelManager.Instance.DataModel.WeaponsMelee[meleeWeaponDefId].Rarity);
	}
	
	public void RangedWeaponRefreshOnGearDetail(int rangedWeaponDefId) {
		int meleeWeaponDefId = PlayerInventory.GetMeleeWeaponDefIdForCharacterId(CurrentCharacterInstanceId);
		
		// Mirror of MeleeWeaponRefreshOnGearDetail: the equipped melee weapon stays loaded but
		// hidden.
		WeaponRefreshOnPlacementManager(GetComponent<CharacterWeaponPlacementManager>(),
			                            rangedWeaponDefId, meleeWeaponDefId,
										true, false);

		rangedController.gameObject.SetActive(true);
        rangedController.SetRarity(DataModelManager.Instance.DataModel.WeaponsRanged[rangedWeaponDefId].Rarity);
	}
    #endregion

    #region loading
	/// <summary>
	/// Requests consumed by PlayEquipAnimaions. Each flag is cleared when its animation is played.
	/// </summary>
	[HideInInspector]
	public bool playLeftHandAnim = false;
	[HideInInspector]
	public bool playRightHandAnim = false;
	
    public WaitObject LoadWaitObject = null;
    /// <summary>
    /// Loads a new display robot.
    /// </summary>
    /// <param name="charId">
    /// The character's DefinitionId.
    /// </param>
    public void LoadNextModel(int charId)
    {
		// The indexer throws KeyNotFoundException for a hidden or unknown id. For an unlocked
		// character, the owned instance with the matching DefinitionId is selected in the session
		// inventory. A locked character is displayed without any selection.
		if (!PlayerInventory.IsCharacterLocked(visibleCharacters[charId])) {
			var characterMap = UserProfileManager.Instance.UserProfile.Inventory.CharacterMap;
			ThriftProtocol.Character playerCharacter = characterMap.Values.ToList().Find(c => c.DefinitionId == charId);
			
			SessionManager.Inventory.SelectCharacter( playerCharacter.InstanceId );
		}
        
		DisplayCharacter( charId );
    }
	private void WeaponRefreshOnPlacementManager(CharacterWeaponPlacementManager weaponPlacementManager, int rangedWeaponDefId, int meleeWeaponDefId, bool showRanged, bool showMelee)
	{
		// Order matters: hide, then load, since loading can evict older entries, then fetch the
		// proxies, set visibility, place and reposition. The rarity panels end up off, and
		// materials are applied last.
		HideAllGear();
		LoadMelee(meleeWeaponDefId);
		LoadRanged(rangedWeaponDefId);
		
		currentMelee = loadedMelee[meleeWeaponDefId].GetComponent<HolographicPrefabProxy>();
		currentRanged = loadedRanged[rangedWeaponDefId].GetComponent<HolographicPrefabProxy>();

		currentRanged.IsCurrentlyShowing = showRanged;
		currentMelee.IsCurrentlyShowing = showMelee;
		
        
		weaponPlacementManager.Initialize(meleeParent.gameObject, rangedParent.gameObject);
		weaponPlacementManager.ShowAllWeapons();
        UpdateWeaponPositions();
		
		rangedController.gameObject.SetActive(false);
		meleeController.gameObject.SetActive(false);
		
		// ShowMaterials returns early for assets still loading. AfterMeleeLoaded and
		// AfterRangedLoaded apply materials later.
		ShowMaterials(currentMelee, true);
		ShowMaterials(currentRanged, true);
	}

    private void UpdateArmorPositions()
    {
        // Moves the armor controller under the gear-detail anchor and zeroes both it and the armor
        // proxy. This also changes the parent that LoadModel later gives to the weapon containers.
        armorController.transform.parent = gearDetailArmorPosition;
        armorController.transform.localPosition = currentArmor.transform.localPosition = Vector3.zero;
        armorController.transform.localRotation = currentArmor.transform.localRotation = Quaternion.identity;
    }

    private void UpdateWeaponPositions()
    {
        // rot is identity and pos is zero, so both containers land on their parent's origin with
        // no rotation.
        Quaternion rot = Quaternion.identity;
        Vector3 pos = rot * Vector3.zero; 
        
        meleeParent.transform.localPosition = pos;
        rangedParent.transform.localPosition = pos;

        meleeParent.transform.localRotation = rot;
        rangedParent.transform.localRotation = rot;
        
        Vector3 weaponOffsetedPosition;
        Quaternion weaponOffsetedRotation;
        if (currentMelee != null)
        {
            weaponOffsetedPosition = rot * Vector3.zero;

            // When weapons are not placed on a character, the weapon shifts by minus its mesh
            // bounds centre so the mesh centres on its container. For example, a centre of (0,
            // 0.5, 0) gives a localPosition of (0, -0.5, 0).
            if (!placeWeaponsOnCharacter) {
                weaponOffsetedPosition = -currentMelee.displayedModel.GetComponent<MeshFilter>().mesh.bounds.center;
            }

            currentMelee.transform.localPosition = weaponOffsetedPosition;
            currentMelee.transform.localRotation = Quaternion.identity;
        }

        if (currentRanged != null)
        {
            weaponOffsetedPosition = rot * Vector3.zero;
            
			if (!placeWeaponsOnCharacter) {
				weaponOffsetedPosition = -currentRanged.displayedModel.GetComponent<MeshFilter>().mesh.bounds.center;
			}
            
            currentRanged.transform.localPosition = weaponOffsetedPosition;
            currentRanged.transform.localRotation = Quaternion.identity;
        }
    }

    public void PlayEquipAnimaions()
    {
        // Each flag is cleared before its animation plays, so each request plays once. Both
        // animations can play in the same call.
        if (playLeftHandAnim)
        {
            playLeftHandAnim = false;
            PlayTurntableAnimation("LHandEquip");
        }

        if (playRightHandAnim)
        {
            playRightHandAnim = false;
            PlayTurntableAnimation("RHandEquip");
        }
    }

    /// <summary>
    /// Does nothing while no character holder exists. The interaction time is passed through
    /// unchanged.
    /// </summary>
    public void PlayTurntableAnimation(string animationString, float disabeInteractionTime = 0)
    {
        CharacterTurntableHolder turntableHolder = CurrentCharacterTurntableHolder;
        if (turntableHolder != null)
        { 
            turntableHolder.PlayRobotAnimation(animationString, disabeInteractionTime);
        }
    }

    public void PlayCharacterLevelUpEffects()
    {
        CharacterTurntableHolder turntableHolder = CurrentCharacterTurntableHolder;
        if (turntableHolder != null)
        {
            turntableHolder.PlayLevelUpEffects();
        }
    }

	/// <summary>
	/// Keys are "proxyInstanceId:rendererInstanceId" with the material index appended, with no
	/// separator, for multi-material renderers. For example, proxy 120 with renderer 45 at slot 1
	/// gives "120:451". Eviction matches on the part before the colon.
	/// </summary>
	private Dictionary<string, Material> materialsMap = new Dictionary<string, Material>();
	
    private WaitObject DisplayCharacter(int defId)
    {
		// Hides the previous character before loading the next one. LoadModel's cache trim may
		// also evict the previous character.
		if (currentCharacter != null) {
			currentCharacter.IsCurrentlyShowing = false;
		}
        WaitObject wo = LoadModel(defId);
		
        currentCharacterDefId = defId;
        // Valid only after LoadModel, which adds the entry synchronously.
        currentCharacter = loadedCharacters[defId].GetComponent<HolographicPrefabProxy>();
        currentCharacter.IsCurrentlyShowing = true;
        currCharacterObj = DataModelManager.Instance.DataModel.Characters[defId];

        RefreshCam();
		// A no-op until the asset has loaded. AfterModelLoaded repeats this step once it has.
		ShowMaterials(currentCharacter, false);
        
		WeaponRefreshOnCharacter();

		return wo;
    }
	
	/// <summary>
	/// Empties a whole cache from its oldest end. For each entry it drops the map materials of that
	/// entry's clone, cleans and removes the clone, then unloads unused assets once.
	/// </summary>
	private void ClearCache(LinkedList<int> cacheWindow, Dictionary<int, GameObject> cache)
	{
		while (cacheWindow.Count > 0) {
			LinkedListNode<int> characterToDelete = cacheWindow.Last;
				
			var keysToRemove = new LinkedList<string>();
			foreach (var key in materialsMap) {
				if (key.Key.Split(':')[0] == cache[characterToDelete.Value].GetInstanceID().ToString()) {
					keysToRemove.AddLast(key.Key);	
				}
			}
			foreach (var key in keysToRemove) {
				materialsMap.Remove(key);
			}
			TF2Memory.CleanGameObject(cache[characterToDelete.Value]);
			cache.Remove(characterToDelete.Value);
			cacheWindow.RemoveLast();
		}
		Resources.UnloadUnusedAssets();
	}
	
	
	/// <summary>
	/// Each cache keeps at most two models per kind beyond eviction.
	/// </summary>
	private int charactersToCache = 2;
	private int meleesToCache = 2;
	private int rangedsToCache = 2;
	private int armorsToCache = 2;
	/// <summary>
	/// Front holds the most recently requested id and back the next to be evicted.
	/// </summary>
	private LinkedList<int> characterCacheWindow = new LinkedList<int>();
	private LinkedList<int> meleeCacheWindow = new LinkedList<int>();
	private LinkedList<int> armorCacheWindow = new LinkedList<int>();
	private LinkedList<int> rangedCacheWindow = new LinkedList<int>();
	private Dictionary<int, GameObject> loadedCharacters = new Dictionary<int, GameObject>();
	private Dictionary<int, GameObject> loadedMelee = new Dictionary<int, GameObject>();
	private Dictionary<int, GameObject> loadedRanged = new Dictionary<int, GameObject>();
	private Dictionary<int, GameObject> loadedArmor = new Dictionary<int, GameObject>();
	
	[HideInInspector]
	public bool placeWeaponsOnCharacter = true;
	
	private void TruncateCache(int cahceLimit, LinkedList<int> cacheWindow, int defId, Dictionary<int, GameObject> cache)
	{
		// On a hit the id only moves to the front. On a miss it goes in front and the back is
		// evicted while the count exceeds the limit. For example, with a limit of 2 and window
		// [5,3], loading 7 gives [7,5,3], and 3 is evicted. The new id is never evicted while the
		// limit is at least 1.
		if (cacheWindow.Contains(defId))
		{
			cacheWindow.Remove(defId);
			cacheWindow.AddFirst(defId);
		}
		else
		{
			cacheWindow.AddFirst(defId);
			
			while (cacheWindow.Count > cahceLimit) {
				LinkedListNode<int> characterToDelete = cacheWindow.Last;
				
				var keysToRemove = new LinkedList<string>();
				foreach (var key in materialsMap) {
					// Removes the saved materials belonging to the evicted clone, identified by
					// its GameObject instance ID before the colon.
					if (key.Key.Split(':')[0] == cache[characterToDelete.Value].GetInstanceID().ToString()) {
						keysToRemove.AddLast(key.Key);	
					}
				}
				foreach (var key in keysToRemove) {
					materialsMap.Remove(key);
				}
				TF2Memory.CleanGameObject(cache[characterToDelete.Value]);
				cache.Remove(characterToDelete.Value);
				cacheWindow.RemoveLast();
			}
		}
		// Runs on every call, hits included.
		Resources.UnloadUnusedAssets();
	}
	
	private void LoadArmor(int armorDefId)
	{
		Armor ArmorData = DataModelManager.Instance.DataModel.ArmorDefinitionForId(armorDefId);
		// The clone is registered before its asynchronous load starts, so callers can fetch its
		// proxy immediately. The displayed model goes under the armor controller.
		if (!loadedArmor.ContainsKey(armorDefId))
		{
			var newArmor = (GameObject)Instantiate(armorShadow.gameObject);
			loadedArmor.Add(armorDefId, newArmor);
			LoadPrefabProxy(newArmor, ArmorData.Asset, DataModelManager.Instance.DataModel.GetArmorBundleId(ArmorData), null, AfterArmorLoaded, armorController.transform);
		}
		
		TruncateCache(armorsToCache, armorCacheWindow, armorDefId, loadedArmor);
	}

	private void LoadMelee(int weaponDefId)
	{
		WeaponMelee MeleeData = DataModelManager.Instance.DataModel.MeleeWeaponDefinitionForId(weaponDefId);
		// Same pattern as LoadArmor: register the melee clone first, then load it into
		// meleeParent.
		if (!loadedMelee.ContainsKey(weaponDefId)) {
			var newMelee = (GameObject)Instantiate(meleeWeaponShadow.gameObject);
			
			loadedMelee.Add(weaponDefId, newMelee);
			LoadPrefabProxy(newMelee, MeleeData.Asset, DataModelManager.Instance.DataModel.GetMeleeWeaponBundleId(MeleeData), null, AfterMeleeLoaded, meleeParent.transform);
		}
		
		TruncateCache(meleesToCache, meleeCacheWindow, weaponDefId, loadedMelee);
	}
	
	private void LoadRanged(int weaponDefId)
	{
		WeaponRanged RangedData = DataModelManager.Instance.DataModel.RangedWeaponDefinitionForId(weaponDefId);
		// Same pattern, loading into rangedParent.
		if (!loadedRanged.ContainsKey(weaponDefId)) {
			var newRanged = (GameObject)Instantiate(rangedWeaponShadow.gameObject);
			
			loadedRanged.Add(weaponDefId, newRanged);
			LoadPrefabProxy(newRanged, RangedData.Asset, DataModelManager.Instance.DataModel.GetRangedWeaponBundleId(RangedData), null, AfterRangedLoaded, rangedParent.transform);
		}
		
		TruncateCache(rangedsToCache, rangedCacheWindow, weaponDefId, loadedRanged);		
	}


    private WaitObject LoadModel(int defId)
    {
        Character characterData = DataModelManager.Instance.DataModel.Characters[defId];
		WaitObject wo = null;
        // The WaitObject stays null on a cache hit. Only character loads force asynchronous
        // loading and deactivate children on instantiation.
        if (!loadedCharacters.ContainsKey(defId))
        {
            var newCharacter = (GameObject)Instantiate(transformerShadow.gameObject);
            loadedCharacters.Add(defId, newCharacter);
			wo = LoadPrefabProxy(newCharacter, characterData.TurntableAsset, DataModelManager.Instance.DataModel.GetCharacterBundleId(characterData), Array.Find(debugTransformers, x => x.name == characterData.TurntableAsset), 
				AfterModelLoaded, newCharacter.transform, true, true);
			
			// Adds a gear-detail camera location to the placeholder's CharacterTurntableInstance.
			// AfterModelLoaded adds another to the loaded prefab's instance.
			AddGearDetailCamera(newCharacter.GetComponent<HolographicPrefabProxy>().displayedModel.GetComponent<CharacterTurntableInstance>());
        }
		
		// Runs on every call, so the weapon containers always share the armor controller's current
		// parent. That parent is gearDetailArmorPosition once armor has been shown.
		rangedParent.transform.parent = meleeParent.transform.parent = armorController.transform.parent;
		meleeParent.transform.localScale = rangedParent.transform.localScale = Vector3.one;

		TruncateCache(charactersToCache, characterCacheWindow, defId, loadedCharacters);
		return wo;
    }
    #endregion

    #region helpers
    public void ResetAllModelRotations()
    {
        // reset on the holo prefab proxy layer or it'll refresh
        // and disable itself
        foreach (GameObject go in loadedCharacters.Values)
        {
            HolographicPrefabProxy proxy = go.GetComponent<HolographicPrefabProxy>();
			// Cached characters whose asset has not produced a prefab are skipped.
			if (proxy.Prefab != null) {
				CharacterTurntableHolder holder = proxy.Prefab.GetComponent<CharacterTurntableHolder>();
				if (holder != null)
				{
					holder.ResetInteractions();
				}
			}
        }
    }
    
    public void InteractWithTurntableModel(Vector2 input)
    {
        CharacterTurntableHolder holder = CurrentCharacterTurntableHolder;
        if (holder != null)
        {
            // The test uses direction, not size. With a threshold of 0.5, input (3,4) normalizes
            // to an x of 0.6 and rotates by -3 times the multiplier, while (1,4) at about 0.24 is
            // ignored.
            if (Mathf.Abs(input.normalized.x) > interactionRotationThreshold)
            {
                holder.RotateModel(-input.x*interactionRotationMultiplier);
            }
        }
    }
    
    public void TransformTransformer(bool carMode)
    {
        CharacterTurntableHolder holder = CurrentCharacterTurntableHolder;
        if (holder != null)
        {
            if (carMode)
            {
                holder.SwitchToCar();
            }
            else
            {
                holder.SwitchToRobot();
            }

            // The sound plays only if an audio controller is assigned.
            if (audioController != null)
            {
                audioController.PlayOneShot(holder.transformAudioClip);
            }
        }
    }
    
    public bool IsTransformerAnimating()
    {
        CharacterTurntableHolder holder = CurrentCharacterTurntableHolder;
        if (holder != null)
        {
            return holder.IsCurrentlyAnimating;
        }
        return false;
    }

    public void RefreshCamForNextScene(TurntableCameraLocationId camLocationId)
    {
        if(currentSceneCameraController != null)
        {
            currentSceneCameraController.RefreshForNextScene(camLocationId);
        }
    }

    private void RefreshCam()
    {
        if (currentSceneCameraController != null)
        {
            currentSceneCameraController.Refresh();
        }
    }

	private void SaveMaterials(HolographicPrefabProxy holoProxy, bool isWeapon, bool showAfterSave)
	{
		// The proxy is marked showing while its renderers are read, then set to showAfterSave. The
		// caller passes the proxy's current flag, so its visibility is kept.
		holoProxy.IsCurrentlyShowing = true;
		GameObject displayedModel = holoProxy.displayedModel;
		GameObject modelInRenderer = null;
		// Characters store the holder's robotModel renderers. Weapons store their displayed
		// model's renderers.
		if (isWeapon) {
			modelInRenderer = displayedModel;
		}
		else {
			modelInRenderer = (displayedModel.GetComponent<CharacterTurntableHolder>()).robotModel;
		}
		
		foreach (Renderer r in modelInRenderer.GetComponentsInChildren<Renderer>()) {
			if (r.materials.GetLength(0) > 1) {
				Material[] materials = r.materials;
				for(int i = 0, mCount = materials.GetLength(0); i < mCount; i++) {
					// Only the first material seen per key is kept, so saving again never
					// overwrites a stored original.
					if (!materialsMap.ContainsKey(holoProxy.gameObject.GetInstanceID().ToString() + ":" + r.GetInstanceID().ToString() + i.ToString())) { 
						materialsMap.Add(holoProxy.gameObject.GetInstanceID().ToString()+":"+r.GetInstanceID().ToString() + i.ToString(), materials[i]);
					}
				}
			}
			else { 
				if (!materialsMap.ContainsKey(holoProxy.gameObject.GetInstanceID().ToString()+":"+r.GetInstanceID().ToString())) {
					materialsMap.Add(holoProxy.gameObject.GetInstanceID().ToString()+":"+r.GetInstanceID().ToString(), r.material);
				}
			}
		}

        // restore visibility if we weren't supposed to show it after load
		holoProxy.IsCurrentlyShowing = showAfterSave;
	}

	private void ShowMaterials(HolographicPrefabProxy holoProxy, bool isWeapon)
	{
        // Returns early while the asset is still loading. The load callbacks call this again once
        // materials are saved.
        if (!holoProxy.AssetLoaded)
            return;

		GameObject displayedModel = holoProxy.displayedModel;
		bool isLocked = PlayerInventory.IsCharacterLocked(currCharacterObj);
		if (!isWeapon) {
			displayedModel = (holoProxy.displayedModel.GetComponent<CharacterTurntableHolder>()).robotModel;
		}
		
		foreach(Renderer r in displayedModel.GetComponentsInChildren<Renderer>()) {
			if (r.materials.GetLength(0) > 1) {
				int count = r.materials.GetLength(0);
				Material[] materials = new Material[count];
				for (int i = 0; i < materials.Length; i++) {
					// When locked, every slot gets the locked material. Otherwise slots are
					// restored from the map, and any slot without an entry stays null in the new
					// array.
					if (isLocked) {
						materials[i] = matForLockedCharacter;	
					}
					else if (materialsMap.ContainsKey(holoProxy.gameObject.GetInstanceID().ToString()+":"+r.GetInstanceID().ToString() + i.ToString())) {
						materials[i] = materialsMap[holoProxy.gameObject.GetInstanceID().ToString()+":"+r.GetInstanceID().ToString() + i.ToString()];
					}
				}
				r.materials = materials;
			}
			else if (isLocked) {
				r.material = matForLockedCharacter;
			}	
			else if (materialsMap.ContainsKey(holoProxy.gameObject.GetInstanceID().ToString()+":"+r.GetInstanceID().ToString())) {
				r.material = materialsMap[holoProxy.gameObject.GetInstanceID().ToString()+":"+r.GetInstanceID().ToString()];
			}
		}
	}
	private WaitObject LoadPrefabProxy(GameObject g, string asset, int bundleId, Transform debug,
			System.Action<HolographicPrefabProxy> callback, Transform shadowParent, bool forceAsync = false, bool deactivateChildren = false)
	{
        HolographicPrefabProxy holoProxy = g.GetComponent<HolographicPrefabProxy>();
        // The clone starts hidden under this controller at its local origin. Its displayed model
        // is reparented to shadowParent, which for characters is the clone's own transform, before
        // the load begins.
        holoProxy.IsCurrentlyShowing = false;
        holoProxy.deactiveChildrenAtInstantiation = deactivateChildren;
        holoProxy.transform.parent = transform;
        holoProxy.transform.localPosition = Vector3.zero;

        Utilities.ReparentTransformWRT(shadowParent, holoProxy.displayedModel.transform);
        return holoProxy.LoadAssetAsync(asset, bundleId, callback, debug, forceAsync);
	}
	
	private void HideAllGear()
	{
		// Only gear is hidden. The character's visibility is untouched.
		if (currentArmor != null)
		{
			currentArmor.IsCurrentlyShowing = false;
		}
		
		if (currentMelee != null)
		{
			currentMelee.IsCurrentlyShowing = false;
		}
		
		if (currentRanged != null)
		{
			currentRanged.IsCurrentlyShowing = false;
		}
	}

	private void AddGearDetailCamera(CharacterTurntableInstance charTurntableInstance)
	{
		// Each call appends one more GearDetail location pointing at gearDetailCamPosition.
		TurntableCameraLocation turntableCameraLocation = new TurntableCameraLocation();
		turntableCameraLocation.locationId = TurntableCameraLocationId.GearDetail;
		turntableCameraLocation.locationObject = gearDetailCamPosition.gameObject;
		charTurntableInstance.cameraLocations.Add(turntableCameraLocation);
	}
	
	private void AfterModelLoaded(HolographicPrefabProxy holoProxy) {
        // The camera location is added only when both the prefab and its
        // CharacterTurntableInstance exist. Otherwise an error is logged.
        if ((holoProxy.Prefab == null) || (holoProxy.Prefab.GetComponent<CharacterTurntableInstance>() == null))
		{
            Debug.LogError("PrefabProxy failed on character");
		}
		else
		{
			AddGearDetailCamera(holoProxy.Prefab.GetComponent<CharacterTurntableInstance>());
		}
		
        // A load that produced no prefab stops here after the error is logged.
        if (holoProxy.Prefab == null)
		{
			return;
		}
        // Children were deactivated at instantiation for character loads, so they are reactivated
        // before their materials are saved.
        holoProxy.Prefab.SetChildrenActiveRecursively(true);
		SaveMaterials(holoProxy, false, holoProxy.IsCurrentlyShowing);

		if (holoProxy.IsCurrentlyShowing) {
			ShowMaterials(holoProxy, false);
		}

		RefreshCam();
		
		// Now that a holder exists, the equipped weapons can attach to the character.
		if (placeWeaponsOnCharacter)
		{
			WeaponRefreshOnCharacter();
		}
		
		holoProxy.transform.parent = this.transform;
        UpdateWeaponPositions();
	}
	private void AfterMeleeLoaded(HolographicPrefabProxy holoProxy) {
		if (holoProxy.Prefab == null)
		{
			Debug.LogError("PrefabProxy failed on melee weapon");
			return;
		}

		// Materials are saved before scripts are destroyed, and shown only if the weapon is
		// currently marked showing.
		SaveMaterials(holoProxy, true, holoProxy.IsCurrentlyShowing);

		if (holoProxy.IsCurrentlyShowing) {
			ShowMaterials(holoProxy, true);
		}
		holoProxy.transform.parent = meleeParent.transform;
		holoProxy.transform.localScale = Vector3.one;
		// The melee proxy is parented under meleeParent at unit scale before its scripts are
		// destroyed.
		DestroyAllScripts(holoProxy.Prefab);

        UpdateWeaponPositions();
	}
	
	private void AfterArmorLoaded(HolographicPrefabProxy holoProxy) {
		if (holoProxy.Prefab == null)
		{
			Debug.LogError("PrefabProxy failed on armor");
			return;
		}

		// Unlike weapons, armor saves no materials, so ShowMaterials would find nothing to restore
		// for it.
		holoProxy.transform.parent = armorController.transform;
		DestroyAllScripts(holoProxy.Prefab);

        UpdateArmorPositions();
	}
	
	private void AfterRangedLoaded(HolographicPrefabProxy holoProxy) {
		if (holoProxy.Prefab == null)
		{
			Debug.LogError("PrefabProxy failed on ranged weapon");
			return;
		}

		SaveMaterials(holoProxy, true, holoProxy.IsCurrentlyShowing);

		if (holoProxy.IsCurrentlyShowing) {
			ShowMaterials(holoProxy, true);
		}
		holoProxy.transform.parent = rangedParent.transform;
		holoProxy.transform.localScale = Vector3.one;
		DestroyAllScripts(holoProxy.Prefab);

        UpdateWeaponPositions();
	}
		
	private void DestroyAllScripts(GameObject g)
	{
		// Includes the root, but only active children, as GetComponentsInChildren does without
		// includeInactive. Destroy takes effect at the end of the frame.
		MonoBehaviour[] scripts = g.GetComponentsInChildren<MonoBehaviour>();
		
		foreach(MonoBehaviour s in scripts) {
			Destroy(s);
		}
	}
	
    public void SetSceneCameraController(SceneTurntableController sceneController)
    {
        // Pass null to stop camera refreshes.
        currentSceneCameraController = sceneController;
    }
    #endregion
}
