using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// <summary>
/// Boots the game as the start program does, once per run: the game server stand-in in-process on a free port,
/// the first scene's InitializationManager, frames until StartupManager runs its start callbacks.
/// </summary>
public class GameFixture
{
	public static ServerStandIn.Server Server;

	public GameFixture()
	{
		if (Server != null)
			return;
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		// The server stand-in's data file is copied beside the tests.
		Server = new ServerStandIn.Server(port, Path.Combine(AppContext.BaseDirectory, "data.json"));
		Server.Start();
		AppConfig.gameServer = Server.Url;

		GameObject first = new GameObject("InitializationManager");
		first.AddComponent<InitializationManager>();
		bool started = false;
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
