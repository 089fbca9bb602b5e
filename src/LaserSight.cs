/*
 * Stretches this object along its local forward axis each physics step, to the nearest hit within
 * maxBeamLength on the chosen layers.
 */
using UnityEngine;
using static Constants;

public class LaserSight : MonoBehaviour
{
	public float maxBeamLength = 150;
	private int layerMask = LayerMasks.Player | LayerMasks.Enemy | LayerMasks.Obstacle | LayerMasks.ObstacleTumble;
	
	public void SetLayerMask(int layerMask_)
	{
		layerMask = layerMask_;
	}
	
	private void FixedUpdate()
	{
		float beamLength = maxBeamLength;
		RaycastHit hit;
		Vector3 beamDir = transform.TransformDirection(Vector3.forward);
		Debug.DrawRay(transform.position, beamDir * maxBeamLength, Color.red, Time.deltaTime, true);
		if (Physics.Raycast(transform.position, beamDir, out hit, maxBeamLength, layerMask))
		{
			beamLength = hit.distance;
		}
		// Sets the z scale to beamLength, or to maxBeamLength when nothing is hit.
		transform.localScale += new Vector3(0, 0, -transform.localScale.z + beamLength);
	}
}
