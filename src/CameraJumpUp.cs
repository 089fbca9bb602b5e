/*
 * Camera component for CameraMode.JumpUp, using inherited base behavior only.
 */
using UnityEngine;

public class CameraJumpUp : CameraModeInterface {
}
