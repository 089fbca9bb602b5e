/*
 * Makes this camera match referenceCamera's field of view and clip planes. Each LateUpdate starts
 * a coroutine that waits for the end of the frame, so values other scripts set during late update
 * that frame are picked up. It logs a warning each frame while no reference is set.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (Camera))]
public class CameraSettingsCopier : MonoBehaviour {

    public Camera referenceCamera;
    private Camera myCamera;

    void Awake()
    {
        myCamera = GetComponent<Camera>();
    }

    void LateUpdate()
    {
        // A new coroutine starts every frame, and each finishes at the end of that same frame.
        StartCoroutine(CopySettings());
    }

    IEnumerator CopySettings()
    {
        yield return new WaitForEndOfFrame();

        if (referenceCamera)
        {
            myCamera.fieldOfView = referenceCamera.fieldOfView;
            myCamera.nearClipPlane = referenceCamera.nearClipPlane;
            myCamera.farClipPlane = referenceCamera.farClipPlane;
        }
        else
        {
            Debug.LogWarning("No reference camera provided!");
        }
    }
}
