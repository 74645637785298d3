// Stand-in for the game's server: starts GameServer on the ports from SERVER_HTTP_PORT (default
// 8081) and SERVER_TCP_PORT (default 8082), both on 127.0.0.1, until Ctrl+C.
using System;
using System.Threading;

namespace Server
{
	public static class Program
	{
		public static void Main()
		{
			GameServer server = new GameServer();
			server.Start(Port("SERVER_HTTP_PORT", 8081), Port("SERVER_TCP_PORT", 8082));
			Console.WriteLine($"server stand-in: http://127.0.0.1:{server.HttpPort}/  tcp 127.0.0.1:{server.TcpPort}");
			ManualResetEventSlim stop = new ManualResetEventSlim();
			Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
			stop.Wait();
			server.Stop();
		}

		static int Port(string name, int fallback)
		{
			string value = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(value) ? fallback : int.Parse(value);
		}
	}
}
