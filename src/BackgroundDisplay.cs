/*
 * Keeps one shared background object, created on first use from SharedUIGlobals.defaultBackground
 * and kept across scene loads. Show fades it in, ShowImmediate only creates or reactivates it
 * through Make, Hide fades alpha to 0 over 0.3 seconds and then deactivates it, and HideImmediate
 * deactivates it at once.
 */
using UnityEngine;

public static class BackgroundDisplay {
    private static GameObject content = null;

    public static void Show() {
        if(Make() == null) {
            return;
        }
        TweenAlpha.Begin(content, 0.3f, 1);
    }

    public static void ShowImmediate() {
        Make();
    }

    public static void Hide() {
        if(content == null) {
            return;
        }
        var twee = TweenAlpha.Begin(content, 0.3f, 0);
        EventDelegate.Add(twee.onFinished, () => {
            HideImmediate();
        }, true);
    }

    public static void HideImmediate() {
        if(content == null) {
            return;
        }
        content.SetActive(false);
    }

    /// <summary>
    /// Returns null and leaves content unset when no SharedUIGlobals exists or it has no
    /// background, so a later call can try again.
    /// </summary>
    private static GameObject Make() {
        if(content != null) {
            content.SetActive(true);
            return content;
        }

        SharedUIGlobals sharedUIGlobals = PerSceneSingleton<SharedUIGlobals>.FindInstance();
        if(sharedUIGlobals == null) {
            return null;
        }
        if(sharedUIGlobals.defaultBackground == null) {
            return null;
        }
        content = GameObject.Instantiate(sharedUIGlobals.defaultBackground) as GameObject;
        if(content == null) {
            return null;
        }
        GameObject.DontDestroyOnLoad(content);
        return content;
    }
}
