// The client's own socket path against the server stand-in on loopback: NetHelper, SocketMgr and
// SocketClient frame, send and match the replies; error replies reach the error callback; a
// reply to an id nobody waits for is dropped.
using System;
using System.Threading;
using Server;
using UnityEngine;
using Xunit;

public class NetTests : IDisposable
{
	readonly GameServer server = new GameServer();

	public NetTests()
	{
		server.Start(0, 0);
		AppFacade.Instance.AddMgr<MainThreadQueueMgr>("MainThreadQueueMgr");
		AppFacade.Instance.AddMgr<GameMgr>("GameMgr");
		// The heartbeat's reply reads the signal level into UserProxy.
		if (!AppFacade.Instance.HasProxy(UserProxy.NAME))
		{
			AppFacade.Instance.RegisterProxy(new UserProxy());
		}
	}

	public void Dispose()
	{
		NetHelper.Instance.Disconnect();
		server.Stop();
	}

	/// <summary>Runs frames (replies are handed over on the main thread) until done, 10 s at most.</summary>
	static void Pump(Func<bool> done)
	{
		DateTime end = DateTime.UtcNow.AddSeconds(10);
		while (!done() && DateTime.UtcNow < end)
		{
			FrameLoop.Step(0.02f);
			Thread.Sleep(5);
		}
		Assert.True(done());
	}

	[Fact]
	public void RepliesComeBackToTheirRequestAndErrorsToTheErrorCallback()
	{
		NetHelper.Instance.TcpConnectAsync("127.0.0.1", server.TcpPort);

		// Before userLogin the server refuses userGet with an error payload.
		NetMsgError refused = null;
		UserRes early = null;
		NetHelper.Instance.Send<UserRes>(RequestEvent.userGet, null, res => early = res, false, error => refused = error);
		Pump(() => refused != null);
		Assert.Equal("NOT_LOGGED_IN", refused.error.code);
		Assert.Null(early);

		GameLoginReq req = new GameLoginReq();
		req.type = "touch";
		req.value = "access-net";
		GameLoginRes token = null;
		NetHelper.Instance.Send<GameLoginRes>("userExchangeToken", req, res => token = res);
		Pump(() => token != null);
		UserLoginReq login = new UserLoginReq();
		login.token = token.result.token;
		UserLoginRes loggedIn = null;
		NetHelper.Instance.Send<UserLoginRes>("userLogin", login, res => loggedIn = res);
		UserRes user = null;
		NetHelper.Instance.Send<UserRes>(RequestEvent.userGet, null, res => user = res);
		Pump(() => user != null);
		Assert.NotNull(loggedIn);
		Assert.Equal(server.Users.UidOfToken(token.result.token), user.result.uid);
		Assert.Equal(UserRecord.StartCoin, user.result.coin);
	}

	[Fact]
	public void AReplyToAnUnknownIdIsDropped()
	{
		SocketMgr socketMgr = new SocketMgr();
		try
		{
			socketMgr.SetSocketQueue(enGameNetType.Online);
			string payload = null;
			socketMgr.SendMessage<string>("userGet", "c-mine", null, res => payload = res);
			socketMgr.OnCallBack(new NetMsg(new MsgRes { action = "userGet", messageId = "s1", replyMessageId = "c-other", payload = "{\"result\":1}" }));
			for (int i = 0; i < 5; i++)
			{
				FrameLoop.Step(0.02f);
			}
			Assert.Null(payload);
			socketMgr.OnCallBack(new NetMsg(new MsgRes { action = "userGet", messageId = "s2", replyMessageId = "c-mine", payload = "{\"result\":2}" }));
			Pump(() => payload != null);
			Assert.Equal("{\"result\":2}", payload);
		}
		finally
		{
			socketMgr.DestoryThread();
		}
	}
}
