// Private rooms from the Player's start, one test a job: the player is the client in-process; the
// other players are new users of the same server stand-in on raw sockets (SocialTests.OtherUser).
using System.Linq;
using Newtonsoft.Json.Linq;
using Server;
using UnityEngine;
using Xunit;
using OtherUser = SocialTests.OtherUser;

[Collection(GameSession.Collection)]
public class PersonalTableTests
{
	const string Room = "UI_PersonalTable(Clone)";
	const string Box = "UI_MessageBox(Clone)";
	const string Result = "UI_Result2(Clone)";

	public PersonalTableTests()
	{
		Table.BotDelayMin = 20;
		Table.BotDelayMax = 60;
		Table.DealDelay = 1500;
	}

	/// <summary>The test user's session at no table, with the coins and gems a room costs (other tests spend them).</summary>
	static GameSession Session()
	{
		GameSession game = new GameSession();
		GameSession.Server.Users.ExchangeToken(TestUser.GetUser().touchUser.accessToken, out UserRecord user);
		user.Table?.Leave(user);
		user.Coin = UserRecord.StartCoin;
		user.Gem = UserRecord.StartGem;
		return game;
	}

	static bool HasTip(GameSession game, string text)
	{
		return game.RunUntil(() => GameObject.Find("UIRoot").transform.Find("TopRoot").Cast<Transform>().Any(t => t.name == "item_tips_notice" && PlayerHost.TextOf(t.gameObject) == text), 5);
	}

	static void Click(GameSession game, string path, string shows)
	{
		game.Execute("click " + path);
		Assert.True(game.RunUntil(() => game.Find(shows) != null, 5), path + " does not show " + shows + "\n" + game.Execute("tree"));
	}

	/// <summary>The hall's game button, then the rooms' page.</summary>
	static void OpenRooms(GameSession game)
	{
		Click(game, "ui_hall/node_right/btn_game_hall", "UI_SelectGame");
		game.Execute("toggle UI_SelectGame/tog_room");
	}

	/// <summary>Creates the room by its button and the confirmation; the room's number as the table shows it.</summary>
	static int Create(GameSession game, string button)
	{
		OpenRooms(game);
		Click(game, "item_room/" + button, Box + "/btn_right");
		game.Execute("click " + Box + "/btn_right");
		Assert.True(game.RunUntil(() => game.User.Table != null && game.Text(Room + "/txt_room_num") == "Room " + game.User.Table.RoomNum, 5), game.Execute("tree"));
		return game.User.Table.RoomNum;
	}

	static void KeyIn(GameSession game, string roomNum)
	{
		foreach (char digit in roomNum)
		{
			game.Execute("click item_room/btn_room_num" + digit);
		}
	}

	[Fact]
	public void ACoinRoomAndAScoreRoomAreCreatedAndShowTheirNumbers()
	{
		using (GameSession game = Session())
		{
			game.LoginToHall();
			UserRecord user = game.User;
			int coin = user.Coin, gem = user.Gem;
			int coinRoom = Create(game, "btn_coin_room");
			Assert.Equal("Rounds left 10/10", game.Text(Room + "/txt_remaining"));
			Assert.Equal("Coin table", game.Text("UI_CommonTable/txt_odds_1"));
			Assert.Equal(coin - 500, user.Coin);

			// The host's leaving closes the room and gives the coins back.
			game.Execute("click UI_CommonTable/content_back");
			Click(game, Box + "/btn_right", "ui_hall");
			Assert.True(game.RunUntil(() => game.Find("ui_hall") != null && user.Table == null, 5), game.Execute("tree"));
			Assert.Equal(coin, user.Coin);

			int scoreRoom = Create(game, "btn_room_integral");
			Assert.NotEqual(coinRoom, scoreRoom);
			Assert.Equal("Score table", game.Text("UI_CommonTable/txt_odds_1"));
			Assert.Equal(gem - 5, user.Gem);
		}
	}

