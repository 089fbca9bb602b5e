/*
 * Loads and runs the action minigame scene. Start records the load start time, registers for
 * volume changes, opens an analytics load transaction when a profile exists, and launches
 * WaitForStartMission. That coroutine mutes SFX and disables the screen timeout and back button.
 * It then loads enemy waves, the mission environment, the character and its melee and ranged
 * weapons in order, timing each as an analytics subtask. StartMiniGameCoroutine pads loading to at
 * least minLoadTime, starts the mission with a callback that pushes the results scene, and plays
 * the intro.
 */
using UnityEngine;
using System.Collections;

public class MinigameSceneController : GameSceneController<SceneModel>
{
	/// <summary>
	/// Minimum seconds from Start until the mission starts; faster loads wait out the remainder in
	/// StartMiniGameCoroutine.
	/// </summary>
	private const float minLoadTime = 5f;
    
    public int 					defaultMissionId;
    public PrefabProxy 			environmentProxy;
    public PathManager 			pathManager;
    public PrefabProxy 			characterProxy;
    public PlayerController     playerController;
    public InstanceProxy 		meleeWeaponProxy;
    public InstanceProxy 		rangedWeaponProxy;
    
    
    public EnemySpawner 			enemySpawner;
    public CameraManager 			cameraManager;
    public MiniGameManager 			minigameManager;
    public UIController 			hudController;
    
	public DebugLoader 				debugLoadSettings;
	
	public bool 					debugUseLocal = false;
	
	public MinigamePauseMenuController 	InGameMenus;
	
	//PERSISTENT MUSIC COMPONENTS
	public AudioClip				NormalMusic;
	public AudioClip				DefeatMusic;
	
	//VARIABLES FOR THE MUSIC SYSTEM
	private AudioSource				generalAudio;
	
	//State for tutorial fsm
	public FSM.StateMachine tutorialFSM;
	
    private float 				loadStartTime;
	private bool 				hasBoss;
	/// <summary>
	/// True while this scene holds a temporary mute on VolumeController; OnDestroy releases the
	/// mute if the flag is still set.
	/// </summary>
	private bool 				didMuteAudioTemporarily = false;
	/// <summary>
	/// Stays empty when Start found no user profile, and then every subtask, LoadEnded and
	/// analytics call below is skipped.
	/// </summary>
	private string				analyticsLoadTaskInstanceId = string.Empty;
    /// <summary>
    /// Token returned by ScreenTimeout.DisableTimeout and handed back to EnableTimeout when the
    /// mission ends or on quit; -1 means none is held.
    /// </summary>
    private int screenTimeoutDisableID = -1;

	/// <summary>
	/// Set by OnPause and cleared by OnResume, so that OnApplicationPause does not pause a second
	/// time.
	/// </summary>
	private bool paused = false;
    //===========================================================
    private void Start()
    {
		// Time.realtimeSinceStartup ignores Time.timeScale, so the minimum load time is measured
		// in wall-clock seconds.
		loadStartTime = Time.realtimeSinceStartup;
		
		//GET SCENE'S AUDIO SOURCE
		generalAudio = this.GetComponent<AudioSource>();
		
		// Register with VolumeController
		Singleton<VolumeController>.Instance.RegisterVolumeController(SetVolume);

		if(Singleton<UserProfileManager>.Instance.UserProfile != null)
		{
			// Start the Analytics transaction for the action game load
			analyticsLoadTaskInstanceId = Singleton<TF2Analytics>.Instance.LoadStarted
				(TF2Analytics.LoadType.ActionGame, 
				 Singleton<UserProfileManager>.Instance.UserProfile.IsNewUser()
				);
		}

        StartCoroutine(WaitForStartMission());
    }

