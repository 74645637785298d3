// Stand-in for the game's server: starts GameServer on the ports from SERVER_HTTP_PORT (default
// 8081) and SERVER_TCP_PORT (default 8082), both on 127.0.0.1, until Ctrl+C; SERVER_CLOCK_SHIFT
// (seconds, default 0) sets its clock ahead of the machine's.
using System;
using System.Threading;

namespace Server
{
	public static class Program
	{
		public static void Main()
		{
			GameServer.ClockShift = Number("SERVER_CLOCK_SHIFT", 0);
			GameServer server = new GameServer();
			server.Start(Number("SERVER_HTTP_PORT", 8081), Number("SERVER_TCP_PORT", 8082));
			Console.WriteLine($"server stand-in: http://127.0.0.1:{server.HttpPort}/  tcp 127.0.0.1:{server.TcpPort}");
			ManualResetEventSlim stop = new ManualResetEventSlim();
			Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
			stop.Wait();
			server.Stop();
		}

		static int Number(string name, int fallback)
		{
			string value = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(value) ? fallback : int.Parse(value);
		}
	}
}
