/*
 * Drives the in-mission HUD from LateUpdate once stat tracking begins. It updates health and drain
 * bars, score, combo, spark counts, a progress bar that counts mission time down, a boss bar and a
 * final countdown. The same pass decides when the mission ends, calling Hide and
 * MissionManager.EndMission. Public methods let callers set up the objective display, play the
 * intro, switch to a boss bar and hide or show the HUD. Objective widgets are handled by
 * UIObjectiveManager and action buttons by UIActionButtonManager.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class UIController : MonoBehaviour {


    public PlayerStatTracker playerStats;
    public UISlider progressBar;
    public UILabel comboLabel;
	public UILabel levelScore;

    public UIObjectiveManager objectiveManager;
    public UIActionButtonManager buttonManager;

    public UISlider bossBar;

    public UISlider bossBarLag;

    public MeshRenderer healthCurrent;

    public MeshRenderer healthDrain;
	
	public float damageDrainRate;
	
	public UILabel blueSparkCount;
	public UILabel greenSparkCount;
	public UILabel redSparkCount;

    private PlayerCollectiblesHandler collection;
    private ComboController combo;

    private Enemy boss;

    private bool debugDisable;
    
    public GameObject healthUI;
    public GameObject healthLabel;
    
    public UILabel timeRemainLabel;
    public GameObject timeRemain;
    
    

	/// <summary>
	/// Latched so the countdown starts once, not on every frame below twelve seconds.
	/// </summary>
	private bool triggerTimeCountDown = false;
	/// <summary>
	/// Set once the player nears the last enemy spawn with the objective unmet and never cleared in
	/// this class. It forces timing against totalMissionTime and blocks the early ending.
	/// </summary>
	private bool stayTillTheEnd =false;

    /// <summary>
    /// Fraction shown by the drain bar; it starts full and only moves down toward current health.
    /// </summary>
    private float drainValue = 1.0f;
    
	// Use this for initialization
	void Start () {
        PersistentSceneObjects persistantObjs = GetComponent<PersistentSceneObjects>();
        MinigameLoadingScreenController loadingScreen = persistantObjs.GetPersistentObjectComponent<MinigameLoadingScreenController>();
        // The loading screen is shown here and faded later by ShowIntro.
        loadingScreen.ShowLoadingScreen();
	
        collection = PlayerController.instance.GetComponent<PlayerCollectiblesHandler>();
        combo = PlayerController.instance.GetComponent<ComboController>();

        bossBar.gameObject.SetActive(false);
        progressBar.gameObject.SetActive(true);

        // A nonzero "disableHud" preference makes Update switch off the HUD camera every frame.
        if (PlayerPrefs.GetInt("disableHud") != 0)
        {
            debugDisable = true;
        }
	}

	private void LateUpdate()
	{
        // Until the tracker runs, nothing updates and the mission cannot end from here.
        if (!playerStats.tracking)
        {
            return;
        }

        UpdateHealth();
		
		levelScore.text = playerStats.levelScore.ToString();
		
		// From three seconds before the last enemy spawn, an unmet objective switches to the full
		// mission timer for the rest of the run.
		if(playerStats.timeLived >= MissionManager.Instance.lastEnemySpawnTime - 3f && !playerStats.IsObjectiveComplete){
			stayTillTheEnd = true;
		}
        float pct = 0f;
		float timeLeft = 0f;
		// Example: with lastEnemySpawnTime 60, totalMissionTime 90 and timeLived 30, a met
		// objective gives pct 0.5 and 30 s left; an unmet one gives 1/3 and 60 s.
		if (playerStats.IsObjectiveComplete && !stayTillTheEnd)
		{
			pct = playerStats.timeLived / MissionManager.Instance.lastEnemySpawnTime;
			timeLeft = MissionManager.Instance.lastEnemySpawnTime - playerStats.timeLived;

        }
        else
		{
			pct = playerStats.timeLived / MissionManager.Instance.totalMissionTime;
			timeLeft = 	MissionManager.Instance.totalMissionTime - playerStats.timeLived;
		}
        // update progress bar
        progressBar.value = 1f - pct;
		
		// Example: with 11.7 s left the countdown starts from 11.7, and the flag stops it
		// restarting on later frames.
		if(timeLeft <= 12f && !triggerTimeCountDown){
			ShowTimeRemain();
			StartCountDownTimer(timeLeft);
			triggerTimeCountDown = true;
		}
		
        // update combo percentage
        comboLabel.text = "" + combo.currCombo + "X";
        // The coroutine clears the flag before its first yield, so each crossing plays the pulse
        // once.
        if (combo.crossedComboThreshhold)
        {
            StartCoroutine(showComboThreshhold());
        }

        // update boss bar if necessary
        if (boss)
        {
            bossBar.value = boss.GetCurrentHPRatio();
            // The main bar jumps to the new ratio, while the lag bar tweens there over one second
            // after half a second, leaving a trailing strip that shows recent damage.
            TweenParms tween = new TweenParms().Prop("value", boss.GetCurrentHPRatio()).Delay(.5f);
            HOTween.To(bossBarLag, 1f, tween);
        }

        // if level is complete trigger reward screen
        if ((!stayTillTheEnd && playerStats.timeLived >= MissionManager.Instance.lastEnemySpawnTime && playerStats.IsObjectiveComplete && CollectibleGenerator.instance.NumLiveInstances() <= 0) )
        {
			// A normal ending needs the latch unset, time past the last enemy spawn, the objective
			// met and no live collectibles; otherwise the mission ends only by timeout below.
			Debug.Log("Last enemy spawn completed, Mission objectives complete, Trigger End mission sequence");
            Hide();
            MissionManager.Instance.EndMission();
        }
		else if (playerStats.timeLived >= MissionManager.Instance.totalMissionTime)
		{
            // The timeout path also raises MissionTimeout before ending the mission.
            Debug.LogWarning("Mission Time + Buffer time done, Trigger End mission sequence");
            Hide();
			Singleton<EventObserver>.Instance.MissionTimeout();
            MissionManager.Instance.EndMission();
		}
		
		
		blueSparkCount.text =  "x" + playerStats.BlueSparkCount.ToString();
		greenSparkCount.text = "x" + playerStats.GreenSparkCount.ToString();
		redSparkCount.text = "x" + playerStats.RedSparkCount.ToString();

    }
    
    void Update()
    {
        if (debugDisable)
        {
            DebugNoRender();
        }
    }

    private IEnumerator showComboThreshhold()
    {
        combo.crossedComboThreshhold = false;
        TweenScale tweenScale = comboLabel.gameObject.GetComponent<TweenScale>();
        tweenScale.ResetToBeginning();
        tweenScale.PlayForward();
        yield return null;
    }
    
    private void UpdateHealth()
    {
        // Clamped so overheal or negative HP stays within 0–1.
        float healthPct = Mathf.Clamp01(PlayerController.instance.GetCurrentHP() / PlayerController.instance.maxHP);

        float percXOffsetPerUv = .48f;
        // The offset slides the bar texture: full health gives 0, half gives 0.24, empty gives
        // 0.48.
        float xOffset = percXOffsetPerUv - percXOffsetPerUv * healthPct;
        // At or below 20% the texture shifts by a further 0.5, so 10% gives 0.432 + 0.5 = 0.932.
        if(healthPct <= .2f){ xOffset += .5f; }
        
        healthCurrent.material.mainTextureOffset = new Vector2(xOffset, 0f);
        
        // Example: drainValue 1, health 0.6, rate 0.5 and dt 0.1 leave 0.95. Max stops it below
        // current health, and the value never rises after healing.
        if(drainValue > healthPct){
            //start to drain health.
            drainValue = Mathf.Max(drainValue - Time.deltaTime * damageDrainRate, healthPct);
        }
        
        float drainXOffset = percXOffsetPerUv - percXOffsetPerUv * drainValue;
        healthDrain.material.mainTextureOffset = new Vector2(drainXOffset, 0f);
		// The int cast truncates, so 0.999 shows as 99%.
		healthLabel.GetComponentInChildren<UILabel>().text = ((int)(healthPct*100)).ToString() + "%";
    }
    
    
    public void Hide()
    {
		// Starting a coroutine on an inactive object fails in Unity, so calls made after the HUD
		// is hidden are ignored.
		if(!gameObject.activeSelf){ //if not active do nothing
			return;
		}
		// Deactivation waits for end of frame, after this frame's LateUpdate, so the HUD stops
		// updating from the next frame.
		StartCoroutine(HideHUDCoroutine());
		// Ends any held shoot or transform input and resets the buttons so nothing stays pressed
		// while the HUD is hidden.
		InputController.instance.OnShootEnd();
		InputController.instance.OnTransformEnd();
		buttonManager.ResetButtonSprites();
    }
    
   

    public void UnHide()
    {
        gameObject.SetActive(true);
		buttonManager.ResetButtonSprites();
    }
	
	IEnumerator HideHUDCoroutine(){
		yield return new WaitForEndOfFrame();
		gameObject.SetActive(false);
	}

    public void HideActionButtons()
    {
        buttonManager.HideAll();
    }

    public void ShowActionButtons()
    {
        buttonManager.ShowAll();
    }

    public void DebugNoRender()
    {
        var myCam = GetComponentInChildren<Camera>();
        myCam.enabled = false;
    }

    public IEnumerator ShowIntro()
    {
        PersistentSceneObjects persistantObjs = GetComponent<PersistentSceneObjects>();
        MinigameLoadingScreenController loadingScreen = persistantObjs.GetPersistentObjectComponent<MinigameLoadingScreenController>();

        // The intro tweens wait until the loading screen has finished fading.
        yield return StartCoroutine(loadingScreen.FadeLoadingScreen());

		
        TweenScale tweenScale = objectiveManager.objectiveIntroText.GetComponent<TweenScale>();
        TweenAlpha tweenAlpha = objectiveManager.objectiveIntroText.GetComponent<TweenAlpha>();
        tweenScale.ResetToBeginning();
		tweenScale.PlayForward();
        tweenAlpha.ResetToBeginning();
		tweenAlpha.PlayForward();
    }

	public void SetupUIForObjectiveType(ThriftDataModel.Objective objective){
		if (objective != null) {
			// Sets the base label text first; the level-score and survive-limit branches append to
			// it, so this call must come before them.
			objectiveManager.SetObjectiveElements (objective.Type);
			if (objective.Type == ThriftProtocol.ObjectiveType.LevelScore) {
				objectiveManager.SetLevelScoreTotalText (objective.Count);
			} else if (objective.Type == ThriftProtocol.ObjectiveType.SurviveLimit) {
				objectiveManager.SetSurviveLimitText (objective.Count);
			} else {
				objectiveManager.SetObjectiveTotalText (objective.Count);
				objectiveManager.UpdateObjectiveProgressCount (0);
			}
			objectiveManager.SetIntroObjectiveText (objective.Description);
		} else {
			// A null objective hides the objective label and intro text.
			objectiveManager.Hide ();
		}
	}
	
	public void UpdateObjectiveProgress(int progress){
		objectiveManager.UpdateObjectiveProgressCount(progress);
	}

	public void ShowObjectiveComplete(){
		objectiveManager.ShowObjectiveComplete();
	}
	
    public void FightBoss(Enemy boss_){
        boss = boss_;
        // The progress bar stays hidden after the fight; HideBossBar does not restore it.
        progressBar.gameObject.SetActive(false);
        bossBar.gameObject.SetActive(true);
        bossBar.value = 1;
        bossBarLag.value = 1;
    }

    public void HideBossBar()
    {
        bossBar.gameObject.SetActive(false);
    }

    private void ShowTimeRemain(){
        TweenPosition tweenPosition = timeRemain.GetComponent<TweenPosition>(); ;
        tweenPosition.enabled = true;
        tweenPosition.PlayForward();
    }

    private void HideTimeRemain(){
        
        timeRemain.GetComponent<TweenPosition>().PlayReverse();
		// Hides the child named TitleLabel after sliding out; nothing in this class shows it
		// again.
		timeRemain.transform.Find("TitleLabel").gameObject.SetActive(false);
    }
    
    public void NotificateTimeRemain(){
        ShowTimeRemain();
        StartCoroutine(StartTimeRemain());
    }
    
    private IEnumerator StartTimeRemain(){
        // The banner shows for three seconds of scaled time before sliding back.
        yield return new WaitForSeconds(3.0f);
        HideTimeRemain();
    }
    
    
    private void StartCountDownTimer(float timeLeft){
    	// Unity's null test is true for a destroyed component, so nothing starts after
    	// destruction.
    	if(this == null){
			return;
		}
		// Cancels any earlier countdown, and also every other coroutine started on this component.
		StopAllCoroutines();
        StartCoroutine(CountDownTimer(timeLeft));
    }
    
    private IEnumerator CountDownTimer(float timeLeft){
        float timeRemaining = timeLeft;
		
        if(timeRemaining > 0)
        {
            float timeGap = 1.0f;
            int hours = 0;
            int mins = 0;
            int sec = 0;            
            // Ticks once per second of scaled time: from 11.7 it shows 00:00:11, 00:00:10 …
            // 00:00:00 and exits once the value drops below zero.
            while(timeRemaining >= 0){
                                
                // Truncates 11.7 to 11; 3725 s would read 01:02:05.
                sec =  (int)timeRemaining % 60;
                mins = (int)(timeRemaining / 60) % 60;
                hours = (int)(timeRemaining / 3600) % 60;
                
                timeRemainLabel.text = hours.ToString("D2") + ":" + mins.ToString("D2") + ":" + sec.ToString("D2");
                yield return new WaitForSeconds(timeGap);
                timeRemaining -= timeGap;
            }
        }
    }

}
