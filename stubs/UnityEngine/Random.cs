// Stand-in for the Unity engine (UnityEngine): the random number source.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random source = new System.Random();

		public static float value { get { return (float)source.NextDouble(); } }

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v;
				do
				{
					v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
				}
				while (v.sqrMagnitude > 1f);
				return v;
			}
		}

		// Both ends can come out.
		public static float Range(float min, float max)
		{
			return min + (max - min) * (float)source.NextDouble();
		}

		// max is left out, unless it is not above min.
		public static int Range(int min, int max)
		{
			return max <= min ? min : source.Next(min, max);
		}
	}
}
