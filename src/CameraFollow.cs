/*
 * Camera component for CameraMode.Follow, using inherited base behavior only.
 */
using UnityEngine;

public class CameraFollow : CameraModeInterface {
}
