// Stand-in for the Unity engine (UnityEngine): Time, advanced by the frame loop (Engine).
using System.Diagnostics;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// This counts from the first use of Time, not from startup as in Unity.
		/// </summary>
		internal static Stopwatch clock = Stopwatch.StartNew();
		internal static float frameDeltaTime;
		internal static bool inFixedUpdate;

		public static float time { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		internal static float fixedTime;
		public static float unscaledDeltaTime { get; internal set; }
		internal static int frameCount;
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static float deltaTime
		{
			get { return inFixedUpdate ? fixedDeltaTime : frameDeltaTime; }
		}

		public static float realtimeSinceStartup
		{
			get { return (float)clock.Elapsed.TotalSeconds; }
		}
	}
}
