// Stand-in for the game server: the console program. usage: GameServer [port] [data file]
using System;
using System.IO;
using System.Threading;

namespace ServerStandIn
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
			string dataFile = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data.json");
			Server server = new Server(port, dataFile);
			server.Start();
			Console.WriteLine("Game server stand-in listening on " + server.Url + " (data model version " + server.DataModel.Version + ", " + server.DataModelBytes.Length + " bytes, hash " + server.DataModelHash + ")");
			ManualResetEvent stopped = new ManualResetEvent(false);
			Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stopped.Set(); };
			stopped.WaitOne();
			server.Stop();
		}
	}
}