	[Fact]
	public void ACoinRoomWithTooFewCoinsIsCreatedAfterTheGemTopUp()
	{
		using (GameSession game = Session())
		{
			GameSession.Server.Users.ExchangeToken(TestUser.GetUser().touchUser.accessToken, out UserRecord user);
			user.Coin = 300;
			user.Gem = 100;
			game.LoginToHall();
			OpenRooms(game);
			Click(game, "item_room/btn_coin_room", "UI_CoinLess/btn_right");
			game.Execute("click UI_CoinLess/btn_right");

			// The window asks for the room's 500 and the bankruptcy minimum of 500: the server fills
			// up the 700 coins lacking with 7 gems, and the host keeps the minimum.
			Assert.True(game.RunUntil(() => game.User.Table != null && game.Find(Room) != null, 5), game.Execute("tree"));
			Assert.Equal(500, user.Coin);
			Assert.Equal(93, user.Gem);
		}
	}

	[Fact]
	public void ARoomIsJoinedByItsNumberAWrongNumberOrAFullRoomRefusedAndTheHostsLeavingClosesIt()
	{
		using (GameSession game = new GameSession())
		using (OtherUser host = new OtherUser())
		using (OtherUser a = new OtherUser())
		using (OtherUser b = new OtherUser())
		using (OtherUser c = new OtherUser())
		{
			int gem = host.Record.Gem;
			int roomNum = (int)host.Call("customRoomCreate", new { roomType = "custom_score" })["result"]["roomNum"];
			foreach (OtherUser other in new[] { a, b, c })
			{
				other.Call("customRoomEnter", new { uid = other.Uid, roomNum });
			}
			game.LoginToHall();
			OpenRooms(game);
			KeyIn(game, "012345");
			Assert.True(HasTip(game, "No room has this number"));
			game.Execute("click item_room/btn_room_reset");
			KeyIn(game, roomNum.ToString());
			Assert.True(HasTip(game, "The room is full or has started"));

			// A player who leaves before the start frees the seat.
			c.Call("playerExitRoom", new { });
			game.Execute("click item_room/btn_room_reset");
			KeyIn(game, roomNum.ToString());
			Assert.True(game.RunUntil(() => game.Text(Room + "/txt_room_num") == "Room " + roomNum, 5), game.Execute("tree"));
			// The host hears of each player who sits down (a socket read times out when none comes).
			while ((int)host.Push("playerQueue_s")["profile"]["uid"] != game.User.Uid)
			{
			}
			Assert.Null(game.Find(Room + "/btn_invite"));

			// The host's leaving closes the room for the others and gives the gems back.
			host.Call("playerExitRoom", new { });
			Assert.True(game.RunUntil(() => game.Text(Box + "/content_2/txt_content_2") == "The room was closed", 5), game.Execute("tree"));
			game.Execute("click " + Box + "/btn_middle");
			Assert.True(game.RunUntil(() => game.Find("ui_hall") != null && game.Find("UI_CommonTable") == null, 5), game.Execute("tree"));
			Assert.Equal(gem, host.Record.Gem);
			Assert.Null(game.User.Table);
		}
	}

