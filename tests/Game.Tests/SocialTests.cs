// Friends, the blacklist, another player's profile, the hall chat and the mails, as a player goes
// through them from the hall; the other player is a new user of the server stand-in on a raw socket.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using Newtonsoft.Json.Linq;
using Server;
using UnityEngine;
using Xunit;

[Collection(GameSession.Collection)]
public class SocialTests
{
	/// <summary>Another player on a raw socket: a new user (or the user of the access token given), logged in; pushes are kept until asked for.</summary>
	internal sealed class OtherUser : IDisposable
	{
		readonly TcpClient client = new TcpClient();
		readonly List<JObject> pushes = new List<JObject>();
		int lastId;

		public int Uid;
		public string Name;
		public UserRecord Record => GameSession.Server.Users.Get(Uid);

		public OtherUser(string accessToken = null)
		{
			client.Connect("127.0.0.1", GameSession.Server.TcpPort);
			client.ReceiveTimeout = 5000;
			string token = (string)Call("userExchangeToken", new { type = "touch", value = accessToken ?? Guid.NewGuid().ToString("N") })["result"]["token"];
			Call("userLogin", new { token });
			Uid = GameSession.Server.Users.UidOfToken(token);
			Name = Record.Name;
		}

		/// <summary>Sends a request and reads up to its reply's payload.</summary>
		public JObject Call(string action, object payload)
		{
			string messageId = (++lastId).ToString();
			RawFrame.Write(client.GetStream(), action, payload, messageId);
			for (JObject msg = Read(); ; msg = Read())
			{
				if ((string)msg["replyMessageId"] == messageId)
				{
					return JObject.Parse((string)msg["payload"]);
				}
			}
		}

		/// <summary>The payload of the first push of that action not taken yet, waiting for it.</summary>
		public JObject Push(string action)
		{
			while (!pushes.Any(p => (string)p["action"] == action))
			{
				Read();
			}
			JObject push = pushes.First(p => (string)p["action"] == action);
			pushes.Remove(push);
			return JObject.Parse((string)push["payload"]);
		}

		JObject Read()
		{
			JObject msg = RawFrame.Read(client.GetStream());
			if ((string)msg["replyMessageId"] == string.Empty)
			{
				pushes.Add(msg);
			}
			return msg;
		}

		/// <summary>Leaves no trace in the others' friends and blacklists, so a failed test leaves none.</summary>
		public void Dispose()
		{
			client.Close();
			foreach (UserRecord user in GameSession.Server.Users.All())
			{
				user.Friends.Remove(Uid);
				user.BlackList.Remove(Uid);
			}
		}
	}

	static bool HasTip(string text)
	{
		return GameObject.Find("UIRoot").transform.Find("TopRoot").Cast<Transform>().Any(t => t.name == "item_tips_notice" && PlayerHost.TextOf(t.gameObject) == text);
	}

	static void Click(GameSession game, string path, string shows)
	{
		game.Execute("click " + path);
		Assert.True(game.RunUntil(() => game.Find(shows) != null, 5), path + " does not show " + shows + "\n" + game.Execute("tree"));
	}

	static void OpenSocial(GameSession game)
	{
		game.Execute("click node_bottom/btn_change");
		Click(game, "btn_bottom_2/btn_social", "UI_Social/node_friend");
	}

	/// <summary>Opens the profile of the player with that uid, found by the add-friend search.</summary>
	static void OpenProfile(GameSession game, OtherUser other)
	{
		OpenSocial(game);
		Click(game, "node_friend/btn_add", "UI_FriendAdd/InputField");
		game.Execute("type UI_FriendAdd/InputField " + other.Uid);
		Click(game, "UI_FriendAdd/btn_search", "content_add/item_0");
		Click(game, "content_add/item_0/img_bg_avatar", "UI_OtherPlayerInfo/txt_userid");
		Assert.True(game.RunUntil(() => game.Text("UI_OtherPlayerInfo/txt_name") == other.Name, 5));
	}

