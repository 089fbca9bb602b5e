/*
 * Camera component for CameraMode.JumpHover, using inherited base behavior only.
 */
using UnityEngine;

public class CameraJumpHover : CameraModeInterface {
}