    public IEnumerator WaitForStartMission()
    {

        // The flag is set before muting so that OnDestroy can undo the mute if the scene is
        // destroyed mid-load.
        didMuteAudioTemporarily = true;
		InGameMenus.backButton.enabled = false;
		Singleton<VolumeController>.Instance.MuteSFXTemporary();       
		// Frees unreferenced assets before the large loads below.
		Resources.UnloadUnusedAssets();		

        screenTimeoutDisableID = Singleton<ScreenTimeout>.Instance.DisableTimeout();

        ThriftDataModel.DataModel dataModel = Singleton<DataModelManager>.Instance.DataModel;

        // Holds off lazy background bundle downloads during the mission; the lock is cleared in
        // the mission-complete callback or in OnQuit.
        Singleton<TF2AssetBundlePreLoader>.Instance.lockBackgroundDownloadsLazy = true;

        {
	        string loadSubtaskInstaceId = string.Empty;
	        if(analyticsLoadTaskInstanceId != string.Empty)
	        {
		        loadSubtaskInstaceId = Singleton<TF2Analytics>.Instance.LoadSubtaskStarted
			        (analyticsLoadTaskInstanceId, TF2Analytics.LoadSubtype.Enemies);
	        }
	        yield return StartCoroutine(enemySpawner.Initialize());

	        // Polls once per frame until MissionManager reports the waves ready or a load error.
	        // On error, every coroutine on this behaviour is stopped and loading ends here.
	        while( !Singleton<MissionManager>.Instance.EnemyWavesReady() && !Singleton<MissionManager>.Instance.errorOnLoad)
	        {
		        yield return 0;
	        }
	        if (Singleton<MissionManager>.Instance.errorOnLoad)
	        {
		        StopAllCoroutines();
		        yield break;
	        }
	        Debug.Log("Mission Manager load done");
	        // MissionManager receives this scene's minigame manager only after the enemy waves are
	        // ready.
	        Singleton<MissionManager>.Instance.minigameMgr = minigameManager;
	        if(analyticsLoadTaskInstanceId != string.Empty)
	        {
		        Singleton<TF2Analytics>.Instance.LoadSubtaskEnded(analyticsLoadTaskInstanceId, loadSubtaskInstaceId);
	        }
        }
        
		// A result of -1 means there is no current objective; it becomes null for both the
		// minigame manager and the HUD setup.
		int currentObjectiveId = Singleton<UserProfileManager>.Instance.UserProfile.CurrentObjectiveForMission(Singleton<MissionManager>.Instance.missionDef);
	    ThriftDataModel.Objective currentObjective = currentObjectiveId != -1 ? dataModel.Objectives[currentObjectiveId] : null;
	    minigameManager.Init(currentObjective);
	    hudController.SetupUIForObjectiveType(currentObjective);
        
		{
			string loadSubtaskInstaceId = string.Empty;
			if(analyticsLoadTaskInstanceId != string.Empty)
			{
				loadSubtaskInstaceId = Singleton<TF2Analytics>.Instance.LoadSubtaskStarted
					(analyticsLoadTaskInstanceId, TF2Analytics.LoadSubtype.Environment);
			}
				
			var envName = Singleton<MissionManager>.Instance.missionDef.EnvironmentName;
        
			// Looks up the environment entry by name to get its bundle id. The environment must
			// finish loading before the EnvironmentSystem lookup below can find it.
			var dm = dataModel.EnvironmentAssetDMs.Find(x => x.EnvironmentName.Equals(envName));
			yield return StartCoroutine(environmentProxy.ChangeAssetCoroutine(envName, dataModel.GetEnvironmentBundleId(dm), debugLoadSettings.debugLocalEnv, true));

			Debug.Log("Env done loading");
			// The EnvironmentSystem comes from the loaded environment under pathManager. It is
			// wired to the path and game camera before its render settings and the mission's
			// environment transitions are applied.
			pathManager.environmentSystem = pathManager.GetComponentInChildren<ZenleVia.EnvironmentSystem>();
			pathManager.environmentSystem.path = pathManager;
			pathManager.environmentSystem.gameCam = cameraManager.GetCameraComponent();
			pathManager.environmentSystem.LoadCurrentEnvironmentRenderSettings();
			pathManager.environmentSystem.SetEnvironmentTransitions(dataModel.EnvironmentTransitionsForMission(Singleton<MissionManager>.Instance.missionDef));
			
			if(analyticsLoadTaskInstanceId != string.Empty)
			{
				Singleton<TF2Analytics>.Instance.LoadSubtaskEnded(analyticsLoadTaskInstanceId, loadSubtaskInstaceId);	
			}
		}

        {
			string loadSubtaskInstaceId = string.Empty;
			if(analyticsLoadTaskInstanceId != string.Empty)
			{
				loadSubtaskInstaceId = Singleton<TF2Analytics>.Instance.LoadSubtaskStarted
					(analyticsLoadTaskInstanceId, TF2Analytics.LoadSubtype.Character);
			}
			
	        var currentCharacterId = Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacterDefinitionId();
	        ThriftDataModel.Character characterData = dataModel.CharacterDefinitionForId(currentCharacterId);
	        yield return StartCoroutine(characterProxy.ChangeAssetCoroutine(characterData.Asset, dataModel.GetCharacterBundleId(characterData), debugLoadSettings.debugLocalCharacter, false));
	        
			// The loaded character prefab supplies the PlayerTransformer used by both the player
			// controller and the camera.
			PlayerTransformer playerTransformer = characterProxy.Prefab.GetComponent<PlayerTransformer>();
       
			Debug.Log("Player transformer done loading");
			
			// Ends the Character subtask and opens the MeleeWeapon subtask in one step, so the
			// subtask timings run back to back.
			if(analyticsLoadTaskInstanceId != string.Empty)
			{
				Singleton<TF2Analytics>.Instance.LoadSubtaskEnded(analyticsLoadTaskInstanceId, loadSubtaskInstaceId);
				loadSubtaskInstaceId = Singleton<TF2Analytics>.Instance.LoadSubtaskStarted
					(analyticsLoadTaskInstanceId, TF2Analytics.LoadSubtype.MeleeWeapon);
			}
			
	        // Equipment is keyed by the current character's instance id, while the weapon and
	        // armor lookups use the character definition id.
	        var equipment = Singleton<UserProfileManager>.Instance.UserProfile.EquipmentByCharacterId[Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacter.InstanceId];
	
	        var meleeWeapon = PlayerInventory.GetMeleeWeaponForId(equipment.EquippedMeleeWeapon, currentCharacterId);
        
	        var weaponMeleeModel = dataModel.WeaponsMelee[meleeWeapon.DefinitionId];
	        yield return StartCoroutine(meleeWeaponProxy.ChangeAssetCoroutine(weaponMeleeModel.Asset, dataModel.GetMeleeWeaponBundleId(weaponMeleeModel), debugLoadSettings.debugLocalMeleeWeapon));
       
			Debug.Log("Player melee weapon done loading");

			if(analyticsLoadTaskInstanceId != string.Empty)
			{
				Singleton<TF2Analytics>.Instance.LoadSubtaskEnded(analyticsLoadTaskInstanceId, loadSubtaskInstaceId);
				loadSubtaskInstaceId = Singleton<TF2Analytics>.Instance.LoadSubtaskStarted
					(analyticsLoadTaskInstanceId, TF2Analytics.LoadSubtype.RangedWeapon);
			}
			
	        var rangedWeapon = PlayerInventory.GetRangedWeaponForId(equipment.EquippedRangedWeapon, currentCharacterId);
	        
	        var weaponRangedModel = dataModel.WeaponsRanged[rangedWeapon.DefinitionId];
	        yield return StartCoroutine(rangedWeaponProxy.ChangeAssetCoroutine(weaponRangedModel.Asset, dataModel.GetRangedWeaponBundleId(weaponRangedModel), debugLoadSettings.debugLocalRangedWeapon));
	        
			Debug.Log("Player ranged weapon done loading");

	        var armor = PlayerInventory.GetArmorForId(equipment.EquippedArmor, currentCharacterId);
	        // Each weapon proxy is instantiated only after its asset coroutine has completed, so
	        // the controller receives instances of the loaded assets.
	        playerController.Initialize(playerTransformer, meleeWeaponProxy.Instantiate(), rangedWeaponProxy.Instantiate(), 
	                                    Singleton<DataModelManager>.Instance.DataModel, Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacter, 
	                                    			  meleeWeapon, rangedWeapon, armor);
	        cameraManager.Init(playerTransformer);

			if(analyticsLoadTaskInstanceId != string.Empty)
			{
				Singleton<TF2Analytics>.Instance.LoadSubtaskEnded(analyticsLoadTaskInstanceId, loadSubtaskInstaceId);
			}
		}
        Debug.Log("Load done start mission and intro");

		if(this.tutorialFSM != null )
		{
            // The tutorial FSM is told SHOW only for the tutorial mission and HIDE for every other
            // mission.
            var fsmMessage = Singleton<MissionManager>.Instance.missionId == Constants.tutMissionId ? "SHOW" : "HIDE";
			tutorialFSM.SendFSMMessage(fsmMessage);
		}
        StartCoroutine(StartMiniGameCoroutine());
    }

