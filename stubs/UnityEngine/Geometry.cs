// Stand-in for the Unity engine (UnityEngine): Rect, Bounds and Matrix4x4.
namespace UnityEngine
{
	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Bounds
	{
		public Vector3 center;
	}

	public struct Matrix4x4
	{
		Vector4 column0;
		Vector4 column1;
		Vector4 column2;
		Vector4 column3;

		public Vector4 GetColumn(int i)
		{
			// Indexes past 2 give column3 here, while Unity throws outside 0 to 3.
			return i == 0 ? column0 : (i == 1 ? column1 : (i == 2 ? column2 : column3));
		}
	}
}
