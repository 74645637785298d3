// The server stand-in where it is the contract the client rests on: config_get over HTTP, the
// socket's framing and envelope, and its error replies.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Server;
using Xunit;

public class ServerTests : IDisposable
{
	readonly GameServer server = new GameServer();
	readonly TcpClient client = new TcpClient();

	public ServerTests()
	{
		// Both ports are passed as 0, and the ones in use are read back from TcpPort and HttpPort.
		server.Start(0, 0);
		client.Connect("127.0.0.1", server.TcpPort);
	}

	public void Dispose()
	{
		client.Close();
		server.Stop();
	}

	/// <summary>Sends one request frame from a raw socket and reads frames back, passing over pushes, up to the reply.</summary>
	JObject Call(string action, object payload, string messageId)
	{
		RawFrame.Write(client.GetStream(), action, payload, messageId);
		JObject msg;
		do
		{
			msg = RawFrame.Read(client.GetStream());
		}
		while ((string)msg["replyMessageId"] == string.Empty);
		Assert.Equal(messageId, (string)msg["replyMessageId"]);
		// The payload is a JSON string inside the envelope. Payload parses it a second time.
		Assert.Equal(JTokenType.String, msg["payload"].Type);
		return msg;
	}

	static JObject Payload(JObject msg) => JObject.Parse((string)msg["payload"]);

	[Fact]
	public async Task ConfigGetNamesTheSocket()
	{
		string url = $"http://127.0.0.1:{server.HttpPort}/YOUR_GAME_KEY/";
		FormUrlEncodedContent form = new FormUrlEncodedContent(new Dictionary<string, string> { ["action"] = "config_get", ["payload"] = "{\"store\":\"google_play\"}" });
		HttpResponseMessage response = await new HttpClient().PostAsync(url, form);
		JObject res = JObject.Parse(await response.Content.ReadAsStringAsync());
		Assert.True((bool)res["Result"]);
		// The HTTP Payload is also a string. The socket address it names is the loopback with the
		// TCP port.
		Assert.Equal("127.0.0.1:" + server.TcpPort, (string)JObject.Parse((string)res["Payload"])["Data"]["config"]["server"]["address"]);
	}

	[Fact]
	public void EnvelopeRoundTripsAndLoginGivesTheTokensUser()
	{
		JObject pong = Call("ping", null, "7");
		Assert.Equal("ping", (string)pong["action"]);
		// The dateline must be within 5 seconds of the server's clock.
		Assert.InRange((int)pong["dateline"], GameServer.Now - 5, GameServer.Now + 5);

		string first = (string)Payload(Call("userExchangeToken", new { type = "touch", value = "access-a" }, "8"))["result"]["token"];
		string second = (string)Payload(Call("userExchangeToken", new { type = "touch", value = "access-a" }, "9"))["result"]["token"];
		// Two exchanges of the same access token give tokens for the same uid.
		Assert.Equal(server.Users.UidOfToken(first), server.Users.UidOfToken(second));
		Call("userLogin", new { token = second }, "10");
		JObject user = (JObject)Payload(Call("userGet", null, "11"))["result"];
		Assert.Equal(server.Users.UidOfToken(first), (int)user["uid"]);
		Assert.Equal(UserRecord.StartCoin, (int)user["coin"]);
		Assert.Equal(UserRecord.StartGem, (int)user["gem"]);
	}

	[Fact]
	public void ErrorsComeBackAsErrorReplies()
	{
		Assert.Equal("UNKNOWN_ACTION", (string)Payload(Call("noSuchAction", null, "1"))["error"]["code"]);
		// userGet before userLogin is refused.
		Assert.Equal("NOT_LOGGED_IN", (string)Payload(Call("userGet", null, "2"))["error"]["code"]);
		JObject refused = Payload(Call("userLogin", new { token = "not-a-token" }, "3"));
		// The login refusal wraps its code under data.originalCode.
		Assert.Equal("TOKEN_INVALID", (string)refused["error"]["data"]["originalCode"]);
	}
}
