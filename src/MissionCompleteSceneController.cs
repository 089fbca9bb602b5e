/*
 * Shows the mission results screen from the model pushed by the minigame scene. Setting the model
 * picks the applicable result panels, starts ShowPanels, sets the headline and colours for success
 * or failure, and plays the matching music at the current music volume. ShowPanels first waits out
 * a map reward popup when the server sent one, then shows either the continue or the level-up
 * button. It stacks panel instances vertically and runs each panel's post-scroll animation in
 * turn, finishing with the experience panel. The level-up button opens the level-up stats scene;
 * continue returns to mission select.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MissionCompleteSceneController : GameSceneController<MissionCompleteSceneModel>
{
    public UILabel mainTextLabel;
    public UIWidget[] winLooseWidgets;
    public Color 			winColor;
    public Color 			looseColor;
    public ResultsPanel[] panels;
    public ExperiencePanel expPanel;
    public Transform panelRoot;
    public ButtonController continueButton;
    public ButtonController levelupButton;
    public UISceneAudioController audioController;
    public AudioClip missionSuccessMusic;
    public AudioClip missionFailedMusic;
    public AudioSource backgroundMusic;
    
    public GameObject mapRewardPopup;

    public float holdTime = 3;
    float currentHoldTime = 0;
    private int lockCounter = 0;
    public float holdTimeAfterPopup = 2;
    //========================================================
    private void Start()
    {
        // Only boss missions get a win or lose one-shot sound; non-boss missions play none here.
        if (model.hasBoss && model.missionSuccessful)
        {
            audioController.PlayOneShot(audioController.GetClip("Player_Win"));
        }
        else if (model.hasBoss && !model.missionSuccessful)
        {
            audioController.PlayOneShot(audioController.GetClip("Player_Lose"));
        }
            
    }

    public override void OnEndTransitionIn()
    {
        base.OnEndTransitionIn();

        GetComponent<SceneTurntableController>().Refresh();
    }

    //========================================================
    protected override void SetModel(SceneModel sceneModel)
    {
        base.SetModel(sceneModel);
        // Each panel decides through its own ShouldShow check, against the player stats and the
        // server response.
        var shownPanels = new List<ResultsPanel>();

        if (model != null)
        {
            foreach (var panel in panels)
            {
                if (panel.ShouldShow(model.playerStats, model.serverResponse))
                {
                    shownPanels.Add(panel);
                }
            }

            StartCoroutine(ShowPanels(shownPanels));

            // The headline text and every win/lose widget colour follow missionSuccessful.
            mainTextLabel.text = model.missionSuccessful ? "미션 성공!" : "미션 실패...";
            foreach (var w in winLooseWidgets)
            {
                w.color = model.missionSuccessful ? winColor : looseColor;
            }

            if (backgroundMusic != null)
            {
                if (model.missionSuccessful)
                {
                    backgroundMusic.clip = missionSuccessMusic;
                }
                else
                {
                    backgroundMusic.clip = missionFailedMusic;
                }

                // The volume is read once from VolumeController when the music starts.
                float musicVolume = (float)Singleton<VolumeController>.Instance.GetVolume(VolumeController.VolumeType.Music);
                backgroundMusic.volume = musicVolume;

                backgroundMusic.Play();


            }
        }
    }

    //==========================================================
    private IEnumerator ShowPanels(List<ResultsPanel> panelsToShow)
    {
        var allPanels = new LinkedList<ResultsPanel>();

        // The map reward popup must close before the buttons and panels appear.
        if (model.serverResponse.MapReward != null)
        {
            yield return StartCoroutine(ShowMapRewardPopup());
        }

        // Exactly one of continue and level-up is shown, chosen by the server's LevelUp flag.
        continueButton.gameObject.SetActive(!model.serverResponse.LevelUp);
        levelupButton.gameObject.SetActive(model.serverResponse.LevelUp);

        for (var i = 0; i < panelsToShow.Count; i++)
        {
            var panelInstance = Instantiate(panelsToShow[i]) as ResultsPanel;
            panelInstance.Initialize(model.playerStats, model.serverResponse, model.mission, model.missionSuccessful);
            // Placed before being appended, so PlacePanel sees only the earlier panels.
            PlacePanel(panelInstance, allPanels);
            allPanels.AddLast(panelInstance);
        }

        expPanel.Initialize(model.playerStats, model.serverResponse, model.mission, model.missionSuccessful);

        foreach (var panel in allPanels)
        {
            yield return StartCoroutine(panel.DoPostScrollAnimations());
        }

        yield return StartCoroutine(expPanel.DoPostScrollAnimations());
    }

    //========================================================
    private void PlacePanel(ResultsPanel currPanel, LinkedList<ResultsPanel> previousPanels)
    {

        var tfCurr = currPanel.transform;
        Utilities.ReparentTransformWRT(panelRoot, tfCurr);
        // Each panel's centre sits half its height below the previous panel's bottom edge, and the
        // first panel's top sits at 0. Example: a first panel of height 100 gets y = -50, and a
        // next panel of height 60 gets -50 - 50 - 30 = -130.
        var yPosition = (previousPanels.Count == 0 ? 0f : previousPanels.Last.Value.transform.localPosition.y - previousPanels.Last.Value.GetComponent<UIWidget>().height * 0.5f) - currPanel.GetComponent<UIWidget>().height * 0.5f;
        tfCurr.localPosition = new Vector3(0f, yPosition, 0f);
    }

    //========================================================
    private void SetEndLevelUpValues(ThriftProtocol.Character character, CharacterLevelupStatsModel popupModel)
    {
        var characterData = Singleton<DataModelManager>.Instance.DataModel.Characters[character.DefinitionId];
        popupModel.endLevel = character.Level;
        popupModel.endHp = character.Hp;
        popupModel.endMeleeDmg = character.DpMelee;
        popupModel.endRangedDmg = character.DpRanged;
        popupModel.popSceneOverride = SceneRegistry.Scene.MissionSelect;
    }

    //========================================================
    public void OnLevelup()
    {
        // Writes end values into the same levelUpData captured at mission start, with
        // MissionSelect as the return scene, then opens the level-up stats scene.
        SetEndLevelUpValues(Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacter, model.levelUpData);
        SceneTransitionManager.PopToScene(SceneRegistry.Scene.CharacterLevelupStats, model.levelUpData);
    }

    //========================================================
    public void OnContinue()
    {
        CrossPromotionHelper.ShowCrossPromotion();
        SceneTransitionManager.PopToScene(SceneRegistry.Scene.MissionSelect);
    }


    //======================
    public IEnumerator ShowMapRewardPopup()
    {
        var PopupPanel = (GameObject)Instantiate(mapRewardPopup);

        var starCountController = PopupPanel.GetComponent<StarCountViewController>();

        // Parented under the UIRoot with unit scale and zero offset, so the popup sits centred in
        // the UI.
        PopupPanel.transform.parent = GetComponentInChildren<UIRoot>().transform;
        PopupPanel.transform.localScale = Vector3.one;
        PopupPanel.transform.localPosition = Vector3.zero;
        starCountController.bottomButton.SetActive(false);
        starCountController.RefreshStarCount(model.mission.MapId);
        starCountController.ShowProgressPanel();

        // Waits frame by frame until the progress panel is deactivated.
        while (starCountController.progressPanel.activeSelf)
        {
            yield return null;
        }
    }
}
