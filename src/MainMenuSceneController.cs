/*
 * Drives the main menu scene. Once the startup session is ready, it turns on promo buttons from
 * the data model. On Start it routes swipe drags to the character turntable, shows the logo in
 * place of the HUD heading, and fills the inbox badge after the user profile loads. Each time the
 * scene finishes transitioning in, it refreshes the turntable and either prompts for the tutorial
 * or shows the news popup. Button handlers push the mission select, store/gacha, character prep or
 * inbox scenes, and leaving the scene resets model rotations and detaches the drag handler.
 */
using UnityEngine;
using System.Collections;


public class MainMenuSceneController : GameSceneController<MainMenuSceneModel>
{
	public SwipeGestureController gestureController;
	public bool useTurntableInteraction = false;
	public UILabel InboxCountLabel;
	public GameObject InboxButton;
	public GameObject[] PromoButtonObjs;
	private	TopHUDController hud;
	private CharacterTurntableController turntableController;
	/// <summary>
	/// Static, so the value outlives this scene instance; it is set to true when the tutorial
	/// prompt is raised.
	/// </summary>
	private static bool showTutorial;
	//===============================================
	public override void Awake()
	{
		base.Awake();
		// Promo buttons are set up in SessionReadyCallback rather than here, so they are built
		// only after StartupManager invokes the callback.
		Singleton<StartupManager>.Instance.Callback(SessionReadyCallback);
	}
	//===============================================
	protected
	void	SessionReadyCallback()
	{
		// Both Promos and PromoButtons must be present; if either is null, only a warning is
		// logged and every promo button keeps its scene-default active state.
		if (Singleton<DataModelManager>.Instance.DataModel.Promos == null || Singleton<DataModelManager>.Instance.DataModel.PromoButtons == null )
		{
			Debug.LogWarning("Main Menu Scene: Promos data loading failed.");
		}
		else
		{
			ShowPromoButtons();
		}
	}
	//=========================================
	void Start()
	{
		// The turntable and HUD live on persistent objects, so they are found through
		// PersistentSceneObjects; hud must be assigned before ToggleMainMenuLogo, which
		// dereferences it.
		PersistentSceneObjects pso = GetComponent<PersistentSceneObjects>();
		turntableController = pso.GetPersistentObjectComponent<CharacterTurntableController>();
		gestureController.dragDelegate = DragInput;
	    hud = pso.GetPersistentObjectComponent<TopHUDController>();
        ToggleMainMenuLogo(true);
        // Runs as a coroutine because the gift inbox comes from the user profile, which may not be
        // loaded yet.
        StartCoroutine(ShowInboxButton());
	}

    private IEnumerator ShowTutorialWarning()
    {
        // Waits for the profile so that the star check below has a profile to read.
        yield return StartCoroutine(Singleton<UserProfileManager>.Instance.WaitForUserProfile());

        // Zero stars on the tutorial mission is treated as the tutorial never being finished; this
        // also marks the first run for cross-promotion.
        if(Singleton<UserProfileManager>.Instance.UserProfile.StarsEarnedForMission(Constants.tutMissionId) == 0)
        {
            CrossPromotionHelper.SetFirstRun();
            showTutorial = true;
            string title;
            string text;
            // Tutorial text entry 0 supplies the title and body; without it, a built-in body with
            // an empty title is used.
            if (Singleton<DataModelManager>.Instance.DataModel.TutorialText.ContainsKey(0))
            {
                ThriftDataModel.TutorialTextEntry tutText = Singleton<DataModelManager>.Instance.DataModel.TutorialText[0];
                title = tutText.Title;
                text = tutText.Text;
            }
            else
            {
                title = string.Empty;
                text = "시작하기 전에 게임방법을\n모르는 지휘관이 있습니다!\n잠깐 확인 요망!";
            }

            // The OK callback shows the persistent loading screen, sets up the tutorial mission on
            // MissionManager and pushes the minigame scene with a fresh model, so the minigame
            // loads the mission chosen here.
            StandardPopupDataModel popup = StandardPopupDataModel.Ok(title, text,
                () =>
                {
                    PersistentSceneObjects pso = GetComponent<PersistentSceneObjects>();
                    MinigameLoadingScreenController loadingScreen = pso.GetPersistentObjectComponent<MinigameLoadingScreenController>();
                    loadingScreen.ShowLoadingScreen();

                    if (model != null)
                        Singleton<MissionManager>.Instance.InitMission(Constants.tutMissionId);
                    var minigameSceneModel = new MinigameSceneModel();
                    SceneTransitionManager.PushToScene(SceneRegistry.Scene.Minigame, minigameSceneModel);
                });
            PopupManager.Show(popup);
        }
        else
        {
            NewsPopupHelper.ShowNewsPopup();
        }
    }

