/*
 * Wraps SceneTransitionManager navigation and records two public static scene fields, otherScene
 * and destScene, that transitions such as SceneTransitionRotateSpecific read during the move. It
 * also builds the low-credits popup and jumps to the store scene.
 */
using UnityEngine;
using System.Collections.Generic;

public static class SceneTransitionManagerHelper {
    public static SceneRegistry.Scene otherScene;
    public static SceneRegistry.Scene destScene;

    public static void PushToScene(SceneRegistry.Scene scene, SceneModel sceneDM = null, bool keepOnHistory = true) {
        // Both fields name the target, so a push looks the same whichever field a transition
        // reads.
        otherScene = destScene = scene;
        SceneTransitionManager.PushToScene(scene, sceneDM, keepOnHistory);
    }

    public static bool PopScene() {
        List<SceneRegistry.Scene> navStack = SceneTransitionManager.GetNavigationStack();
        // Resetting first means a stack of zero or one entries leaves Invalid rather than the
        // previous move's scenes; a single entry sets only otherScene.
        destScene = otherScene = SceneRegistry.Scene.Invalid;
        if (navStack.Count > 0) otherScene = navStack[0];
        if (navStack.Count > 1) destScene = navStack[1];
        return SceneTransitionManager.PopScene();
    }

    public static void LowCreditsPopup(string title, string message, string leftLabel = null, System.Action leftAction = null, string rightLabel = "확인", System.Action rightAction = null) {
        PopupManager.Show(new LowCreditsSceneModel() {
            scene = SceneRegistry.Scene.LowCreditScene,
            title = title,
            message = message,
            leftLabel = leftLabel, rightLabel = rightLabel,
            leftAction = leftAction, rightAction = rightAction
        });
    }

    public static void GotoStore() {
        // Closes every popup before pushing StoreGacha with keepOnHistory false.
        PopupManager.HideAllPopups();

        StoreGachaSceneModel sceneModel = new StoreGachaSceneModel();
        PushToScene(SceneRegistry.Scene.StoreGacha, sceneModel, false);      
    }
}