    //===========================================================
    private IEnumerator StartMiniGameCoroutine()
    {
        var currentTime = Time.realtimeSinceStartup;
        // Example: a 3.2 s load gives 5 - 3.2 = 1.8 s of waiting, while a 6 s load gives -1 and no
        // wait.
        var timeToWait = minLoadTime - (currentTime - loadStartTime);
        // Start-of-mission level, HP and damage are captured before StartMission, so the results
        // scene can pair them with end values.
        var levelupData = GetStartLevelUpValues(Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacter);

        if(timeToWait > 0)
        {
            yield return new WaitForSeconds(timeToWait);
        }

        yield return null;

        // Quality auto-adjust stays on for the mission and is turned off in the completion
        // callback or in OnQuit.
        Singleton<QualitySettingsManager>.Instance.setAutoAdjust(true);

        // Runs when MissionManager finishes the mission. It restores quality and screen timeout,
        // unpauses if needed, builds the results model and pushes the MissionResults scene.
        Singleton<MissionManager>.Instance.StartMission((response) =>
        {
            Singleton<QualitySettingsManager>.Instance.setAutoAdjust(false);

			Singleton<ScreenTimeout>.Instance.EnableTimeout(screenTimeoutDisableID);
			screenTimeoutDisableID = -1;

			if (Singleton<TimeScaler>.Instance.Paused())
				Singleton<TimeScaler>.Instance.TogglePause();

            MissionCompleteSceneModel model = new MissionCompleteSceneModel();
            model.mission = Singleton<MissionManager>.Instance.missionDef;
            model.levelUpData = levelupData;
            model.playerStats = minigameManager.GetPlayerStats();
            model.serverResponse = response;
            // The mission counts as successful if the server says so, or if there was no objective
            // and the player did not die.
            model.missionSuccessful = response.MissionSuccess || (model.playerStats.currentObjective == null && !model.playerStats.playerDied);
            model.characterLevelUp = response.LevelUp;
            model.xpGained = response.XpGained;
            model.hasBoss = hasBoss;
            SceneTransitionManager.PushToScene(SceneRegistry.Scene.MissionResults, model);
			
			// Release any lazy lock for Main Menu background preloads
			Singleton<TF2AssetBundlePreLoader>.Instance.lockBackgroundDownloadsLazy = false;
        });

        // The intro start, the HUD intro coroutine launch and the intro end all run in the same
        // frame; the HUD intro continues on its own.
        minigameManager.StartMiniGameIntro();
        
        StartCoroutine(hudController.ShowIntro());

        InGameMenus.backButton.enabled = true;
        
        minigameManager.EndMiniGameIntro();

		//End analytics transaction
		if(analyticsLoadTaskInstanceId != string.Empty)
		{
			Singleton<TF2Analytics>.Instance.LoadEnded
				(analyticsLoadTaskInstanceId,
                    Singleton<UserProfileManager>.Instance.UserProfile.IsNewUser()
					);
		}
		
		// Releases the SFX mute taken at the start of loading.
		didMuteAudioTemporarily = false;
		Singleton<VolumeController>.Instance.ResumeSFXTemporary();
        hudController.NotificateTimeRemain();
    }

