// Stand-in for the Unity engine (UnityEngine): Application, the player's folders, platform, levels and log callback.
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		internal static LogCallback logCallback;

		public static int targetFrameRate = -1;

		// The game is an Android build.
		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.Android; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static string persistentDataPath
		{
			get { return Folder("persistent"); }
		}

		public static string streamingAssetsPath
		{
			get { return Folder("streaming"); }
		}

		static string Folder(string name)
		{
			string path = Path.Combine(Engine.DataFolder, name);
			Directory.CreateDirectory(path);
			return path.TrimEnd(Path.DirectorySeparatorChar);
		}

		public static NetworkReachability internetReachability
		{
			get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		public static string loadedLevelName { get; internal set; } = "";

		// Scenes are not written: a level load completes at once and adds no objects.
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
		{
			return new AsyncOperation();
		}

		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL: " + url);
		}

		public static void Quit()
		{
			Debug.Log("Application.Quit");
		}

		public static void RegisterLogCallback(LogCallback handler)
		{
			logCallback = handler;
		}
	}
}
