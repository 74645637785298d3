// The game as the Player starts it, in the test process: one server stand-in for the whole run, and
// a session that starts Main on a fresh engine, steps its frames and takes the Player's commands.
//   using (GameSession game = new GameSession())      // the test user of GAME_DEVICE_NAME "test-pc"
//   {
//       game.LoginToHall();
//       game.Execute("click btn_store");
//       Assert.True(game.RunUntil(() => game.Find("ui_store") != null, 5));
//       Assert.Equal("10000", game.Text("UI_Top/node_content/txt_coin"));
//   }
// Tests that start the game join [Collection(GameSession.Collection)]; the engine, the facade and the
// managers are static, so no two tests of this assembly run at once.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using Server;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

[CollectionDefinition(GameSession.Collection)]
public class GameCollection
{
}

public sealed class GameSession : IDisposable
{
	public const string Collection = "game";

	/// <summary>Game time that one frame advances.</summary>
	public const float FrameSeconds = 1f / 30f;

	static GameServer s_server;

	/// <summary>The server stand-in of this test run, started on free ports at first use.</summary>
	public static GameServer Server
	{
		get
		{
			lock (typeof(GameSession))
			{
				if (s_server == null)
				{
					s_server = new GameServer();
					s_server.Start(0, 0);
				}
				return s_server;
			}
		}
	}

	/// <summary>Application.persistentDataPath of this session (PlayerPrefs live there).</summary>
	public string DataPath { get; private set; }

	/// <summary>
	/// Starts the game afresh: the static state of the last session is dropped, the engine runs on
	/// an empty data folder, the SDK bridge's test user is the one of deviceName, and the client's
	/// config_get goes to Server (or, with withServer false, fails as with no network).
	/// </summary>
	public GameSession(string deviceName = "test-pc", bool withServer = true)
	{
		DataPath = Path.Combine(Path.GetTempPath(), "b2-tests", Guid.NewGuid().ToString("N"));
		ResetGame(DataPath);
		Environment.SetEnvironmentVariable("GAME_HTTP_BASE", withServer ? "http://127.0.0.1:" + Server.HttpPort + "/" : null);
		Environment.SetEnvironmentVariable("GAME_DEVICE_NAME", deviceName);
		new GameObject("Main").AddComponent<Main>();
	}

	/// <summary>
	/// Steps frames until done holds, and false if it does not within the given seconds of game
	/// time. A frame advances game time by FrameSeconds and then sleeps 10 ms, so game time runs some
	/// three times faster than real time while server replies still come in real time.
	/// </summary>
	public bool RunUntil(Func<bool> done, float seconds)
	{
		for (float t = 0f; t < seconds; t += FrameSeconds)
		{
			if (done())
			{
				return true;
			}
			FrameLoop.Step(FrameSeconds);
			Thread.Sleep(10);
		}
		return done();
	}

	/// <summary>A Player command; "wait s" runs the frames of s seconds. Returns what it prints.</summary>
	public string Execute(string command)
	{
		double? wait = PlayerHost.WaitSeconds(command);
		if (wait != null)
		{
			RunUntil(() => false, (float)wait.Value);
			return string.Empty;
		}
		return PlayerHost.Execute(command);
	}

	/// <summary>The active object at a Player path, or null.</summary>
	public GameObject Find(string path)
	{
		return PlayerHost.Resolve(path);
	}

	/// <summary>The text shown at a Player path; null when nothing is active there.</summary>
	public string Text(string path)
	{
		GameObject go = Find(path);
		return go == null ? null : PlayerHost.TextOf(go);
	}

	/// <summary>The server's record of the user logged in; null before userExchangeToken.</summary>
	public UserRecord User
	{
		get
		{
			UserProxy user = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
			return user == null ? null : Server.Users.Get(Server.Users.UidOfToken(user.Token));
		}
	}

	/// <summary>From the start to the hall as a player goes: waits for "tap to start", taps it.</summary>
	public void LoginToHall()
	{
		Assert.True(RunUntil(() =>
		{
			GameObject launch = Find("UI_Launch");
			return launch != null && launch.GetComponent<Button>().interactable;
		}, 30), "the loading screen offers no start\n" + Execute("tree"));
		Execute("click UI_Launch");
		Assert.True(RunUntil(() => Find("ui_hall") != null && Find("UI_Launch") == null, 10), "the hall does not open\n" + Execute("tree"));
	}

	/// <summary>Quits and starts the game again on the same data folder, as a player restarting it.</summary>
	public void Restart()
	{
		ResetGame(DataPath);
		new GameObject("Main").AddComponent<Main>();
	}

	public void Dispose()
	{
		ResetGame(null);
		if (Directory.Exists(DataPath))
		{
			Directory.Delete(DataPath, true);
		}
	}

	/// <summary>
	/// Drops what the game keeps statically, as a new process would have it: the socket and its
	/// heartbeat thread, the work queued on TaskThread, every object of the engine, the facade with
	/// its proxies, mediators and managers, the SDK manager, the popup queue and the server time
	/// that the last heartbeat gave.
	/// </summary>
	static void ResetGame(string dataPath)
	{
		FieldInfo netField = typeof(NetHelper).GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static);
		NetHelper net = (NetHelper)netField.GetValue(null);
		if (net != null)
		{
			// The socket's read callback stops at GameType None; one already past that check is
			// let finish before Disconnect drops the buffers it writes to. The heartbeat thread,
			// which writes to the socket's stream, stops before too.
			NetHelper.GameType = enGameNetType.None;
			Thread.Sleep(50);
			SocketMgr socketMgr = (SocketMgr)typeof(NetHelper).GetField("m_socketMgr", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(net);
			Thread heart = (Thread)typeof(SocketMgr).GetField("m_thread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(socketMgr);
			socketMgr.DestoryThread();
			if (heart != null)
			{
				heart.Join(1000);
			}
			net.Disconnect();
		}
		TaskThread.Instance.StopThreadTask();
		typeof(TJTimeMgr).GetField("m_offset", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(TJTimeMgr.Instance, 0L);
		FrameLoop.Reset(dataPath);
		netField.SetValue(null, null);
		typeof(AppFacade).GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		typeof(ElvoBexBridgingMgr).GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		PopWindowMgr.Instance.Clear();
		ChatFile.isStrangeLoaded = false;
		ChatFile.isRecordsLoaded = false;
	}
}
