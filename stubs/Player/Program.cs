// Stand-in for the host program (the engine's player): it creates the scene's start object with the
// game's Main on it, runs the engine stand-in's frame loop in real time, and between frames takes
// commands from standard input (PlayerHost lists them) so that a person or a script can use the game.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Text;
using System.Threading;
using UnityEngine;

static class Program
{
	const float FrameSeconds = 1f / 30f;
	static readonly BlockingCollection<string> s_commands = new BlockingCollection<string>();

	static int Main(string[] args)
	{
		Console.OutputEncoding = Encoding.UTF8;
		new Thread(ReadInput) { IsBackground = true }.Start();
		new GameObject("Main").AddComponent<global::Main>();

		Stopwatch clock = Stopwatch.StartNew();
		double last = 0, waitUntil = 0;
		while (!FrameLoop.QuitRequested)
		{
			double now = clock.Elapsed.TotalSeconds;
			FrameLoop.Step((float)(now - last));
			last = now;
			string line;
			while (now >= waitUntil && s_commands.TryTake(out line))
			{
				double? wait = PlayerHost.WaitSeconds(line);
				if (wait != null)
				{
					waitUntil = now + wait.Value;
				}
				else
				{
					Console.Write(PlayerHost.Execute(line));
				}
			}
			double sleep = FrameSeconds - (clock.Elapsed.TotalSeconds - now);
			if (sleep > 0)
			{
				Thread.Sleep(TimeSpan.FromSeconds(sleep));
			}
		}
		Console.Out.Flush();
		// The game's socket threads are foreground threads; the process ends here as the engine's would.
		Environment.Exit(0);
		return 0;
	}

	static void ReadInput()
	{
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			s_commands.Add(line);
		}
		s_commands.Add("quit");
	}
}
