/*
 * Camera component for CameraMode.DashFollow, using inherited base behavior only.
 */
using UnityEngine;

public class CameraDash : CameraModeInterface {
}