    //===========================================================
    private CharacterLevelupStatsModel GetStartLevelUpValues(ThriftProtocol.Character character)
    {
        var levelupValues = new CharacterLevelupStatsModel();
        var characterData = Singleton<DataModelManager>.Instance.DataModel.Characters[character.DefinitionId];
        levelupValues.charName = characterData.CharacterName.ToString();
        levelupValues.startLevel = character.Level;
        levelupValues.startHp = character.Hp;
        levelupValues.startMeleeDmg = character.DpMelee;
        levelupValues.startRangedDmg = character.DpRanged;

        return levelupValues;
    }

    //===========================================================
    public void OnBeginTransitionIn()
    {
        base.OnBeginTransitionIn();

        Debug.Log("MinigameSceneController.OnBeginTransitionIn: Enabling children");

        // Reactivates inactive direct children only; deeper descendants keep their own active
        // state.
        for (int i = 0; i < this.transform.childCount; i++)
        {
            Transform current = transform.GetChild(i);
            if (!current.gameObject.activeSelf)
            {
                current.gameObject.SetActive(true);
            }
        }
    }

	//===========================================================
	private void OnDestroy()
	{
		// Releases the mute only if loading or pausing left one in place.
		if(didMuteAudioTemporarily)
		{
			Singleton<VolumeController>.Instance.ResumeAllTemorary();	
		}
		
		// Unregister with VolumeController
		Singleton<VolumeController>.Instance.RemoveVolumeController(SetVolume);
	}

