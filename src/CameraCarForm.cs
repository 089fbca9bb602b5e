/*
 * Camera component for CameraMode.CarFollow, using inherited base behavior only.
 */
using UnityEngine;

public class CameraCarForm : CameraModeInterface {
}
