using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The engine stand-in is one world per process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestSetup
{
	// Before any test touches PlayerPrefs or the cache: a fresh data folder for this run.
	[ModuleInitializer]
	internal static void Init()
	{
		string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Environment.ProcessId);
		if (Directory.Exists(folder))
			Directory.Delete(folder, true);
		Engine.DataFolder = folder;
	}
}
