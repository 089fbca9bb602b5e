/*
 * Camera component for CameraMode.JumpDown, using inherited base behavior only.
 */
using UnityEngine;

public class CameraJumpDown : CameraModeInterface {
}