	[Fact]
	public void TheHostInvitesAFriendWhoJoinsAndIsKicked()
	{
		using (GameSession game = Session())
		using (OtherUser friend = new OtherUser())
		{
			game.LoginToHall();
			// The friend is the only one offered (the list shows enemies, which hands played make, first).
			game.User.Friends.Add(friend.Uid);
			friend.Record.Friends.Add(game.User.Uid);
			game.User.Enemies.Clear();
			int roomNum = Create(game, "btn_room_integral");
			Click(game, Room + "/btn_invite", "UI_Online(Clone)/content_room/item_0");
			Assert.Equal(friend.Name, game.Text("UI_Online(Clone)/content_room/item_0/txt_name"));
			game.Execute("click UI_Online(Clone)/content_room/item_0/btn_invte");
			Assert.True(HasTip(game, "Invitation sent"));
			Assert.True(game.RunUntil(() => game.Find("UI_Online(Clone)/content_room/item_0/img_invite") != null, 5));

			// The invitation reaches the friend's client, who agrees and enters the room.
			JObject invitation = friend.Push("customRoomInvite_s");
			Assert.Equal((game.User.Uid, "custom_score"), ((int)invitation["uid"], (string)invitation["roomType"]));
			Assert.Equal(roomNum, (int)friend.Call("customRoomInviteResponse", new { inviteId = (int)invitation["inviteId"], agree = true })["result"]["roomNum"]);
			friend.Call("customRoomEnter", new { uid = friend.Uid, roomNum });
			game.Execute("click UI_Online(Clone)/btn_close");
			string seat = "UI_Play/" + (game.User.Table.SeatOf(friend.Record).Player == 2 ? "pan_next" : "pan_face");
			Assert.True(game.RunUntil(() => game.Text(seat + "/player/player_name") == friend.Name, 5), game.Execute("tree"));

			// Kicked, the friend hears it and the seat is free again.
			string kick = Room + "/" + (seat.EndsWith("next") ? "btn_kicknext" : "btn_kickface");
			Click(game, kick, Box + "/btn_right");
			game.Execute("click " + Box + "/btn_right");
			Assert.True(HasTip(game, "Player kicked"));
			friend.Push("customRoomKick_s");
			Assert.Null(friend.Record.Table);
			Assert.Single(game.User.Table.Seats);
			Assert.True(game.RunUntil(() => game.Text(seat + "/player/player_name") != friend.Name, 5), game.Execute("tree " + seat));
		}
	}

	[Fact]
	public void AnInvitationReachesTheHallAndIsAccepted()
	{
		using (GameSession game = new GameSession())
		using (OtherUser host = new OtherUser())
		{
			game.LoginToHall();
			int roomNum = (int)host.Call("customRoomCreate", new { roomType = "custom_coin" })["result"]["roomNum"];
			Assert.True((bool)host.Call("customRoomInvite", new { uid = game.User.Uid, roomNum })["result"]);
			Assert.True(game.RunUntil(() => game.Find("UI_InviteBox/btn_join") != null, 5), game.Execute("tree"));
			Assert.Equal(host.Name + " invites you to a coins table", game.Text("UI_InviteBox/txt_display_1"));

			game.Execute("click UI_InviteBox/btn_join");
			Assert.True(game.RunUntil(() => game.Text(Room + "/txt_room_num") == "Room " + roomNum, 5), game.Execute("tree"));
			JObject answer = host.Push("customRoomInviteResponse_s");
			Assert.Equal((game.User.Uid, true), ((int)answer["uid"], (bool)answer["agree"]));
			Assert.Equal(2, game.User.Table.Seats.Count);
		}
	}

