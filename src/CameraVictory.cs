using UnityEngine;

/// <summary>
/// Victory camera; uses the base TransitionIn behavior with its own inspector settings.
/// </summary>
public class CameraVictory : CameraModeInterface {
}
