/*
 * Moves this object after each frame to follow a target plus an offset, easing each unlocked axis
 * with SmoothDamp; locked axes keep their current value.
 */
using UnityEngine;

public class DollyFollow : MonoBehaviour 
{
	public Transform target;
	
	public float timeToPositionTarget;

	public Vector3 targetOffset;

	public bool lockX;
	public bool lockY;
	public bool lockZ;

	private Vector3 lastTargetPosition;
	private Vector3 velocity;

	private void Start () 
	{
		lastTargetPosition = target.position;

		Vector3 targetPosition = target.position + targetOffset;
		float newX = lockX ? transform.position.x : targetPosition.x;
		float newY = lockY ? transform.position.y : targetPosition.y;
		float newZ = lockZ ? transform.position.z : targetPosition.z;

		transform.position = new Vector3(newX, newY, newZ);
	}
	
	private void LateUpdate()
	{
		Vector3 targetVector = target.position - lastTargetPosition;

		Vector3 targetPosition = target.position + targetOffset;
		// Shifting this object by the target's movement since the last frame keeps it from lagging
		// behind a moving target. SmoothDamp then only eases out the remaining gap to the offset
		// position, using the per-axis velocity kept between frames.
		Vector3 estimatedTargetPosition = transform.position + targetVector;

		float newX = lockX ? transform.position.x : Mathf.SmoothDamp(estimatedTargetPosition.x, targetPosition.x, ref velocity.x, timeToPositionTarget);
		float newY = lockY ? transform.position.y : Mathf.SmoothDamp(estimatedTargetPosition.y, targetPosition.y, ref velocity.y, timeToPositionTarget);
		float newZ = lockZ ? transform.position.z : Mathf.SmoothDamp(estimatedTargetPosition.z, targetPosition.z, ref velocity.z, timeToPositionTarget);

		transform.position = new Vector3(newX, newY, newZ);

		lastTargetPosition = target.position;
	}
}