	[Fact]
	public void TheHostStartsAFullRoomAndPlaysItsRoundsToTheEnd()
	{
		using (GameSession game = Session())
		using (OtherUser a = new OtherUser())
		using (OtherUser b = new OtherUser())
		using (OtherUser c = new OtherUser())
		{
			game.LoginToHall();
			UserRecord user = game.User;
			int coin = user.Coin, records = user.ScoreRooms.Count;
			int roomNum = Create(game, "btn_room_integral");
			user.Table.MaxRound = 2;
			OtherUser[] others = { a, b, c };
			foreach (OtherUser other in others)
			{
				other.Call("customRoomEnter", new { uid = other.Uid, roomNum });
			}
			Assert.True(game.RunUntil(() => game.Text(Room + "/txt_invite") == "Start", 5), game.Execute("tree " + Room));

			// Started, the room's number goes; the others leave their seats to bots once dealt.
			game.Execute("click " + Room + "/btn_invite");
			foreach (OtherUser other in others)
			{
				Assert.Equal(1, (int)other.Push("customRoomStart_s")["status"]["curRound"]);
				other.Call("playerExitRoom", new { });
			}
			Assert.True(game.RunUntil(() => game.Find(Room + "/txt_room_num") == null && game.Find(Room + "/btn_invite") == null, 5), game.Execute("tree " + Room));
			TableTests.PlayToResult(game);
			Assert.Equal(coin, user.Coin);

			PersonalTableProxy room = (PersonalTableProxy)AppFacade.Instance.RetrieveProxy(PersonalTableProxy.NAME);
			game.Execute("click " + Result + "/btn_again_1");
			Assert.True(game.RunUntil(() => game.Find(Result) == null && room.curRound == 2 && user.Table?.State == "request_move", 15), game.Execute("tree"));
			TableTests.PlayToResult(game);

			// After the last round the room is over, and each round's scores are the player's records.
			Assert.Null(user.Table);
			Click(game, Result + "/btn_again_1", Box + "/btn_middle");
			Assert.Equal("The room's rounds are used up", game.Text(Box + "/txt_content_2"));
			game.Execute("click " + Box + "/btn_middle");
			Assert.True(game.RunUntil(() => game.Find("ui_hall") != null && game.Find("UI_CommonTable") == null, 10), game.Execute("tree"));
			Assert.Equal(new[] { 1, 2 }, user.ScoreRooms.Skip(records).Select(r => (int)r["round"]));
			Assert.Equal(user.LastHandCurrency, (int)user.ScoreRooms.Last()["players"].Single(p => (int)p["intro"]["uid"] == user.Uid)["score"]);
			Assert.Equal(coin, user.Coin);
		}
	}

	[Fact]
	public void TheHandRecordsListTheHandsPlayed()
	{
		using (GameSession game = new GameSession())
		using (OtherUser other = new OtherUser())
		{
			game.LoginToHall();
			UserRecord user = game.User;
			object Player(UserRecord u, int change) => new { coin = change, score = change, trophy = 0, intro = new { name = u.Name, uid = u.Uid, role = u.Role } };
			user.MatchRooms.Add(JObject.FromObject(new { dateline = GameServer.Now, players = new[] { Player(other.Record, 180), Player(user, -180) } }));
			user.ScoreRooms.Add(JObject.FromObject(new { round = 1, dateline = GameServer.Now, players = new[] { Player(other.Record, -7), Player(user, 7) } }));
			OpenRooms(game);

			// The match rooms' hands, mine first; a name opens that player's profile.
			const string Match = "UI_HandRecord_1/content_handrecord/item_0/";
			Click(game, "item_place/btn_hand_record", Match + "node_content2");
			Assert.Equal((user.Name, "-180"), (game.Text(Match + "node_content1/txt_name"), game.Text(Match + "node_content1/node_number/txt_num")));
			Assert.Equal((other.Name, "+180"), (game.Text(Match + "node_content2/txt_name"), game.Text(Match + "node_content2/node_number/txt_num")));
			Click(game, Match + "node_content2/txt_name", "UI_OtherPlayerInfo/txt_userid");
			Assert.True(game.RunUntil(() => game.Text("UI_OtherPlayerInfo/txt_name") == other.Name, 5));

			// The score rooms' rounds.
			game.Execute("click UI_OtherPlayerInfo/btn_close");
			game.Execute("click UI_HandRecord_1/btn_close");
			const string Score = "UI_HandRecord_2/content_handrecord/item_0/";
			Click(game, "item_room/btn_hand_record", Score + "node_content2");
			Assert.Equal("Rounds: 1", game.Text(Score + "txt_time"));
			Assert.Equal((user.Name, "+7"), (game.Text(Score + "node_content1/txt_name"), game.Text(Score + "node_content1/txt_num")));
			Assert.Equal((other.Name, "-7"), (game.Text(Score + "node_content2/txt_name"), game.Text(Score + "node_content2/txt_num")));
		}
	}
}