	[Fact]
	public void SearchingAnIdFindsTheUserWhoAcceptsTheFriendRequest()
	{
		using (GameSession game = new GameSession())
		{
			game.LoginToHall();
			OpenSocial(game);
			Click(game, "node_friend/btn_add", "UI_FriendAdd/InputField");
			game.Execute("type UI_FriendAdd/InputField 999999999");
			game.Execute("click UI_FriendAdd/btn_search");
			Assert.True(game.RunUntil(() => HasTip("Player not found"), 5));

			// Made after the recommendations came, so only the search can list the other.
			using (OtherUser other = new OtherUser())
			{
				game.Execute("type UI_FriendAdd/InputField " + other.Uid);
				game.Execute("click UI_FriendAdd/btn_search");
				Assert.True(game.RunUntil(() => game.Text("content_add/item_0/txt_name") == other.Name, 5));
				game.Execute("click content_add/item_0/btn_pass");
				Assert.Equal("FRIEND_REQUEST", (string)other.Push("notification_s")["name"]);

				JToken invitation = other.Call("friendInfo", new { })["result"]["invitation"].Single();
				Assert.Equal(game.User.Uid, (int)invitation["inviterProfile"]["uid"]);
				other.Call("friendRespondRequest", new { id = (int)invitation["id"], answer = "accept" });
				Assert.True(game.RunUntil(() => game.Text("UI_Social/content_friend/item_0/txt_name") == other.Name, 5));
				Assert.Equal("Friends 1/50", game.Text("UI_Social/node_friend/txt_friend"));
				Assert.Null(game.Find("UI_Social/node_nothing"));
			}
		}
	}

	[Fact]
	public void AFriendIsListedAndDeleted()
	{
		using (GameSession game = new GameSession())
		using (OtherUser other = new OtherUser())
		{
			game.LoginToHall();
			game.User.Friends.Add(other.Uid);
			other.Record.Friends.Add(game.User.Uid);
			OpenSocial(game);
			Assert.True(game.RunUntil(() => game.Text("content_friend/item_0/txt_name") == other.Name, 5));
			Assert.Equal("Online", game.Text("content_friend/item_0/txt_line"));

			game.Execute("toggle content_friend/item_0/tog_check");
			Click(game, "node_friend/btn_del", "UI_MessageBox(Clone)/btn_right");
			game.Execute("click UI_MessageBox(Clone)/btn_right");
			Assert.True(game.RunUntil(() => HasTip("Friend deleted"), 5));
			Assert.Null(game.Find("content_friend/item_0"));
			Assert.DoesNotContain(other.Uid, game.User.Friends);
			Assert.DoesNotContain(game.User.Uid, other.Record.Friends);
		}
	}

	[Fact]
	public void AFriendsRowTurnsOnlineAndOfflineAsTheFriendLogsInAndQuits()
	{
		using (GameSession game = new GameSession())
		{
			string accessToken = Guid.NewGuid().ToString("N");
			GameSession.Server.Users.ExchangeToken(accessToken, out UserRecord friend);
			GameSession.Server.Users.ExchangeToken(TestUser.GetUser().touchUser.accessToken, out UserRecord user);
			user.Friends.Add(friend.Uid);
			friend.Friends.Add(user.Uid);
			game.LoginToHall();
			Click(game, "img_chat_info/content", "UI_Chat2/tog_friend");
			game.Execute("toggle UI_Chat2/tog_friend");
			string online = "UI_Chat2/content_friend/item_friend(Clone)/img_online";
			Assert.True(game.RunUntil(() => game.Text("UI_Chat2/content_friend/item_friend(Clone)/txt_name") == friend.Name, 5), game.Execute("tree UI_Chat2"));
			Assert.Null(game.Find(online));

			// The friend quits as Dispose closes the socket.
			using (new OtherUser(accessToken))
			{
				Assert.True(game.RunUntil(() => game.Find(online) != null, 5), game.Execute("tree UI_Chat2"));
			}
			Assert.True(game.RunUntil(() => game.Find(online) == null, 5), game.Execute("tree UI_Chat2"));
		}
	}

