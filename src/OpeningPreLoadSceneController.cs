/*
 * Shows the asset preloader's progress on a label while startup runs, then moves on to the opening
 * cinematic scene. Awake starts a coroutine that waits for each preload stage in a fixed order. It
 * also registers a startup callback that pushes the next scene as soon as startup finishes,
 * however far the label has got.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OpeningPreLoadSceneController : GameSceneController<OpeningPreLoadSceneModel>
{
    public UILabel downloadLabel;

    public override void Awake()
    {
        base.Awake();

        // Start polling the downloads
        StartCoroutine(PollPreloader());

        //when we know the downloads are complete we want to start the next scene
        StartupManager.Instance.Callback(delegate()
        {
            // too important to let this get dropped, no matter if the user exits?
            if (this == null)
                return;

            OpeningCinematicSceneModel model = new OpeningCinematicSceneModel();
            SceneTransitionManager.PushToScene(SceneRegistry.Scene.OpeningCinematic, model);
            return;
        }
        );
    }

    /// <summary>
    /// Stages are awaited in order. The label shows the text for the stage being waited on, then a
    /// final message once all are done.
    /// </summary>
    IEnumerator PollPreloader()
    {
        yield return StartCoroutine(WaitForDownloadStatus(TF2AssetBundlePreLoader.TF2AssetPreLoadStatus.Started, "로딩 중..."));
        yield return StartCoroutine(WaitForDownloadStatus(TF2AssetBundlePreLoader.TF2AssetPreLoadStatus.DoneCharacters, "공간 전이 중: 캐릭터"));
        yield return StartCoroutine(WaitForDownloadStatus(TF2AssetBundlePreLoader.TF2AssetPreLoadStatus.DoneMelee, "공간 전이 중: 격투 무기류"));
        yield return StartCoroutine(WaitForDownloadStatus(TF2AssetBundlePreLoader.TF2AssetPreLoadStatus.DoneRanged, "공간 전이 중: 사격 무기류"));
        yield return StartCoroutine(WaitForDownloadStatus(TF2AssetBundlePreLoader.TF2AssetPreLoadStatus.DoneTech, "공간 전이 중: 강화 기술"));
        yield return StartCoroutine(WaitForDownloadStatus(TF2AssetBundlePreLoader.TF2AssetPreLoadStatus.DoneDefaultGear, "공간 전이 중: 강화 장비류"));
        yield return StartCoroutine(WaitForDownloadStatus(TF2AssetBundlePreLoader.TF2AssetPreLoadStatus.DoneMission, "임무 확인 중"));
        
        downloadLabel.text = "데이터 전송 완료!";
    }

    IEnumerator WaitForDownloadStatus(TF2AssetBundlePreLoader.TF2AssetPreLoadStatus status, string stringToDisplay)
    {
        downloadLabel.text = stringToDisplay;

        while (!TF2AssetBundlePreLoader.Instance.IsAssetPreLoaded(status))
            yield return null;
    }
}
