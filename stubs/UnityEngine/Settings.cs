// Stand-in for the Unity engine (UnityEngine): the player's settings (Screen, QualitySettings, RenderSettings, lightmaps), Resources and Profiler.
namespace UnityEngine
{
	public enum ScreenOrientation
	{
		Unknown = 0,
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		Landscape = 3,
		LandscapeRight = 4,
		AutoRotation = 5
	}

	public enum FogMode
	{
		Linear = 1,
		Exponential = 2,
		ExponentialSquared = 3
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed numbers that any code may write; Unity's width and height are read-only and report
		/// the real screen.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
		public static ScreenOrientation orientation = ScreenOrientation.Landscape;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class QualitySettings
	{
		static int level = 3;

		public static string[] names
		{
			// Six fixed names and a start at level 3; in Unity both come from the project's
			// quality settings.
			get { return new string[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; }
		}

		public static int GetQualityLevel()
		{
			return level;
		}

		public static void SetQualityLevel(int index)
		{
			SetQualityLevel(index, true);
		}

		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			level = Mathf.Clamp(index, 0, names.Length - 1);
		}

		public static void IncreaseLevel()
		{
			IncreaseLevel(false);
		}

		public static void IncreaseLevel(bool applyExpensiveChanges)
		{
			SetQualityLevel(level + 1);
		}

		public static void DecreaseLevel()
		{
			SetQualityLevel(level - 1);
		}
	}

	public static class RenderSettings
	{
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
		public static bool fog;
		public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		public static FogMode fogMode = FogMode.ExponentialSquared;
		public static float fogDensity = 0.01f;
		public static float fogStartDistance;
		public static float fogEndDistance = 300f;
	}

	public sealed class LightmapData
	{
		public Texture2D lightmapFar;
	}

	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps = new LightmapData[0];
	}

	public static class Resources
	{
		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}
	}

	public static class Profiler
	{
		public static uint GetTotalAllocatedMemory()
		{
			return (uint)System.GC.GetTotalMemory(false);
		}
	}
}
