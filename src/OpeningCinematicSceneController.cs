using System.Collections;
using UnityEngine;
using FSM;

/// <summary>
/// Plays the intro once login completes, shows preload progress, then moves to the main menu when
/// both the state machine and the downloads are done.
/// </summary>
public class OpeningCinematicSceneController : GameSceneController<OpeningCinematicSceneModel> 
{
    public FSM.StateMachine stateMachine;
    public State            startingState;
    public UILabel          downloadLabel;

    public GameObject       StatusContainer;

    bool transitioningToMainMenu = false;
    bool startupComplete = false;
    bool introStarted = false;
    bool stateMachineStarted = false;
    bool downloadsComplete = false;
    bool cinematicIntroHidden = false;
    float cinematicIntroTweenOutTime = 0;

    public GameObject CinematicPanel;
    public GameObject LoadingPanel;

    public GameObject CinematicBackground;
    public GameObject LoadingBackground;

    public GameObject LoadingSpinner;
    public GameObject SlowNetworkConnectionMessage;

    public override void Awake()
    {
        base.Awake();

        // Start polling the downloads
        StartCoroutine(PollPreloader());
        StartCoroutine(IntroStarter());

        //when we know the downloads are complete we want to start the next scene
        StartupManager.Instance.LoginCompleteCallback(delegate()
        {
            // too important to let this get dropped, no matter if the user exits?
            if (this == null)
                return;

            startupComplete = true;
            return;
        }
        );
    }

    IEnumerator IntroStarter()
    {
        // Waiting for login is a pretty roughly initialized.  Used to be
        // dependant on download state, but since online status is checked first, it
        // made more sense to switch to login.
        while (!startupComplete)
            yield return null;
        StartCinematicIntro();
        introStarted = true;
    }

    void StartCinematicIntro()
    {
        CinematicPanel.SetActive(true);
        stateMachine.StartAtState(startingState);
        stateMachineStarted = true;

        //start the video at loadingPanel so that the SceneTransitionBase finishes right as the video stops
        LoadingPanel.AddComponent<SceneTransitionWait>();
        SceneTransitionWait wait = LoadingPanel.GetComponent<SceneTransitionWait>();
        wait.duration = 10;
        wait.playsWhen = SceneTransition.PlaysWhen.WhenBeingPushedFrom;
        wait.reversible = false;
        wait.delayIn = 0;
        wait.delayOut = 0;
    }

    public void Update()
    {
        // A null current state means the cinematic state machine has finished.
        if (stateMachineStarted && !transitioningToMainMenu && stateMachine.currentState == null)
        {
            if (downloadsComplete)
            {
                // If the tween hasn't finished, wait for it to, otherwise, don't delay
                if (Time.realtimeSinceStartup - cinematicIntroTweenOutTime < 1)
                {
                    StartCoroutine(InitiateTransitionToMenu(1));
                }
                else
                {
                    StartCoroutine(InitiateTransitionToMenu(0));
                }
                transitioningToMainMenu = true;
            }
            else if (!cinematicIntroHidden)
            {
                // The cinematic finished before the downloads, so its background fades out and the
                // loading status shows.
                TweenCinematicIntro(true);
            }
        }
    }

    IEnumerator InitiateTransitionToMenu(float delay)
    {
        yield return new WaitForSeconds(delay);

        LoadingSpinner.SetActive(true);
        StatusContainer.SetActive(false);

        MainMenuSceneModel mainMenuSceneDataModel = new MainMenuSceneModel();

        SceneTransitionManager.PushToScene(SceneRegistry.Scene.MainMenu, mainMenuSceneDataModel);
    }

    public override void OnBeginTransitionOut()
    {
        base.OnBeginTransitionOut();

        if (transitioningToMainMenu)
        {
            // Enable the tween
            LoadingBackground.GetComponent<TweenAlpha>().enabled = true;
            if (cinematicIntroHidden)
            {
                TweenCinematicIntro(false);
            }
        }
    }

    void TweenCinematicIntro(bool hide)
    {
        // Allow show/hide tweens, but don't repeat the same action again consecutively
        if (cinematicIntroHidden != hide)
        {
            CinematicBackground.SetActive(true);
            TweenAlpha tweenAlphaOut = CinematicBackground.GetComponent<TweenAlpha>();
            tweenAlphaOut.enabled = true;
            if (!hide)
            {
                tweenAlphaOut.PlayReverse();
            }
            else
            {
                tweenAlphaOut.PlayForward();
            }
            // Resets to the start of the chosen direction so the tween always plays fully.
            tweenAlphaOut.ResetToBeginning();

            cinematicIntroHidden = hide;
        }
    }

    public void OnCinematicIntroTweenComplete()
    {
        if (cinematicIntroHidden)
        {
            CinematicBackground.SetActive(false);
        }
    }

    public void OnLoadingPanelTweenComplete()
    {
    }

    IEnumerator PollPreloader()
    {
        // This script is under the CinematicPanel, and therefore only becomes active
        // when this CinematicPanel becomes active.  The other query states are necessary
        // because Unity Editor might not have data at this point.
        while (!introStarted)
        {
            yield return null;
        }
        // Stages are waited on in order; each label stays until its stage is reported preloaded.
        yield return StartCoroutine(WaitForDownloadStatus(TF2AssetBundlePreLoader.TF2AssetPreLoadStatus.Started, "로딩 중..."));
        yield return StartCoroutine(WaitForDownloadStatus(TF2AssetBundlePreLoader.TF2AssetPreLoadStatus.DoneCharacters, "공간 전이 중: 캐릭터"));
        yield return StartCoroutine(WaitForDownloadStatus(TF2AssetBundlePreLoader.TF2AssetPreLoadStatus.DoneMelee, "공간 전이 중: 격투 무기류"));
        yield return StartCoroutine(WaitForDownloadStatus(TF2AssetBundlePreLoader.TF2AssetPreLoadStatus.DoneRanged, "공간 전이 중: 사격 무기류"));
        yield return StartCoroutine(WaitForDownloadStatus(TF2AssetBundlePreLoader.TF2AssetPreLoadStatus.DoneTech, "공간 전이 중: 강화 기술"));
        yield return StartCoroutine(WaitForDownloadStatus(TF2AssetBundlePreLoader.TF2AssetPreLoadStatus.DoneDefaultGear, "공간 전이 중: 강화 장비류"));
        yield return StartCoroutine(WaitForDownloadStatus(TF2AssetBundlePreLoader.TF2AssetPreLoadStatus.DoneMission, "임무 확인 중"));

        downloadsComplete = true;
    }

    IEnumerator WaitForDownloadStatus(TF2AssetBundlePreLoader.TF2AssetPreLoadStatus status, string stringToDisplay)
    {
        downloadLabel.text = stringToDisplay;

        while (!TF2AssetBundlePreLoader.Instance.IsAssetPreLoaded(status))
            yield return null;
    }
}
