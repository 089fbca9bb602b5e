/*
 * Drives the mission select screen: once startup reports ready, it builds a sorted list of the map
 * ids the player can reach, restores the last map visited, and loads maps one at a time through a
 * temporary proxy. Map loads are serialized by isMapLoading and the screen blocker, and each load
 * may first play a one-time cinematic for that map. While a cinematic plays, the end of the scene
 * transition in is deferred through the OnCinematicComplete event, which CheckForCinematicAndPlay
 * fires and then clears. Selecting a mission fades in the detail panel and points the back button
 * at this object until the mission is deselected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ThriftProtocol;
using UI.Cinematic;
using Holoville.HOTween;

public class MissionSelectSceneController : GameSceneController<MissionSelectSceneModel>
{
    /// <summary>
    /// Set by the startup callback. ShowInitialMap polls it each frame before reading the data
    /// model and the profile.
    /// </summary>
    private bool initialized = false;
    /// <summary>
    /// Handlers queued while a cinematic plays. They are invoked and cleared at the end of each
    /// CheckForCinematicAndPlay run.
    /// </summary>
    private event Action OnCinematicComplete;

    public UIPanel missionDetailPanel;
    public GameObject locationParent;
    public MissionLocationSelector missionLocationSelector;
    public PrefabProxy mapLoader;
    public GameObject missionButtonCreatorPrefab;
    private GameObject locationObject;
    /// <summary>
    /// -1 means no mission is selected. DeselectMission and OnStartMission test for a negative
    /// value.
    /// </summary>
    private int selectedMissionId = -1;
    /// <summary>
    /// Index into missionIdProgression of the map on screen. It is -1 before the first load, so
    /// LoadLocation treats any index as a new map.
    /// </summary>
    private int mapIndex = -1;
    public StarCountViewController starCountViewController;
    UIScrollView scrollView;
    public Transform leftTransitionPos;
    public Transform rightTransitionPos;
    public UITexture transitionGlow;
    public float transitionSpeed;
    public GameObject screenBlocker;
    public Transform cinematicParent;

    /// <summary>
    /// Holds map ids, not mission ids: sorted, without duplicates, and limited to maps the player
    /// may visit.
    /// </summary>
    List<int> missionIdProgression;
    /// <summary>
    /// Mission named by the config's LastMissionId. It decides when a map shows the coming-soon
    /// state.
    /// </summary>
    ThriftDataModel.Mission lastMission;

    BackButton backButton;
    /// <summary>
    /// True while CheckForCinematicAndPlay waits on a cinematic. OnEndTransitionIn checks it to
    /// defer its handling.
    /// </summary>
    bool isCinematicPlaying = false;
    /// <summary>
    /// Guards LoadLocation, so a navigation request made during a load or slide is dropped rather
    /// than queued.
    /// </summary>
    bool isMapLoading = false;

    public override void Awake()
    {
        base.Awake();

        // The detail panel starts invisible. SelectMission and DeselectMission tween its alpha
        // between 0 and 1.
        missionDetailPanel.alpha = 0;

        PersistentSceneObjects persitentObjs = GetComponent<PersistentSceneObjects>();
        TopHUDController hud = persitentObjs.GetPersistentObjectComponent<TopHUDController>();
        backButton = hud.GetComponentInChildren<BackButton>();
        starCountViewController.backButtonOverride = backButton;
        hud.heading.text = "미션 선택";
        hud.subHeading.text = string.Empty;

        // The star count and the glow stay hidden until a map load or the reward popup turns them
        // on.
        starCountViewController.gameObject.SetActive(false);
        transitionGlow.gameObject.SetActive(false);

        // Registers the startup callback that sets initialized. ShowInitialMap, started next,
        // waits on that flag.
        InitializeFromDataModel();

        StartCoroutine(ShowInitialMap());
    }

    public override void OnBeginTransitionIn()
    {
        base.OnBeginTransitionIn();
    }

    public override void OnEndTransitionIn()
    {
        // If a cinematic is already running when the transition ends, the base handling and the
        // popups wait until it finishes.
        if (!isCinematicPlaying)
        {
            OnEndTransitionInHandler();
        }
        else
        {
            // The queued handler runs once at the end of CheckForCinematicAndPlay, which then
            // clears the event.
            OnCinematicComplete += OnEndTransitionInHandler;
        }
    }

    void OnEndTransitionInHandler()
    {
        base.OnEndTransitionIn();
        NewsPopupHelper.ShowNewsPopup();
        RateUsPopupHelper.ShowRateUsPopup();
    }

    /// <summary>
    /// Search through all the missions.  Only show those missions where the player has
    /// beaten the prerequisite mission(s).  There is no need to check if the player
    /// has the right currency to pass the mission.
    /// </summary>
    public IEnumerator ShowInitialMap()
    {
        // Waits frame by frame for the startup callback, so the data model is not read before
        // startup is done.
        while (!initialized)
        {
            yield return null;
        }

        UserProfile profile = UserProfileManager.Instance.UserProfile;

        // maps are identified by mapId rather than missionId
        missionIdProgression = new List<int>();

        lastMission = DataModelManager.Instance.DataModel.Missions[DataModelManager.Instance.DataModel.Config.LastMissionId];

        foreach (KeyValuePair<int, ThriftDataModel.Mission> missionKeyValue in DataModelManager.Instance.DataModel.Missions)
        {
            // A map is reachable if one of its missions has progress, has no prerequisite
            // (UnlockedBy below zero), or has a prerequisite with at least one star. Example: a
            // mission on map 3 unlocked by mission 12 adds map 3 once mission 12 has 1 or more
            // stars.
            if ((profile.MissionProgress.ContainsKey(missionKeyValue.Value.MissionId) || missionKeyValue.Value.UnlockedBy < 0))
            {
                if (!missionIdProgression.Contains(missionKeyValue.Value.MapId))
                {
                    missionIdProgression.Add(missionKeyValue.Value.MapId);
                }
            }
            else if (profile.MissionProgress.ContainsKey(missionKeyValue.Value.UnlockedBy) && profile.MissionProgress[missionKeyValue.Value.UnlockedBy].Stars > 0 && !missionIdProgression.Contains(missionKeyValue.Value.MapId))
            {
                missionIdProgression.Add(missionKeyValue.Value.MapId);
            }
        }

        // Ascending order means next and previous step through maps by id.
        missionIdProgression.Sort();

        // Only logs the problem; execution continues with the list as it is.
        if (missionIdProgression.Count == 0)
        {
            Debug.LogError("Could not find a mission without a prerequisite");
        }

        // Initialize the first map to be shown -- if the user had been on a specific map,
        // use that one, otherwise use the first
        int newMapIndex = 0;
        // Falls back to index 0 when no map was saved or the saved map is not in the list.
        if (PlayerPrefs.HasKey(Constants.PlayerPrefKeys.LastMapVisited))
        {
            int mapId = PlayerPrefs.GetInt(Constants.PlayerPrefKeys.LastMapVisited);

            if (missionIdProgression.Contains(mapId))
            {
                newMapIndex = missionIdProgression.IndexOf(mapId);
            }
        }

        StartCoroutine(LoadInitialLocation(newMapIndex));
    }

    IEnumerator LoadInitialLocation(int newMapIndex)
    {
        bool showMapRewardPopup = false;
        bool newMapUnlocked = false;

        // A mission completion stored in prefs decides whether this entry shows new-map help or
        // the reward popup.
        if (PlayerPrefs.HasKey(Constants.PlayerPrefKeys.MissionComplete))
        {
            int completedMission = PlayerPrefs.GetInt(Constants.PlayerPrefKeys.MissionComplete);

            int completedMapId = DataModelManager.Instance.DataModel.Missions[completedMission].MapId;
            foreach (KeyValuePair<int, ThriftDataModel.Mission> missionKeyValue in DataModelManager.Instance.DataModel.Missions)
            {
                // A completion unlocks a new map when some mission on a different map names it as
                // its prerequisite. The prefs key is removed only in that case.
                if (missionKeyValue.Value.UnlockedBy == completedMission && missionKeyValue.Value.MapId != completedMapId)
                {
                    PlayerPrefs.DeleteKey(Constants.PlayerPrefKeys.MissionComplete);
                    // Counts as newly unlocked only when the completed mission has exactly 1 star.
                    newMapUnlocked = (UserProfileManager.Instance.UserProfile.MissionProgress[completedMission].Stars == 1);
                    break;
                }
            }

            // The popup needs a new map or the final mission, and also exactly 1 star. Example:
            // finishing LastMissionId with 1 star shows it even when no map unlocks.
            showMapRewardPopup = (newMapUnlocked || (DataModelManager.Instance.DataModel.Config.LastMissionId == completedMission))
                && UserProfileManager.Instance.UserProfile.MissionProgress[completedMission].Stars == 1;
        }

        // newMapUnlocked is passed on as showRightButtonHelp for the location selector.
        yield return StartCoroutine(LoadLocation(newMapIndex, newMapUnlocked));

        if (showMapRewardPopup)
        {
            starCountViewController.gameObject.SetActive(true);
            // mapIndex was set by the awaited LoadLocation, so the reward shown is for the map now
            // on screen.
            starCountViewController.RefreshStarCount(missionIdProgression[mapIndex]);
            starCountViewController.ShowProgressPanel();
        }
    }

    IEnumerator LoadMap(int mapId, GameObject g)
    {
        // Swaps the proxy's asset to the map's asset from its bundle and waits for the swap. It
        // then waits one more frame before LoadLocation reads the proxy's Prefab.
        yield return StartCoroutine(g.GetComponent<PrefabProxy>().ChangeAssetCoroutine(DataModelManager.Instance.DataModel.Maps[mapId].MapAsset, DataModelManager.Instance.DataModel.GetMapBundleId(DataModelManager.Instance.DataModel.Maps[mapId]), null, false));
        yield return null;
    }

    void InitializeFromDataModel()
    {
        // Repeated calls do nothing once startup has reported.
        if (initialized)
            return;

        StartupManager.Instance.Callback(delegate()
            {
                initialized = true;
                return;
            }
        );
    }

    public void OnBackButton()
    {
        DeselectMission();
    }

    /// <summary>
    /// Replaces any earlier selection without clearing it first. Toggles are cleared only by
    /// DeselectMission.
    /// </summary>
    public void SelectMission(int missionId)
    {
        selectedMissionId = missionId;

        MissionDetailPanel detailPanel = missionDetailPanel.GetComponent<MissionDetailPanel>();
        detailPanel.panelObj.SetActive(true);
        detailPanel.FillMissionData(missionId);

        HOTween.To(missionDetailPanel, 0.3f, "alpha", 1f);

        // While a mission is selected, the back button targets this object, and OnBackButton
        // deselects the mission.
        backButton.alternateTarget = this.gameObject;
    }

    // Only do anything if a mission is currently selected
    public void DeselectMission()
    {
        if (selectedMissionId < 0)
            return;

        // A little hacky, but want to deselect the mission button too
        UIToggle[] toggles = GetComponentsInChildren<UIToggle>();
        // Clears every UIToggle under this object, not only the button of the selected mission.
        foreach (UIToggle toggle in toggles)
        {
            toggle.value = false;
        }

        selectedMissionId = -1;

        HOTween.To(missionDetailPanel, 0.3f, "alpha", 0f);

        backButton.alternateTarget = null;
    }

    // Takes a missionId and changes the state if necessary
    public void ToggleSelection(int missionId)
    {
        // Choosing the selected mission again deselects it. Any other id switches the selection.
        if (missionId == selectedMissionId)
        {
            DeselectMission();
        }
        else
        {
            SelectMission(missionId);
        }
    }

    public void OnStartMission()
    {
        // Does nothing when no mission is selected. The chosen id goes to character prep in a new
        // scene model.
        if (selectedMissionId >= 0)
        {
            CharacterPrepSceneModel characterPrepSceneDataModel = new CharacterPrepSceneModel();
            characterPrepSceneDataModel.missionId = selectedMissionId;

            SceneTransitionManager.PushToScene(SceneRegistry.Scene.CharacterPrep, characterPrepSceneDataModel, true);
        }
    }

    public void OnNextLocation()
    {
        // The bounds checks keep mapIndex inside missionIdProgression. LoadLocation also drops the
        // request while a load is running.
        if (mapIndex + 1 < missionIdProgression.Count)
        {
			StartCoroutine(LoadLocation(mapIndex + 1));
        }
    }

    public void OnPrevLocation()
    {
        if (mapIndex - 1 >= 0)
        {
			StartCoroutine(LoadLocation(mapIndex - 1));
        }
    }

    public void OnComingSoon()
    {
        StandardPopupDataModel comingSoonPopupDm = StandardPopupDataModel.Ok("업데이트 임박!", "더 많은 컨텐츠가 곧 추가됩니다!", StandardPopupDataModel.StandarPopupType.Normal);
        PopupManager.Show(comingSoonPopupDm);
    }

    void RefreshStarCountViewController()
    {
        // The star count shows only once the map's last mission is complete, and its progress
        // panel stays hidden.
        if (PlayerInventory.LastMissionCompleteOnMap(missionIdProgression[mapIndex]))
        {
            starCountViewController.gameObject.SetActive(true);
            starCountViewController.RefreshStarCount(missionIdProgression[mapIndex]);
            starCountViewController.HideProgressPanel();
        }
        else
        {
            starCountViewController.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Loads the map at index and slides it in. It blocks input, plays any first-time cinematic,
    /// sets mapIndex, unpacks the map through a proxy, restores the saved scroll x, slides in from
    /// the side of travel, destroys the old map, then updates the selector and saves the map id. A
    /// request for the current index or made during a load is dropped.
    /// </summary>
    IEnumerator LoadLocation(int index, bool showRightButtonHelp = false)
    {
        if (index != mapIndex && !isMapLoading)
        {
            isMapLoading = true;
            screenBlocker.SetActive(true);
            yield return StartCoroutine(CheckForCinematicAndPlay(missionIdProgression[index]));

            GameObject prevLocation = locationObject;

            // Read before mapIndex changes: moving to a higher index slides the new map in from
            // the right.
            int transitionDir = index > mapIndex ? 1 : -1;
            mapIndex = index;
            RefreshStarCountViewController();

            // A fresh copy of the loader proxy loads the map, leaving mapLoader itself untouched.
            GameObject proxyObject = (GameObject)Instantiate(mapLoader.gameObject);
            proxyObject.transform.parent = locationParent.transform;
            proxyObject.transform.localScale = Vector3.one;

            yield return StartCoroutine(LoadMap(missionIdProgression[mapIndex], proxyObject));

            // The loaded prefab is reparented before the proxy is destroyed, so it is not
            // destroyed along with the proxy.
            locationObject = proxyObject.GetComponent<PrefabProxy>().Prefab;
            locationObject.transform.parent = locationParent.transform;
            locationObject.transform.localScale = Vector3.one;
            locationObject.transform.localPosition = Vector3.zero;
            locationObject.transform.localRotation = Quaternion.identity;

            Destroy(proxyObject);

            // Each NGUI rect is told that its parent changed, because the prefab was moved to a
            // new hierarchy.
            UIRect[] rects = locationObject.GetComponentsInChildren<UIRect>();
            foreach (UIRect rect in rects)
            {
                rect.ParentHasChanged();
            }

            locationObject.GetComponent<MissionLocation>().CreateHotSpots(missionButtonCreatorPrefab, missionIdProgression[mapIndex]);
            scrollView = locationObject.GetComponentInChildren<UIScrollView>();
            // Each drag end saves this map's scroll x, and the next load of the map restores it.
            scrollView.onDragFinished = OnDragFinished;

            // The default is the scroll view's current position. A saved value replaces only x.
            Vector3 transOffset = scrollView.transform.position;

            // Per-map key: the base key, an underscore and the map id.
            if (PlayerPrefs.HasKey(Constants.PlayerPrefKeys.MissionSelectLastMapSeen + "_" + missionIdProgression[mapIndex].ToString()))
            {
                transOffset.x = PlayerPrefs.GetFloat(Constants.PlayerPrefKeys.MissionSelectLastMapSeen + "_" + missionIdProgression[mapIndex].ToString());
            }

            if (prevLocation != null)
            {
                UIPanel[] allPanels = prevLocation.GetComponentsInChildren<UIPanel>();

                foreach (UIPanel panel in allPanels)
                {
                    // Lowers the old map's panels by 20 depth, so the incoming map draws above it
                    // during the slide.
                    panel.depth -= 20;
                }

                transitionGlow.gameObject.SetActive(true);
                transitionGlow.transform.position = transitionDir < 0 ? leftTransitionPos.position : rightTransitionPos.position;

                //start position
                Vector3[] worldBackgroundCorners = locationObject.GetComponent<MissionLocation>().background.GetComponent<UIWidget>().worldCorners;
                Vector3 start = transOffset;
                // Going back, the new map starts at the left marker minus the background width
                // (corner 3 x minus corner 1 x), so its right edge begins at the marker. Going
                // forward, it starts at the right marker.
                start.x = transitionDir < 0 ? leftTransitionPos.position.x - (worldBackgroundCorners[3].x - worldBackgroundCorners[1].x) : rightTransitionPos.position.x;

                //end position
                Vector3 end = transOffset;

                // Duration is distance over speed. Example: 600 units at a speed of 1200 take 0.5
                // s.
                float totalTime = Vector3.Distance(start, end) / transitionSpeed;
                float tt = 0;
                // tt can pass totalTime on the last frame, but Vector3.Lerp clamps, so the view
                // ends exactly at end.
                while (tt <= totalTime)
                {
                    tt += Time.deltaTime;
                    scrollView.transform.position = Vector3.Lerp(start, end, tt / totalTime);
                    // The glow moves by transitionSpeed per second in the direction the map
                    // travels.
                    transitionGlow.transform.position -= new Vector3(transitionDir * transitionSpeed * Time.deltaTime, 0, 0);

                    yield return null;
                }

                transitionGlow.gameObject.SetActive(false);
                // Detached and deactivated so it leaves the scene at once, because Destroy only
                // takes effect at the end of the frame.
                prevLocation.transform.parent = null;
                prevLocation.SetActive(false);
                Destroy(prevLocation);
                prevLocation = null;
            }
            else
            {
                // With no previous map, the view snaps to the saved or default position without a
                // slide.
                scrollView.transform.position = transOffset;
            }

            bool isComingSoon = false;
            // Coming soon applies only on the last mission's map, and only once that mission has a
            // star.
            if (UserProfileManager.Instance.UserProfile.MissionProgress.ContainsKey(lastMission.MissionId))
            {
                isComingSoon = UserProfileManager.Instance.UserProfile.MissionProgress[lastMission.MissionId].Stars > 0;
                isComingSoon &= lastMission.MapId == missionIdProgression[mapIndex];
            }

            // Flags passed in order: first map, last map, coming soon, and help on the right
            // button.
            missionLocationSelector.SetLocationInfo(missionIdProgression[mapIndex], mapIndex == 0, mapIndex == missionIdProgression.Count - 1, isComingSoon, showRightButtonHelp);

            // Clears any selection left from the previous map, then records this map id as the
            // last one visited.
            DeselectMission();
            PlayerPrefs.SetInt(Constants.PlayerPrefKeys.LastMapVisited, missionIdProgression[mapIndex]);
            screenBlocker.SetActive(false);
            isMapLoading = false;
        }
    }

    public void OnDragFinished()
    {
        // Stores the scroll view's world x under the per-map key that LoadLocation reads back.
        PlayerPrefs.SetFloat(Constants.PlayerPrefKeys.MissionSelectLastMapSeen + "_" + missionIdProgression[mapIndex].ToString(), scrollView.transform.position.x);
    }

    public void OnCloseMission()
    {
        DeselectMission();
    }

    IEnumerator CheckForCinematicAndPlay(int mapId)
    {
        // A cinematic id of 0 or less, or one missing from Cinematics, skips playback.
        int cinematicId = DataModelManager.Instance.DataModel.Maps[mapId].CinematicId;

        if (cinematicId > 0 && DataModelManager.Instance.DataModel.Cinematics.ContainsKey(cinematicId))
        {
            //has the user seen this cinematic?
            string prefKey = Constants.PlayerPrefKeys.ViewedCinematic + mapId + cinematicId;
            // The key joins the base key, the map id and the cinematic id as text. It is set to 1
            // before playback, so the cinematic plays only once.
            if (PlayerPrefs.GetInt(prefKey, 0) == 0)
            {
                PrefabProxy proxy = (Instantiate(mapLoader.gameObject) as GameObject).GetComponent<PrefabProxy>();
                proxy.transform.parent = cinematicParent;
                proxy.transform.localPosition = Vector3.one;
                proxy.transform.localScale = Vector3.one;

                // HUD audio is stopped during the cinematic and restarted afterwards, but only
                // when a HUD is found among the children.
                TopHUDController hud = GetComponentInChildren<TopHUDController>();
                if (hud != null)
                {
                    hud.StopAudio();
                }

                isCinematicPlaying = true;
                PlayerPrefs.SetInt(prefKey, 1);
                yield return StartCoroutine(CinematicController.LoadAndPlay(proxy, cinematicId));
                if (hud != null)
                {
                    hud.PlayAudio();
                }
                isCinematicPlaying = false;
                Destroy(proxy.gameObject);
            }
        }

        // Queued handlers fire on every call, whether or not a cinematic played, and are then
        // cleared so each runs once.
        yield return null;

        if (OnCinematicComplete != null)
        {
            OnCinematicComplete();
        }

        OnCinematicComplete = null;
    }
}
