using System.Collections;
using System.Collections.Generic;
using ThriftDataModel;
using UnityEngine;
using Helpers;

public class MinigameLoadingScreenController : MonoBehaviour
{
    public GameObject TutorialLoadingScreen;
    public GameObject TipsLoadingScreen;

    public UILabel TipBody;
    public UILabel TipTitle;
    public UILabel TipId;

    public string IdName = "CYBERTRON TIP #";

    public int tutorialCutoff = 3;           // Number of stars that must be collected before tips are shown instead of the button tutorials.

    private bool loadingFadeDone = false;
    private bool showTutorial = false;
    private bool isRandomTipRequested = false;

    /// <summary>
    /// Static so the loaded tips and chosen index survive between loading screens.
    /// </summary>
    private static Dictionary<int, Tip> tips;
    private static int currentTipIndex;

    private static Tip CurrentTip
    {
        get
        {
            if (tips != null)
            {
                Tip tip = null;
                tips.TryGetValue(currentTipIndex, out tip);
                // Ids missing from the set fall back to an empty Tip, so the labels show blank
                // text.
                return tip ?? new Tip();
            }
            return new Tip();
        }
    }

    /// <summary>
    /// Unity Callback: Called as part of the Awake event.
    /// </summary>
    public void Awake()
    {
        // Register a callback to know when the StartupManager knows enough data to know whether to show a tutorial
        Singleton<StartupManager>.Instance.Callback(() =>
        {
            // Until this runs, showTutorial keeps its default of false and the tips screen is
            // shown.
            SessionReadyCallback();
        });
    }

    public void ShowLoadingScreen()
    {
        TutorialLoadingScreen.SetActive(showTutorial);

        TweenAlpha tipsTween = TipsLoadingScreen.GetComponent<TweenAlpha>();
        tipsTween.ResetToBeginning();

        TweenAlpha tutorialTween = TutorialLoadingScreen.GetComponent<TweenAlpha>();
        tutorialTween.ResetToBeginning();

        TipsLoadingScreen.SetActive(!showTutorial);
        DisplayTip(CurrentTip);
    }

    public IEnumerator FadeLoadingScreen()
    {
        loadingFadeDone = false;

        TweenAlpha loadingFade = TipsLoadingScreen.GetComponent<TweenAlpha>();
        loadingFade.PlayForward();

        TweenAlpha tutFade = TutorialLoadingScreen.GetComponent<TweenAlpha>();
        tutFade.PlayForward();

        // Waits until LoadingFadeDone is called, presumably by the tween's finish event; without
        // that call the screens never deactivate.
        while (!loadingFadeDone)
        {
            yield return 0;
        }

        TipsLoadingScreen.SetActive(false);
        TutorialLoadingScreen.SetActive(false);
    }

    public void LoadingFadeDone()
    {
        loadingFadeDone = true;
    }

    protected void SessionReadyCallback()
    {
        var profile = Singleton<UserProfileManager>.Instance.UserProfile;
        if (profile != null)
        {
            int score = Singleton<UserProfileManager>.Instance.UserProfile.TotalStarsEarned();
            // Players with fewer than tutorialCutoff stars get the tutorial screen; a missing
            // profile leaves the previous choice.
            showTutorial = score < tutorialCutoff;
        }

        if (Singleton<DataModelManager>.Instance.DataModel.Tips == null)
        {
            Debug.LogWarning("MinigameLoadingScreenController: Tips loading time out!");
            return;
        }

        tips = Singleton<DataModelManager>.Instance.DataModel.Tips;
        // Serves a random-tip request that arrived before the tips were loaded.
        if (isRandomTipRequested)
            DisplayRandomTipOnSessionReady();
    }

    /// <summary>
    /// Display a random tip to the user after the session is ready. 
    /// This call can take place at any time and the client will wait until
    /// user data is loaded to have a correct number of stars and therefore 
    /// decide to show or not to show a tutorial screen.
    /// </summary>
    public void DisplayRandomTipOnSessionReady()
    {
        if (tips != null)
        {
            isRandomTipRequested = false;
            DisplayRandomTip();
        }
        else
        {
            isRandomTipRequested = true;
        }
    }

    /// <summary>
    /// Sets the tip Id which is not necessarily the index. Ideally the ids are equal to the index unless a tip is deleted from the middle of the set
    /// </summary>
    private void RandomizeCurrentTip()
    {
        if (tips != null)
        {
            // An empty tips dictionary would make tipIds[0] throw.
            int[] tipIds = tips.Keys.ToArray();
            System.Array.Sort(tipIds);
            int maxId = tipIds.Length - 1;

            // Select a random number between first and last index inclusively
            currentTipIndex = Random.Range(tipIds[0], tipIds[maxId] + 1);
        }
    }

    private void DisplayTip(Tip tip)
    {
        TipBody.text = tip.TipBody;
        TipTitle.text = tip.TipTitle;
        // The shown number is the tip's own id, not its position in the set.
        TipId.text = IdName + tip.TipId;
    }

    private void DisplayRandomTip()
    {
        RandomizeCurrentTip();
        DisplayTip(CurrentTip);
    }
}
