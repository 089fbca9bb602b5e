/*
 * Camera component for CameraMode.DyingFollow, using inherited base behavior only.
 */
using UnityEngine;

public class CameraDying : CameraModeInterface {
}
