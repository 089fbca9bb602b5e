/*
 * Each frame sets a perspective camera's vertical field of view to fov divided by aspect, e.g.
 * 67.5 at aspect 1.5 gives 45.
 */
using UnityEngine;

[AddComponentMenu("Galdeza/HorizontalFOV")]
[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class HorizontalFOV : MonoBehaviour
{
	public float fov = 67.5f;
	protected Camera mCam;
	
	void Awake()
	{
		mCam = GetComponent<Camera>();
	}

	void Update()
	{
		if (mCam.isOrthoGraphic) return;

		mCam.fieldOfView = fov / mCam.aspect;
	}
}
