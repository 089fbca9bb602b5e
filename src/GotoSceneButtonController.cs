/*
 * Pushes the configured scene onto the scene stack when clicked.
 */
using UnityEngine;

public class GotoSceneButtonController : MonoBehaviour
{
	public SceneRegistry.Scene scene;

	void OnClick()
	{
		SceneTransitionManager.PushToScene( scene );
	}
}
