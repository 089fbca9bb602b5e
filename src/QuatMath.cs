/*
 * Builds a rotation facing forward, with its up axis set to the cross product of forward and
 * direction.
 */
using UnityEngine;

public static class QuatMath
{
	public static Quaternion RotateToVector( Vector3 direction, Vector3 forward ) {
		return Quaternion.LookRotation( forward, Vector3.Cross( forward, direction ) );
	}
	public static Quaternion RotateToVector( Vector3 direction ) {
		return RotateToVector( direction, Vector3.forward );
	}
}
