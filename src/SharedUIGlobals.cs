/*
 * Per-scene singleton that holds shared UI assets; BackgroundDisplay instantiates its default
 * background.
 */
using UnityEngine;

public class SharedUIGlobals : PerSceneSingleton<SharedUIGlobals>
{
    public AudioClip defaultButtonPressSound;
	public GameObject defaultBackground;
}
