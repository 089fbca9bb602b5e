/*
 * Eases this object toward a fixed rotation, optionally keeping its starting yaw.
 */
using UnityEngine;

public class RotateTo : MonoBehaviour
{
	public Vector3 destRotation;
    public float degreesPerSecond;
	public bool inheritY;
	
	private Quaternion destQuat;
	
	
	private void Start()
	{
		if (inheritY)
		{
			Vector3 origRotation = transform.rotation.eulerAngles;
			destRotation.y = origRotation.y;
		}
		
		destQuat = Quaternion.Euler(destRotation); 
	}
	
	private void Update()
	{
		// The factor is a fraction per frame, not degrees: 2 at 60 fps closes about 3% of the
		// remaining angle.
		transform.rotation = Quaternion.Slerp(transform.rotation, destQuat, Time.deltaTime * degreesPerSecond);
	}
}
