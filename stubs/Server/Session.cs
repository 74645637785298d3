// Stand-in for the game's server: one TCP connection. Frames are a 4-byte big-endian length and a
// gzip body of UTF-8 JSON, the envelope {action, payload (a JSON string), messageId,
// replyMessageId, hash, dateline}. Requests are answered in order on the connection's read loop.
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
	public class Session
	{
		readonly TcpClient client;
		readonly NetworkStream stream;
		readonly object sendLock = new object();
		int lastMessageId;

		public Session(GameServer server, TcpClient client)
		{
			Server = server;
			this.client = client;
			stream = client.GetStream();
		}

		public GameServer Server { get; }

		/// <summary>Run once after the reply to the request being handled: pushes that the request causes follow its reply.</summary>
		public Action AfterReply { get; set; }

		/// <summary>The logged-in user's uid; 0 until userLogin.</summary>
		public int Uid { get; set; }

		/// <summary>The logged-in user's record; requests that need it are refused before userLogin.</summary>
		public UserRecord User => Server.Users.Get(Uid) ?? throw new GameError("NOT_LOGGED_IN", "login required");

		public async Task Run()
		{
			try
			{
				byte[] head = new byte[4];
				while (true)
				{
					await stream.ReadExactlyAsync(head);
					byte[] body = new byte[BinaryPrimitives.ReadInt32BigEndian(head)];
					await stream.ReadExactlyAsync(body);
					using GZipStream gzip = new GZipStream(new MemoryStream(body), CompressionMode.Decompress);
					Dispatch(JObject.Parse(new StreamReader(gzip, Encoding.UTF8).ReadToEnd()));
				}
			}
			catch (Exception e) when (!(e is IOException || e is ObjectDisposedException))
			{
				Console.Error.WriteLine("server stand-in: bad frame, connection closed: " + e.Message);
			}
			catch (Exception)
			{
			}
			finally
			{
				Close();
			}
		}

		void Dispatch(JObject msg)
		{
			string action = (string)msg["action"] ?? string.Empty;
			object reply;
			try
			{
				ActionHandler handler = Server.Handler(action) ?? throw new GameError("UNKNOWN_ACTION", "unknown action: " + action);
				string payload = (string)msg["payload"];
				reply = handler(this, payload == null ? JValue.CreateNull() : JToken.Parse(payload));
			}
			catch (GameError e)
			{
				reply = Error(e.Code, e.Message);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine($"server stand-in: {action} failed: {e}");
				reply = Error("SERVER_FAILURE", e.Message);
			}
			Send(action, (string)msg["messageId"] ?? string.Empty, reply);
			Action after = AfterReply;
			AfterReply = null;
			after?.Invoke();
		}

		static object Error(string code, string message)
		{
			return new { error = new { code, message, data = new { originalCode = code } } };
		}

		/// <summary>Sends one frame: a reply when replyMessageId is the request's id, a push when it is "".</summary>
		public void Send(string action, string replyMessageId, object payload)
		{
			var msg = new
			{
				action,
				messageId = "s" + Interlocked.Increment(ref lastMessageId),
				replyMessageId,
				payload = JsonConvert.SerializeObject(payload ?? new object()),
				dateline = GameServer.Now,
				hash = string.Empty,
			};
			MemoryStream body = new MemoryStream();
			using (GZipStream gzip = new GZipStream(body, CompressionLevel.Fastest, true))
			{
				gzip.Write(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(msg)));
			}
			byte[] frame = new byte[4 + body.Length];
			BinaryPrimitives.WriteInt32BigEndian(frame, (int)body.Length);
			body.ToArray().CopyTo(frame, 4);
			lock (sendLock)
			{
				try { stream.Write(frame); }
				catch (Exception e) when (e is IOException || e is ObjectDisposedException) { }
			}
		}

		public void Close()
		{
			client.Close();
		}
	}
}