	[Fact]
	public void LoggingInOnAnotherDeviceDisconnectsThePlayer()
	{
		using (GameSession game = new GameSession())
		{
			game.LoginToHall();
			using (new OtherUser(TestUser.GetUser().touchUser.accessToken))
			{
				Assert.True(game.RunUntil(() => HasTip("你的賬號在別的設備登錄了。"), 5));
				Assert.Equal(enGameNetType.None, NetHelper.GameType);
			}
		}
	}

	[Fact]
	public void AFriendRequestIsAccepted()
	{
		using (GameSession game = new GameSession())
		using (OtherUser other = new OtherUser())
		{
			game.LoginToHall();
			other.Call("friendInvite", new { uid = game.User.Uid });
			// The request's push makes the hall fetch the friends again, which marks the request.
			OpenSocial(game);
			Assert.True(game.RunUntil(() => game.Find("node_friend/btn_req/img_tips") != null, 5));
			Click(game, "node_friend/btn_req", "UI_FriendReq/content_req/item_0");
			Assert.Equal(other.Name, game.Text("content_req/item_0/txt_name"));

			game.Execute("click content_req/item_0/btn_pass");
			Assert.True(game.RunUntil(() => HasTip("You are now friends with " + other.Name), 5));
			Assert.True(game.RunUntil(() => game.Text("UI_Social/content_friend/item_0/txt_name") == other.Name, 5));
			Assert.Contains(game.User.Uid, other.Record.Friends);
			Assert.Empty(game.User.FriendInvitations);
		}
	}

	[Fact]
	public void AnotherPlayersProfileShowsTheirRecordAndOffersFriendshipAndChat()
	{
		using (GameSession game = new GameSession())
		using (OtherUser other = new OtherUser())
		{
			other.Record.Coin = 4321;
			other.Record.GameStat.loseCount = 3;
			game.LoginToHall();
			OpenProfile(game, other);
			Assert.Equal("ID: " + other.Uid, game.Text("UI_OtherPlayerInfo/txt_userid"));
			Assert.Equal("4321", game.Text("UI_OtherPlayerInfo/txt_coin"));
			Assert.Equal("3", game.Text("UI_OtherPlayerInfo/txt_lose_count"));

			game.Execute("click UI_OtherPlayerInfo/btn_add_friend");
			Assert.Equal(game.User.Uid, (int)other.Push("notification_s")["data"]["uid"]);
			Assert.Equal(game.User.Uid, other.Record.FriendInvitations.Single().inviterUid);

			Click(game, "UI_OtherPlayerInfo/btn_private", "UI_Chat2/node_friend");
			Assert.Equal(other.Name, game.Text("UI_Chat2/txt_private_name"));
			Assert.True(game.RunUntil(() => game.Find("UI_OtherPlayerInfo") == null, 5));
		}
	}

	[Fact]
	public void APlayerIsBlacklistedFromTheProfileAndTakenOffTheList()
	{
		using (GameSession game = new GameSession())
		using (OtherUser other = new OtherUser())
		{
			game.LoginToHall();
			OpenProfile(game, other);
			Click(game, "UI_OtherPlayerInfo/btn_blacklist", "UI_MessageBox(Clone)/btn_right");
			game.Execute("click UI_MessageBox(Clone)/btn_right");
			Assert.True(game.RunUntil(() => game.Find("UI_OtherPlayerInfo") == null, 5));
			Assert.Contains(other.Uid, game.User.BlackList);

			game.Execute("click UI_FriendAdd/btn_close");
			Click(game, "UI_Social/tog_blacklist", "UI_Social/node_blacklist");
			Assert.True(game.RunUntil(() => game.Text("content_blacklist/item_0/txt_name") == other.Name, 5));
			game.Execute("click content_blacklist/item_0/btn_private");
			Assert.True(game.RunUntil(() => game.Find("content_blacklist/item_0") == null, 5));
			Assert.DoesNotContain(other.Uid, game.User.BlackList);
		}
	}

