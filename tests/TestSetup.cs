using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The engine stand-in is one world per process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestSetup
{
	public static ServerStandIn.Server Server;

	// Before any test touches PlayerPrefs, the cache or StartupManager: a fresh data folder for this run,
	// and the game server stand-in in-process on a free port (its data file is copied beside the tests).
	[ModuleInitializer]
	internal static void Init()
	{
		string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
		if (Directory.Exists(folder))
			Directory.Delete(folder, true);
		Engine.DataFolder = folder;
		Server = new ServerStandIn.Server(0, Path.Combine(AppContext.BaseDirectory, "data.json"));
		Server.Start();
		AppConfig.gameServer = Server.Url;
	}
}
