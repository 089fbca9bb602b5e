using System;

/// <summary>
/// The game's log. A message is formatted only when arguments are given, so text holding braces
/// can be logged as is. Every call writes through UnityEngine.Debug under one lock, so worker
/// threads may log too.
/// </summary>
public static class Log
{
	private static readonly object logLock = new object();

	public static void Debug(string format, params object[] args)
	{
		Write(UnityEngine.Debug.Log, format, args);
	}

	/// <summary>
	/// The line is tagged with the name of T, e.g. "[SimulateTap] Waiting 2s before tap".
	/// </summary>
	public static void Debug<T>(string format, params object[] args)
	{
		Write(UnityEngine.Debug.Log, "[" + typeof(T).Name + "] " + format, args);
	}

	public static void Info(string format, params object[] args)
	{
		Write(UnityEngine.Debug.Log, format, args);
	}

	public static void Warning(string format, params object[] args)
	{
		Write(UnityEngine.Debug.LogWarning, format, args);
	}

	/// <summary>
	/// Also offered to MajorErrorManager as a verbose error, for its handlers to show.
	/// </summary>
	public static void Error(string format, params object[] args)
	{
		string message = Write(UnityEngine.Debug.LogError, format, args);
		MajorErrorManager.Show(MajorErrorManager.Situation.Verbose, MajorErrorManager.CoreCode.LogError.ToString(), message);
	}

	private static string Write(Action<object> sink, string format, object[] args)
	{
		string message = (args != null && args.Length > 0) ? string.Format(format, args) : format;
		lock (logLock)
		{
			sink(message);
		}
		return message;
	}
}
