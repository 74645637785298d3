// Stand-in for the game's server (not rebuilt): the HTTP config_get endpoint and the TCP game
// socket, both on 127.0.0.1. Each action is answered by a handler from the user's in-memory record.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
	/// <summary>
	/// One area of action handlers (Login, Hall, Table…). Every class of this assembly that
	/// implements it is created and registered by the GameServer constructor, so a new area is a
	/// new file.
	/// </summary>
	public interface IHandlerArea
	{
		void Register(GameServer server);
	}

	/// <summary>Answers one request; the returned object is the reply payload.</summary>
	public delegate object ActionHandler(Session session, JToken payload);

	public class GameServer
	{
		readonly Dictionary<string, ActionHandler> handlers = new Dictionary<string, ActionHandler>();
		readonly ConcurrentDictionary<Session, bool> sessions = new ConcurrentDictionary<Session, bool>();
		TcpListener tcp;
		HttpListener http;

		public int HttpPort { get; private set; }
		public int TcpPort { get; private set; }
		public UserStore Users { get; } = new UserStore();
		public GuildStore Guilds { get; } = new GuildStore();
		/// <summary>The server configuration sent by userConfig: Data/servcfg.json, or {} without it.</summary>
		public JToken ServCfg { get; private set; }
		public string ServCfgMd5 { get; private set; }

		public GameServer()
		{
			foreach (Type type in typeof(GameServer).Assembly.GetTypes())
			{
				if (!type.IsAbstract && typeof(IHandlerArea).IsAssignableFrom(type))
				{
					((IHandlerArea)Activator.CreateInstance(type)).Register(this);
				}
			}
		}

		/// <summary>Seconds the server's clock runs ahead of the machine's: how a test gets past a wait or into the next day.</summary>
		public static int ClockShift;

		/// <summary>Server time in Unix seconds, the unit of every dateline.</summary>
		public static int Now => (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() + ClockShift;

		/// <summary>Registers the handler of an action; two areas claiming one action is an error.</summary>
		public void Handle(string action, ActionHandler handler)
		{
			handlers.Add(action, handler);
		}

		public ActionHandler Handler(string action)
		{
			return handlers.TryGetValue(action, out ActionHandler handler) ? handler : null;
		}

		/// <summary>Starts both listeners on 127.0.0.1; a port of 0 takes any free port.</summary>
		public void Start(int httpPort, int tcpPort)
		{
			string path = Path.Combine(AppContext.BaseDirectory, "Data", "servcfg.json");
			string text = File.Exists(path) ? File.ReadAllText(path) : "{}";
			ServCfg = JToken.Parse(text);
			ServCfgMd5 = Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text)));

			tcp = new TcpListener(IPAddress.Loopback, tcpPort);
			tcp.Start();
			TcpPort = ((IPEndPoint)tcp.LocalEndpoint).Port;
			HttpPort = httpPort != 0 ? httpPort : FreePort();
			http = new HttpListener();
			http.Prefixes.Add($"http://127.0.0.1:{HttpPort}/");
			http.Start();
			_ = AcceptTcp();
			_ = AcceptHttp();
		}

		public void Stop()
		{
			tcp.Stop();
			http.Close();
			foreach (Session session in sessions.Keys)
			{
				session.Close();
			}
		}

		/// <summary>Sends a push (replyMessageId "") to every connection of the user.</summary>
		public void Push(int uid, string action, object payload)
		{
			foreach (Session session in sessions.Keys.Where(s => s.Uid == uid))
			{
				session.Send(action, string.Empty, payload);
			}
		}

		/// <summary>Sends a push to every connection with a user logged in: each user online, as many times as Push would.</summary>
		public void PushAll(string action, object payload)
		{
			foreach (Session session in sessions.Keys.Where(s => s.Uid != 0))
			{
				session.Send(action, string.Empty, payload);
			}
		}

		public bool IsOnline(int uid)
		{
			return sessions.Keys.Any(s => s.Uid == uid);
		}

		/// <summary>
		/// The user logs in on a newer connection: each older one is told that it was logged in
		/// elsewhere (userKicked_s, on which the client disconnects) and is no longer the user's.
		/// </summary>
		public void Kick(int uid, Session newer)
		{
			foreach (Session session in sessions.Keys.Where(s => s.Uid == uid && s != newer))
			{
				session.Send("userKicked_s", string.Empty, new object());
				session.Uid = 0;
			}
		}

		async Task AcceptTcp()
		{
			while (true)
			{
				TcpClient client;
				try { client = await tcp.AcceptTcpClientAsync(); }
				catch (Exception) { return; }
				Session session = new Session(this, client);
				sessions[session] = true;
				_ = Task.Run(async () =>
				{
					await session.Run();
					sessions.TryRemove(session, out _);
					// The user's last connection ended: the time is the user's last change of state,
					// and the friends see the user go offline.
					if (session.Uid != 0 && !IsOnline(session.Uid))
					{
						UserRecord u = Users.Get(session.Uid);
						u.LastDateline = Now;
						FriendHandlers.TellFriends(this, u, "UserOffline_s");
					}
				});
			}
		}

		/// <summary>
		/// The client makes one HTTP call, config_get: a form POST to AppUrl + GameKey + "/", so any
		/// path is accepted. The reply names the TCP socket in the HttpBaseRes envelope.
		/// </summary>
		async Task AcceptHttp()
		{
			while (true)
			{
				HttpListenerContext context;
				try { context = await http.GetContextAsync(); }
				catch (Exception) { return; }
				string body = await new StreamReader(context.Request.InputStream).ReadToEndAsync();
				string action = HttpUtility.ParseQueryString(body)["action"];
				object reply;
				if (action == null || action == "config_get")
				{
					var data = new { Data = new { config = new { server = new { address = "127.0.0.1:" + TcpPort }, asset = string.Empty } } };
					reply = new { Payload = JsonConvert.SerializeObject(data), Code = string.Empty, Time = Now, Result = true, Hash = string.Empty };
				}
				else
				{
					reply = new { Payload = "{}", Code = "UNKNOWN_ACTION", Time = Now, Result = false, Hash = string.Empty };
				}
				byte[] bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply));
				context.Response.ContentType = "application/json";
				await context.Response.OutputStream.WriteAsync(bytes);
				context.Response.Close();
			}
		}

		static int FreePort()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}
	}

	public static class PayloadExtensions
	{
		/// <summary>A field of a request payload, or the default when the payload is null or lacks it.</summary>
		public static T Get<T>(this JToken payload, string name)
		{
			JToken value = payload is JObject obj ? obj[name] : null;
			return value == null || value.Type == JTokenType.Null ? default(T) : value.ToObject<T>();
		}
	}
}
