// Stand-in for the Unity engine (UnityEngine): the 4D vector (matrix columns, clip regions).
namespace UnityEngine
{
	public struct Vector4
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public static implicit operator Vector3(Vector4 v) { return new Vector3(v.x, v.y, v.z); }
	}
}
