/*
 * Moves the shared turntable camera to a named location of the current character turntable, offset
 * so the character appears where characterLocation sits on the UI camera's screen. Refresh and
 * RefreshForNextScene defer the work one frame through LateRefresh. RefreshCamera then finds the
 * CharacterTurntableController through PersistentSceneObjects, registers this controller with it
 * and tweens the camera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class SceneTurntableController : MonoBehaviour
{
	public TurntableCameraLocationId turntableCameraLocation = TurntableCameraLocationId.Invalid;
	public GameObject characterLocation = null;
	public Camera uiCamera = null;

	public void RefreshForNextScene(TurntableCameraLocationId camLocationId)
	{
		StartCoroutine(LateRefresh(camLocationId));
	}

	public void Refresh()
	{
		StartCoroutine(LateRefresh(turntableCameraLocation));
	}

	void RefreshCamera(TurntableCameraLocationId camLocationId)
	{
		CharacterTurntableController turntableController = GetComponent<PersistentSceneObjects>().GetPersistentObjectComponent<CharacterTurntableController>();
		if (turntableController != null)
		{
			turntableController.SetSceneCameraController(this);

			if (turntableController.CurrentCharacterTurntableInstance != null)
			{
				// Fallback pose, used when the turntable instance has no camera location with this
				// id.
				Vector3 turntableCamLocation = new Vector3(0.0f, 2.74f, -9.81f);
				Quaternion turntableCamRotation = Quaternion.identity;
				
				Camera turnTableCam = turntableController.TurntableCamera;
				
				// Set camera location and rotation from the current turntable instance
				foreach(TurntableCameraLocation cameraLocation in turntableController.CurrentCharacterTurntableInstance.cameraLocations)
				{
					if (cameraLocation.locationId == camLocationId)
					{
						Debug.Log("Camera Location: " + cameraLocation.locationId);
						turntableCamLocation = cameraLocation.locationObject.transform.position;
						turntableCamRotation = cameraLocation.locationObject.transform.rotation;
						break;
					}
				}

				Vector3 objectWorldScreenPos = uiCamera.WorldToScreenPoint(characterLocation.transform.position);
				
				// store old camera transform
				Vector3 oldCamTransform = turnTableCam.transform.position;
				Quaternion oldCamRotation = turnTableCam.transform.rotation;
				
				// set up new camera transform					
				turnTableCam.transform.position = turntableCamLocation;
				turnTableCam.transform.rotation = turntableCamRotation;
				
				// The depth is the target position's distance from the world origin.
				Vector3 screenPoint = new Vector3(turnTableCam.pixelWidth * 0.5f, turnTableCam.pixelHeight * 0.5f, turntableCamLocation.magnitude);
				
				Vector3 camOffset = turnTableCam.ScreenToWorldPoint(screenPoint);
				
				objectWorldScreenPos.z = screenPoint.z;
				
				// Shifting the camera by the center point minus the character-position point makes
				// the world point at screen center appear where characterLocation sits on the UI
				// camera's screen.
				turntableCamLocation += camOffset - turnTableCam.ScreenToWorldPoint(objectWorldScreenPos);
				
				// restore old transform
				turnTableCam.transform.position = oldCamTransform;
				turnTableCam.transform.rotation = oldCamRotation;
				
				// Both tweens run for 0.5 seconds toward the adjusted pose.
				HOTween.To(turnTableCam.transform, 0.5f, "position", turntableCamLocation);
				HOTween.To(turnTableCam.transform, 0.5f, "rotation", turntableCamRotation);
			}
		}
	}

	IEnumerator LateRefresh(TurntableCameraLocationId turntableCamLocation)
	{
		// Defers the refresh to the next frame.
		yield return null;

		RefreshCamera (turntableCamLocation);
	}
}
