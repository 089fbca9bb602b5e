// Stand-in for the fractured-mesh plugin's FracturedObject: nothing renders, so Explode throws no pieces.
using UnityEngine;

public class FracturedObject : MonoBehaviour
{
	public void Explode(Vector3 position, float force)
	{
	}
}