	[Fact]
	public void PublicAndPrivateMessagesGoBothWays()
	{
		using (GameSession game = new GameSession())
		using (OtherUser other = new OtherUser())
		{
			game.LoginToHall();
			Click(game, "img_chat_info/content", "UI_Chat2/input_chat");
			game.Execute("type UI_Chat2/input_chat Hello everyone");
			game.Execute("click UI_Chat2/btn_send");
			JObject message = other.Push("chatMessage_s");
			Assert.Equal(("public", "Hello everyone", game.User.Uid), ((string)message["channel"], (string)message["text"], (int)message["userProfile"]["uid"]));
			Assert.True(game.RunUntil(() => game.Text("UI_Chat2/content_message/item_chat(Clone)/txt_chat_content") == "<color=#0d71a0>Hello everyone</color>", 5));

			other.Call("chatSendMessage", new { uid = "0", channel = "public", messageType = "text", text = "Hi all" });
			Assert.True(game.RunUntil(() => game.Text("ui_hall/img_chat_info/content/txt_notice(Clone)")?.EndsWith("Hi all") == true, 5));

			// A private message from a stranger lists the stranger on the friend tab, with the history.
			other.Call("chatSendMessage", new { uid = game.User.Uid.ToString(), channel = "private", messageType = "text", text = "psst" });
			game.Execute("wait 1");
			game.Execute("toggle UI_Chat2/tog_friend");
			Assert.Equal(other.Name, game.Text("UI_Chat2/content_friend/item_friend(Clone)/txt_name"));
			game.Execute("click UI_Chat2/content_friend/item_friend(Clone)/btn_chat");
			Assert.True(game.RunUntil(() => game.Text("UI_Chat2/content_message/item_chat(Clone)/txt_chat_content") == "<color=#0d71a0>psst</color>", 5));

			game.Execute("type UI_Chat2/input_chat Hi back");
			game.Execute("click UI_Chat2/btn_send");
			message = other.Push("chatMessage_s");
			while ((string)message["channel"] != "private" || (int)message["userProfile"]["uid"] != game.User.Uid)
			{
				message = other.Push("chatMessage_s");
			}
			Assert.Equal("Hi back", (string)message["text"]);
		}
	}

	[Fact]
	public void AMailIsReadAndItsCoinsTaken()
	{
		using (GameSession game = new GameSession())
		{
			UserRecord user;
			GameSession.Server.Users.ExchangeToken(TestUser.GetUser().touchUser.accessToken, out user);
			MailRecord mail = new MailRecord { id = user.Mails.Max(m => m.id) + 1, title = "Gift", content = "Coins for you", createDateline = GameServer.Now };
			mail.attachments = new List<RewardRecord> { new RewardRecord { type = "currency", typeId = 1, quantity = 700 } };
			user.Mails.Add(mail);
			game.LoginToHall();
			int coin = user.Coin;

			Click(game, "node_top/btn_mail", "UI_Mail/unread_item_list/item_0");
			Assert.Equal("Gift", game.Text("unread_item_list/item_0/txt_name"));
			Click(game, "unread_item_list/item_0/btn_look", "img_mail_content/btn_get");
			Assert.Equal("Coins for you", game.Text("img_mail_content/txt_content"));
			game.Execute("click img_mail_content/btn_get");
			Assert.True(game.RunUntil(() => game.Text("UI_Top/node_content/txt_coin") == (coin + 700).ToString(), 5));
			Assert.NotEqual(0, mail.collectDateline);
			Assert.NotEqual(0, mail.openDateline);
		}
	}
}
