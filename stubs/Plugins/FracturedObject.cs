// Stand-in for the fractured-mesh plugin's FracturedObject: keeps where and how hard it was exploded.
using UnityEngine;

public class FracturedObject : MonoBehaviour
{
	public bool exploded;
	public Vector3 explosionPosition;
	public float explosionForce;

	public void Explode(Vector3 position, float force)
	{
		exploded = true;
		explosionPosition = position;
		explosionForce = force;
	}
}
