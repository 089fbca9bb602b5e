/*
 * A scene controller type that adds nothing to SceneControllerBase, so all of its behavior is
 * inherited.
 */
using UnityEngine;

public class SecondarySceneController : SceneControllerBase
{
}
