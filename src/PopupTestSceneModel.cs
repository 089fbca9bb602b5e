/*
 * Empty scene model that the popup test controller is typed on.
 */
using UnityEngine;

public class PopupTestSceneModel : SceneModel
{
}
