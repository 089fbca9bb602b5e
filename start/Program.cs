// The start program: does the Unity player's part for the first scene and no more.
// usage: Start [game server URL] [data folder]
using System;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		AppConfig.gameServer = args.Length > 0 ? args[0] : "http://127.0.0.1:8080";
		Engine.DataFolder = Path.GetFullPath(args.Length > 1 ? args[1] : "data");

		// The first scene holds one object with InitializationManager; its Awake creates StartupManager.
		GameObject first = new GameObject("InitializationManager");
		first.AddComponent<InitializationManager>();
		Singleton<StartupManager>.Instance.Callback(() => Debug.Log("StartupManager finished: owned assets preloaded, start callbacks run"));

		bool stopped = false;
		Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stopped = true; };
		while (!stopped)
		{
			Engine.Frame();
			Thread.Sleep(1000 / 60);
		}
	}
}
