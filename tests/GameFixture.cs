using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Boots the game as the start program does, once per run, against the game server stand-in that TestSetup starts:
/// the first scene's InitializationManager, frames until StartupManager runs its start callbacks.
/// </summary>
public class GameFixture
{
	public static ServerStandIn.Server Server;

	public GameFixture()
	{
		if (Server != null)
			return;
		Server = TestSetup.Server;
		GameObject first = new GameObject("InitializationManager");
		first.AddComponent<InitializationManager>();
		bool started = false;
		// A test that ran before may have made StartupManager and held it back.
		Singleton<StartupManager>.Instance.enabled = true;
		Engine.RunFrames(1);
		Singleton<StartupManager>.Instance.Callback(() => started = true);
		Assert.True(Engine.RunUntil(() => started, 60f), "StartupManager did not finish");
	}

	/// <summary>Runs frames until the callback has set the value.</summary>
	public static T Wait<T>(Func<T> value, float seconds = 20f) where T : class
	{
		Assert.True(Engine.RunUntil(() => value() != null, seconds), "no answer in time");
		return value();
	}
}

[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<GameFixture>
{
}