    private IEnumerator ShowInboxButton()
    {
        yield return StartCoroutine(Singleton<UserProfileManager>.Instance.WaitForUserProfile());
        // The label shows the raw count, and the button is shown only when the inbox is non-empty:
        // 0 gifts hides it, while 3 shows it labelled "3".
        var count = Singleton<UserProfileManager>.Instance.UserProfile.GiftInbox.Count;
        InboxCountLabel.text = string.Format("{0}", count);
        InboxButton.SetActive(count > 0);
    }

    //===============================================
    void OnBeginTransitionOut()
	{
		 base.OnBeginTransitionOut();

		// turntableController is assigned only in Start, so it is null-checked before the
		// rotations are reset.
		if (turntableController != null)
		{
			turntableController.ResetAllModelRotations();
		}

		// Clearing the delegate stops drags from reaching the turntable while the scene leaves.
		gestureController.dragDelegate = null;
	}

	//========================================
	void DragInput(Vector2 input)
	{
		// Drags rotate the turntable only when the inspector flag is set; it defaults to false.
		if(useTurntableInteraction)
		{
			turntableController.InteractWithTurntableModel(input);
		}
	}

	//========================================
	public void OnMissions()
	{
		MissionSelectSceneModel model = new MissionSelectSceneModel();
		SceneTransitionManagerHelper.PushToScene(SceneRegistry.Scene.MissionSelect, model);
	}

	//========================================
	public void OnStore()
	{
		// Same destination and fresh model as OnGacha; both open the StoreGacha scene.
		StoreGachaSceneModel model = new StoreGachaSceneModel();
		SceneTransitionManagerHelper.PushToScene(SceneRegistry.Scene.StoreGacha, model);
	}

	//========================================
	public void OnCharacter()
	{
		CharacterPrepSceneModel model = new CharacterPrepSceneModel();
		SceneTransitionManagerHelper.PushToScene(SceneRegistry.Scene.CharacterPrep, model);
	}

	//========================================
	public void OnGacha()
	{
		StoreGachaSceneModel model = new StoreGachaSceneModel();
		SceneTransitionManagerHelper.PushToScene(SceneRegistry.Scene.StoreGacha, model);
	}

	//===========================================================
	public override void OnBeginTransitionIn()
    {
        base.OnBeginTransitionIn();
        ToggleMainMenuLogo(true);
    }

	//===========================================================
	public override void OnEndTransitionIn()
    {
        base.OnEndTransitionIn();

        // Runs on every completed transition in, so the tutorial or news check repeats each time
        // the menu is returned to.
        GetComponent<SceneTurntableController>().Refresh();
        StartCoroutine(ShowTutorialWarning());
    }

	//===========================================================
	public void OnEndTransitionOut()
    {
        base.OnEndTransitionOut();

        ToggleMainMenuLogo(false);
    }

	//===========================================================
	public void OnInbox()
    {
        // Unlike the other handlers, this pushes the inbox without a scene model.
        SceneTransitionManagerHelper.PushToScene(SceneRegistry.Scene.Inbox);
    }

    void ShowPromoButtons()
    {
        var promoButtonList = Singleton<DataModelManager>.Instance.DataModel.PromoButtons;
        for(var i=0;i<promoButtonList.Count;i++)
        {
            // Only entries with Enable above zero turn on a button. An entry with Id 0 activates
            // the first button object without calling Setup. Any other entry activates the button
            // at its own list index and passes it the display name, index and link.
            if (promoButtonList[i].Enable > 0)
            {
                if (promoButtonList[i].Id == 0)
                {
                    PromoButtonObjs[0].SetActive(true);
                }
                else
                {
                    PromoButtonObjs[i].SetActive(true);
                    PromoButtonObjs[i].GetComponent<PromoButtonController>().Setup(promoButtonList[i].DisplayName, i,promoButtonList[i].DisplayName,promoButtonList[i].LinkUrl);                    
                }
            }
        }
    }

    /// <summary>
    /// true shows the logo and hides the heading, and false does the reverse, so exactly one of the
    /// two is enabled.
    /// </summary>
    private void ToggleMainMenuLogo(bool status)
    {
        if (status == true)
        {
            
            hud.transformersLogo.enabled = true;
            hud.heading.enabled = false;
        }
        else
        {
            hud.transformersLogo.enabled = false;
            hud.heading.enabled = true;
        }
   
    }
}
