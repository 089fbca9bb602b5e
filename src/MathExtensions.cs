/*
 * Reads the position (column 3) and rotation (forward column 2, up column 1) from a transform
 * matrix.
 */
using UnityEngine;

public static class MathExtensions
{
	public static Vector3 Position( this Matrix4x4 src ) {
		return src.GetColumn( 3 );
	}
	public static Quaternion Rotation( this Matrix4x4 src ) {
		return Quaternion.LookRotation( src.GetColumn( 2 ), src.GetColumn( 1 ) );
	}
}