	//===========================================================
    void OnApplicationPause(bool paused)
    {
        // Backgrounding the app pauses only when not already paused, outside the tutorial mission,
        // and after the minigame has started.
        if (!this.paused && paused && Singleton<MissionManager>.Instance.missionId != Constants.tutMissionId && minigameManager.MiniGameStarted())
        {
            OnPause();
        }
    }
	

	//===========================================================
    public void SetVolume(float sfxVolume, float musicVolume)
	{
		//SET VOLUME OF THE GENERAL AUDIO SOURCE AS PER THE MUSIC VOLUME
		generalAudio.volume = musicVolume;
	}

    //===========================================================
    public bool WantsBackground()
	{
		return false;	
	}
	
    //===========================================================
    public void OnEndTransitionIn()
    {
        base.OnEndTransitionIn();
    }

    //===========================================================
    public void OnBackButton()
    {
		// The in-game menus get the back press first; if they do not consume it, it toggles pause
		// based on the TimeScaler state.
		if (!InGameMenus.OnBackButton())
		{
			if(Singleton<TimeScaler>.Instance.Paused())
			{
				OnResume();
			}
			else
			{
				OnPause();
			}
		}
    }

    //===========================================================
    public void OnPause()
    {
        paused = true;

        // paused is set even while a popup is open, but in that case audio, time scale and the
        // pause menu are left untouched.
        if (PopupManager.PopupCount > 0)
            return;

        didMuteAudioTemporarily = true;
		Singleton<VolumeController>.Instance.MuteAllTemporary();

        Singleton<TimeScaler>.Instance.Pause();
        InGameMenus.OnPause();
    }

    //===========================================================
    public void OnResume()
    {
        didMuteAudioTemporarily = false;
        Singleton<VolumeController>.Instance.ResumeAllTemorary();

        Singleton<TimeScaler>.Instance.Unpause();
        InGameMenus.OnResume();

        paused = false;
    }

    //===========================================================
    public void OnQuit()
    {
        Singleton<QualitySettingsManager>.Instance.setAutoAdjust(false);
        
        // Quitting tears down the environment system and frees assets. It also returns the screen
        // timeout token and the download lock that the mission-complete callback would otherwise
        // release.
        pathManager.ClearEnvironmentSystem();
        Resources.UnloadUnusedAssets();

        Singleton<TimeScaler>.Instance.Unpause();

        Singleton<ScreenTimeout>.Instance.EnableTimeout(screenTimeoutDisableID);
        screenTimeoutDisableID = -1;
        Singleton<TF2AssetBundlePreLoader>.Instance.lockBackgroundDownloadsLazy = false;

        SceneTransitionManager.PopToScene(SceneRegistry.Scene.MissionSelect);
    }
    
	//===========================================================
    public void BossEncountered(Enemy boss)
    {
		// hasBoss is carried into the results model, where it selects the win or lose sound.
		hasBoss = true;
        hudController.FightBoss(boss);
        
	// Set the MUSIC ! :))
	generalAudio.clip = boss.GetMusicClip();
	generalAudio.Play();      
    }

    //===========================================================
    public void BossGone()
    {
	//RESET THE NORMAL MUSIC	
	generalAudio.clip = NormalMusic;
        generalAudio.Play();           
    }
}
