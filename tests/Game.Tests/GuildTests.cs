// Guilds from the Player's start, one test a job: the player is the client in-process; the second
// user (the applicant, a member) is a raw socket client of the same server stand-in. Where a test
// needs a guild or played hands as its setting, the server's records are set before the client
// looks; what the player does goes through the game's own screens.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using Newtonsoft.Json.Linq;
using Server;
using UnityEngine;
using Xunit;

[Collection(GameSession.Collection)]
public class GuildTests
{
	const string Device = "dev-pc-3.example";

	/// <summary>A second user: logs in over its own socket and keeps the pushes it is sent.</summary>
	sealed class Applicant : IDisposable
	{
		readonly TcpClient client;
		readonly GameServer server;
		public readonly List<string> Pushes = new List<string>();
		public readonly UserRecord User;

		public Applicant(GameServer server = null, string accessToken = "guild-applicant")
		{
			this.server = server = server ?? GameSession.Server;
			client = new TcpClient("127.0.0.1", server.TcpPort);
			string token = (string)Call("userExchangeToken", new { type = "touch", value = accessToken })["result"]["token"];
			Call("userLogin", new { token });
			User = server.Users.Get(server.Users.UidOfToken(token));
			OutOfGuilds(User, server.Guilds);
		}

		/// <summary>The error code of the reply, or null for a result.</summary>
		public string Refusal(string action, object payload)
		{
			return (string)Call(action, payload)["error"]?["code"];
		}

		/// <summary>One request; the reply's payload ({result} or {error}), the pushes before it kept.</summary>
		public JObject Call(string action, object payload)
		{
			RawFrame.Write(client.GetStream(), action, payload, action);
			while (true)
			{
				JObject msg = RawFrame.Read(client.GetStream());
				if ((string)msg["replyMessageId"] == action)
				{
					return JObject.Parse((string)msg["payload"]);
				}
				Pushes.Add(msg["action"] + " " + msg["payload"]);
			}
		}

		public void Dispose()
		{
			OutOfGuilds(User, server.Guilds);
			client.Close();
		}
	}

	/// <summary>The user leaves its guild (disbanding it as leader) and its requests.</summary>
	static void OutOfGuilds(UserRecord user, GuildStore guilds = null)
	{
		guilds = guilds ?? GameSession.Server.Guilds;
		lock (guilds)
		{
			Guild guild = guilds.OfUser(user.Uid);
			if (guild != null && guild.Members[user.Uid].Role == Guild.Leader)
			{
				guilds.Remove(guild.Gid);
			}
			guild?.Leave(user.Uid);
			guilds.All().ForEach(g => g.Requests.RemoveAll(r => r.Uid == user.Uid));
		}
	}

	/// <summary>The player's record before the login: in no guild, with the gems given.</summary>
	static UserRecord Player(int gem)
	{
		UserRecord user;
		GameSession.Server.Users.ExchangeToken(TestUser.GetUser().touchUser.accessToken, out user);
		OutOfGuilds(user);
		user.Gem = gem;
		return user;
	}

	/// <summary>A guild led by the player with the applicant as a member, as the server keeps it.</summary>
	static Guild GuildOf(UserRecord leader, Applicant member, string name)
	{
		lock (GameSession.Server.Guilds)
		{
			Guild guild = GameSession.Server.Guilds.Create(name, leader);
			guild.Join(member.User, Guild.Member);
			return guild;
		}
	}

	static void OpenGuild(GameSession game)
	{
		game.LoginToHall();
		game.Execute("click btn_change");
		game.Execute("click btn_bottom_2/btn_guild");
		Assert.True(game.RunUntil(() => game.Find("UI_Guild") != null, 5));
	}

	static bool Tip(GameSession game, string text)
	{
		return game.RunUntil(() => game.Find("TopRoot").GetComponentsInChildren<UnityEngine.UI.Text>().Any(t => t.name == "item_tips_notice" && t.text == text), 3);
	}

	/// <summary>Closes a view by its close button, which hides it a moment later.</summary>
	static void Close(GameSession game, string view)
	{
		game.Execute("click " + view + "/btn_close");
		Assert.True(game.RunUntil(() => game.Find(view) == null, 3));
	}

	/// <summary>The row of a list whose name text is the one given.</summary>
	static string Row(GameSession game, string list, string name)
	{
		GameObject content = game.Find(list);
		Transform row = content == null ? null : content.GetComponentsInChildren<Transform>().FirstOrDefault(t => t.name.StartsWith("item_") && game.Text(list + "/" + t.name + "/txt_name") == name);
		return row == null ? null : list + "/" + row.name;
	}

	[Fact]
	public void PlayerFindsAGuildCannotCreateOneWithoutTheGemsJoinsAndLeaves()
	{
		using (GameSession game = new GameSession(Device))
		using (Applicant applicant = new Applicant())
		{
			UserRecord user = Player(99);
			applicant.User.Gem = 100;
			int gid = (int)applicant.Call("guildCreate", new { name = "Alpha37" })["result"]["gid"];
			OpenGuild(game);

			// The join list, then a search that finds nothing and one that finds the guild.
			game.Execute("type UI_Guild/InputField no-such-guild");
			game.Execute("click UI_Guild/btn_find");
			Assert.True(Tip(game, "Guild not found"));
			game.Execute("type UI_Guild/InputField alpha3");
			game.Execute("click UI_Guild/btn_find");
			Assert.True(game.RunUntil(() => game.Text("sv_rank_join/item_0/txt_name") == "Alpha37", 3));
			Assert.Equal("1/20", game.Text("sv_rank_join/item_0/txt_member_num"));

			// 99 gems are too few for the config's 100: the dialog says so and sends nothing.
			game.Execute("click UI_Guild/btn_create");
			Assert.Equal("100", game.Text("UI_GuildCreate/txt_gem_num"));
			game.Execute("type UI_GuildCreate/InputField Beta37");
			game.Execute("click UI_GuildCreate/btn_right");
			Assert.True(Tip(game, "Not enough gems"));
			Assert.Null(GameSession.Server.Guilds.OfUser(user.Uid));
			Assert.Equal(99, user.Gem);
			game.Execute("click UI_GuildCreate/btn_left");

			// The application, answered by the guild's leader: the player is in and sees the guild.
			game.Execute("click sv_rank_join/item_0/btn_join");
			Assert.True(game.RunUntil(() => game.Find("sv_rank_join/item_0/already") != null, 3));
			JToken request = applicant.Call("guildListRequests", new { gid })["result"].Single();
			Assert.Equal(user.Uid.ToString(), (string)request["uid"]);
			applicant.Call("guildAnswerRequest", new { gid, id = (int)request["id"], answer = "accept" });
			Assert.True(game.RunUntil(() => game.Text("UI_Guild/node_guild/txt_guild_name") == "Alpha37", 3));
			Assert.True(game.RunUntil(() => game.Text("UI_Guild/node_guild/txt_member_num") == "2/20", 3));
			Assert.True(game.RunUntil(() => Row(game, "UI_Guild/content_member", user.Name) != null, 3));
			Assert.Equal("Member", game.Text(Row(game, "UI_Guild/content_member", user.Name) + "/txt_position"));

			// A member leaves from the board.
			game.Execute("click UI_Guild/btn_board");
			Assert.Equal("Leave", game.Text("node_board_list/btn_exit"));
			game.Execute("click node_board_list/btn_exit");
			game.Execute("click UI_GuildExit/btn_right");
			Assert.True(game.RunUntil(() => game.Find("UI_Guild") == null, 3));
			Assert.Null(GameSession.Server.Guilds.OfUser(user.Uid));
		}
	}

	[Fact]
	public void LeaderEditsTheNoticeTakesInTheApplicantMakesThemViceLeaderAndDisbands()
	{
		using (GameSession game = new GameSession(Device))
		using (Applicant applicant = new Applicant())
		{
			UserRecord user = Player(100);
			OpenGuild(game);
			game.Execute("click UI_Guild/btn_create");
			game.Execute("type UI_GuildCreate/InputField Beta38");
			game.Execute("click UI_GuildCreate/btn_right");
			Assert.True(game.RunUntil(() => game.Text("UI_Guild/node_guild/txt_guild_name") == "Beta38", 3));
			Assert.True(game.RunUntil(() => game.Text("UI_Top/node_content/txt_gem") == "0", 3));
			Guild guild = GameSession.Server.Guilds.OfUser(user.Uid);

			game.Execute("click UI_Guild/node_guild/btn_notice_set");
			game.Execute("type UI_GuildBulletin/InputField Welcome to Beta");
			game.Execute("click UI_GuildBulletin/btn_right");
			Assert.True(game.RunUntil(() => game.Text("UI_Guild/node_guild/txt_notice_content") == "Welcome to Beta", 3));
			Assert.Equal("Welcome to Beta", guild.Introduction);

			// The application reaches the leader as a push and lights the board.
			applicant.Call("guildRequest", new { gid = guild.Gid });
			Assert.True(game.RunUntil(() => game.Find("UI_Guild/btn_board/img_tips") != null, 3));
			game.Execute("click UI_Guild/btn_board");
			game.Execute("click node_board_list/btn_apply");
			Assert.True(game.RunUntil(() => game.Text("UI_GuildApply/item_0/txt_name") == applicant.User.Name, 3));
			game.Execute("click UI_GuildApply/item_0/btn_set_menber");
			Assert.True(Tip(game, "Request accepted"));
			Assert.Equal(Guild.Member, guild.Members[applicant.User.Uid].Role);
			Close(game, "UI_GuildApply");
			Assert.True(game.RunUntil(() => game.Text("UI_Guild/node_guild/txt_member_num") == "2/20", 3));
			Assert.Equal("Welcome to Beta", game.Text("UI_Guild/node_guild/txt_notice_content"));

			// The member's settings, confirmed in the message box.
			game.Execute("click UI_Guild/btn_board");
			game.Execute("click node_board_list/btn_member_board");
			string row = null;
			Assert.True(game.RunUntil(() => (row = Row(game, "UI_GuildMember/content_menber", applicant.User.Name)) != null, 3));
			game.Execute("click " + row + "/btn_set_menber");
			Assert.Equal("Make vice leader", game.Text("UI_GuildMemberSet/btn_set_to/txt_set_to"));
			game.Execute("click UI_GuildMemberSet/btn_set_to");
			game.Execute("click UI_MessageBox(Clone)/btn_right");
			Assert.True(game.RunUntil(() => game.Text(Row(game, "UI_GuildMember/content_menber", applicant.User.Name) + "/txt_position") == "Vice leader", 3));
			Assert.Equal(Guild.Coleader, guild.Members[applicant.User.Uid].Role);
			applicant.Call("ping", null);
			Assert.Contains("guild_role_change_s {\"role\":\"coleader\"}", applicant.Pushes);

			// The leader's board disbands.
			Close(game, "UI_GuildMember");
			game.Execute("click UI_Guild/btn_board");
			Assert.Equal("Disband", game.Text("node_board_list/btn_exit"));
			game.Execute("click node_board_list/btn_exit");
			game.Execute("click UI_GuildDisband/btn_right");
			Assert.True(game.RunUntil(() => game.Find("UI_Guild") == null, 3));
			Assert.Null(GameSession.Server.Guilds.Get(guild.Gid));
			applicant.Call("ping", null);
			Assert.Contains(applicant.Pushes, p => p.StartsWith("notification_s") && p.Contains("GUILD_DISMISS"));
		}
	}

	[Fact]
	public void InvestingInTheBankRaisesItsLevelAndRanksTheInvestor()
	{
		using (GameSession game = new GameSession(Device))
		using (Applicant applicant = new Applicant())
		{
			UserRecord user = Player(100);
			user.Coin = 10000;
			Guild guild = GuildOf(user, applicant, "Gamma39");
			OpenGuild(game);
			game.Execute("click UI_Guild/btn_invest");
			game.Execute("click node_scenes_big/btn_bank");
			Assert.True(game.RunUntil(() => game.Text("UI_GuildLvUp/txt_title") == "Bank", 3));
			Assert.Equal("5000", game.Text("UI_GuildLvUp/txt_funds_num"));

			// Each + adds half a percent of the 5000 coins that pass level 1. The screen takes one
			// investment in 1.5 s of game time, counted from the start.
			game.Execute("wait 1.5");
			for (int i = 0; i < 40; i++)
			{
				game.Execute("click UI_GuildLvUp/+");
			}
			Assert.Equal("1000", game.Text("UI_GuildLvUp/btn_invest/txt_invest_num"));
			game.Execute("click UI_GuildLvUp/btn_invest");
			Assert.True(game.RunUntil(() => game.Text("UI_GuildLvUp/btn_invest/txt_invest_num") == "0", 3));
			Assert.Equal("4000", game.Text("UI_GuildLvUp/txt_funds_num"));
			Assert.Equal(9000, user.Coin);

			game.Execute("wait 1.5");
			for (int i = 0; i < 200; i++)
			{
				game.Execute("click UI_GuildLvUp/+");
			}
			Assert.Equal("4000", game.Text("UI_GuildLvUp/btn_invest/txt_invest_num"));
			game.Execute("click UI_GuildLvUp/btn_invest");
			Assert.True(game.RunUntil(() => game.Text("node_scenes_big/btn_bank/txt_lv") == "Lv.2", 3));
			Assert.Null(game.Find("UI_GuildLvUp"));
			Assert.Equal(2, guild.Buildings["type_2"].level);
			Assert.True(game.RunUntil(() => game.Text("UI_Top/node_content/txt_coin") == "5000", 3));

			game.Execute("click node_scenes_big/btn_bank");
			game.Execute("toggle UI_GuildLvUp/tog_rank");
			Assert.True(game.RunUntil(() => game.Text("UI_GuildLvUp/node_rank/item_0/txt_name") == user.Name, 3));
			Assert.Equal("5000", game.Text("UI_GuildLvUp/node_rank/item_0/txt_invest"));
			Assert.Null(game.Find("UI_GuildLvUp/node_info"));
			OutOfGuilds(user);
		}
	}

	[Fact]
	public void PersonalMissionsAreAcceptedAssistedAndClaimedAndTheActivityBoxOpens()
	{
		using (GameSession game = new GameSession(Device))
		using (Applicant applicant = new Applicant())
		{
			UserRecord user = Player(100);
			Guild guild = GuildOf(user, applicant, "Delta40");
			JArray offered = (JArray)applicant.Call("guildMissionPersonalInfo", new { gid = guild.Gid })["result"]["me"];
			int helped = (int)offered.First(m => (int)m["missionId"] == 1)["id"];
			applicant.Call("guildMissionPersonalAccept", new { gid = guild.Gid, id = helped });
			OpenGuild(game);
			game.Execute("click UI_Guild/btn_task");
			game.Execute("toggle UI_GuildTask/tog_assist");

			// The player's own missions first, then the applicant's, which the player may help.
			Assert.True(game.RunUntil(() => game.Find("pan_assist_task/btn_assist_task") != null, 3));
			game.Execute("click pan_assist_task/btn_accept_task");
			Assert.True(game.RunUntil(() => game.Find("pan_assist_task/btn_processing_task") != null, 3));
			game.Execute("click pan_assist_task/btn_assist_task");
			Assert.True(game.RunUntil(() => game.Find("pan_assist_task/btn_giveup_task") != null, 3));
			PersonalMission own = guild.Missions.Single(m => m.Host == user.Uid && m.Accepted);
			Assert.Contains(guild.Missions.Single(m => m.Id == helped).Participants, p => p.Uid == user.Uid);

			// The player's hands at the table (its game stats) complete both missions and two public
			// ones: 20 + 30 activity of the day.
			user.GameStat.playCount += 10;
			user.GameStat.winCount += 30;
			Close(game, "UI_GuildTask");
			game.Execute("click UI_Guild/btn_task");
			Assert.True(game.RunUntil(() => game.Find("pan_assist_task/btn_receive_award") != null, 3));
			Assert.Null(game.Find("pan_assist_task/btn_giveup_task"));
			int coin = user.Coin;
			for (int claimed = 1; claimed <= 2; claimed++)
			{
				// Each reward shows in the obtain window over the task screen.
				game.Execute("click pan_assist_task/btn_receive_award");
				Assert.True(game.RunUntil(() => game.Find("UI_Obtain") != null, 3));
				Close(game, "UI_Obtain");
				Assert.True(game.RunUntil(() => game.Find("UI_GuildTask") != null, 3));
			}
			Assert.Null(game.Find("pan_assist_task/btn_receive_award"));
			Assert.True(own.Participants[0].Rewarded);
			Assert.True(guild.Missions.Single(m => m.Id == helped).Participants.Single(p => p.Uid == user.Uid).Rewarded);
			Assert.Equal(coin + 2000, user.Coin);

			game.Execute("toggle UI_GuildTask/tog_task");
			Assert.Equal("50/100", game.Text("UI_GuildTask/txt_load_num"));
			long guildCoin = guild.Coin;
			game.Execute("click UI_GuildTask/img_bg_reward");
			Assert.True(game.RunUntil(() => game.Find("UI_Obtain") != null, 3));
			Close(game, "UI_Obtain");
			Assert.True(game.RunUntil(() => game.Find("UI_GuildTask/img_bg_reward/img_already") != null, 3));
			Assert.Equal(new[] { "30" }, user.GuildRewardedActivity);
			Assert.Equal(guildCoin + 100, guild.Coin);
			OutOfGuilds(user);
		}
	}

	[Fact]
	public void AMembersInvestmentThatCompletesAPublicMissionReachesTheOpenTaskScreen()
	{
		using (GameSession game = new GameSession(Device))
		using (Applicant applicant = new Applicant())
		{
			UserRecord user = Player(100);
			Guild guild = GuildOf(user, applicant, "Eta41");
			OpenGuild(game);
			game.Execute("click UI_Guild/btn_task");
			Assert.True(game.RunUntil(() => game.Text("UI_GuildTask/txt_load_num") == "0/100", 3));
			// The screen's own fetches are answered before the member invests.
			game.Execute("wait 1");

			// The member's fifth investment of the day completes the public mission of five: 50 activity.
			for (int i = 0; i < 5; i++)
			{
				applicant.Call("guildContribute", new { gid = guild.Gid, typeId = 1, coin = 1 });
			}
			Assert.True(game.RunUntil(() => game.Text("UI_GuildTask/txt_load_num") == "50/100", 3));
			OutOfGuilds(user);
		}
	}

	[Fact]
	public void RolesDecideWhoAnswersRemovesChangesAndLeaves()
	{
		GameServer server = new GameServer();
		server.Start(0, 0);
		using (Applicant leader = new Applicant(server, "leader"))
		using (Applicant coleader = new Applicant(server, "coleader"))
		using (Applicant member = new Applicant(server, "member"))
		{
			int gid = (int)leader.Call("guildCreate", new { name = "Roles" })["result"]["gid"];
			Assert.Equal("GUILD_NAME_EXISTS", coleader.Refusal("guildCreate", new { name = "Roles" }));
			Assert.Equal("GUILD_ALREADY_IN", leader.Refusal("guildRequest", new { gid }));
			foreach (Applicant joining in new[] { coleader, member })
			{
				joining.Call("guildRequest", new { gid });
				Assert.Equal("GUILD_REQUEST_EXISTS", joining.Refusal("guildRequest", new { gid }));
				int id = (int)leader.Call("guildListRequests", new { gid })["result"].Single()["id"];
				leader.Call("guildAnswerRequest", new { gid, id, answer = "accept" });
				Assert.Equal("GUILD_REQUEST_NOT_FOUND", leader.Refusal("guildAnswerRequest", new { gid, id, answer = "accept" }));
			}
			Assert.Equal("GUILD_NO_PERMISSION", coleader.Refusal("guildChangeRole", new { gid, uid = member.User.Uid.ToString(), role = Guild.Coleader }));
			leader.Call("guildChangeRole", new { gid, uid = coleader.User.Uid.ToString(), role = Guild.Coleader });

			// A member answers no request and edits no notice; a coleader removes members only.
			Assert.Equal("GUILD_NO_PERMISSION", member.Refusal("guildListRequests", new { gid }));
			Assert.Equal("GUILD_NO_PERMISSION", member.Refusal("guildUpdateIntroduction", new { gid, introduction = "hi" }));
			Assert.Equal("GUILD_NO_PERMISSION", member.Refusal("guildKick", new { gid, uid = coleader.User.Uid.ToString() }));
			Assert.Equal("GUILD_NO_PERMISSION", coleader.Refusal("guildKick", new { gid, uid = leader.User.Uid.ToString() }));
			Assert.Null(coleader.Refusal("guildKick", new { gid, uid = member.User.Uid.ToString() }));
			member.Call("ping", null);
			Assert.Contains(member.Pushes, p => p.Contains("GUILD_KICK"));
			Assert.Equal("NOT_IN_GUILD", member.Refusal("guildLeave", new { gid }));

			// The leader disbands rather than leaves, and passing on the lead makes it a member.
			Assert.Equal("GUILD_LEADER_CANNOT_LEAVE", leader.Refusal("guildLeave", new { gid }));
			leader.Call("guildChangeRole", new { gid, uid = coleader.User.Uid.ToString(), role = Guild.Leader });
			leader.Call("ping", null);
			Assert.Contains("guild_role_change_s {\"role\":\"member\"}", leader.Pushes);
			Assert.Equal("GUILD_NO_PERMISSION", leader.Refusal("guildDismiss", new { gid }));
			Assert.Null(leader.Refusal("guildLeave", new { gid }));
			Assert.Equal(Guild.Leader, server.Guilds.Get(gid).Members[coleader.User.Uid].Role);
		}
		server.Stop();
	}

	[Fact]
	public void BuildingsAndMissionsKeepTheirLevelsAndLimits()
	{
		GameServer server = new GameServer();
		server.Start(0, 0);
		using (Applicant player = new Applicant(server, "player"))
		{
			int gid = (int)player.Call("guildCreate", new { name = "Limits" })["result"]["gid"];
			player.User.Coin = 30000;

			// One investment can pass several levels (5000 and 20000 on the bank's rows) up to the
			// last row; then none is taken, nor any in the casino or beyond the player's coins.
			Assert.Equal("COIN_NOT_ENOUGH", player.Refusal("guildContribute", new { gid, typeId = 2, coin = 30001 }));
			Assert.Equal("GUILD_BUILDING_INVALID", player.Refusal("guildContribute", new { gid, typeId = 4, coin = 100 }));
			Assert.Equal(3, (int)player.Call("guildContribute", new { gid, typeId = 2, coin = 20000 })["result"]["level"]);
			Assert.Equal("GUILD_BUILDING_MAX_LEVEL", player.Refusal("guildContribute", new { gid, typeId = 2, coin = 100 }));
			Assert.Equal(10000, player.User.Coin);

			// A box opens once its activity is reached, and once a day.
			Assert.Equal("GUILD_ACTIVITY_INVALID", player.Refusal("guildMissionPublicReward", new { gid, activity = 30 }));
			player.User.GameStat.playCount += 10;
			player.User.GameStat.winCount += 30;
			Assert.Equal(50, (int)player.Call("guildMissionPublicInfo", new { gid })["result"]["activity"]);
			player.Call("guildMissionPublicReward", new { gid, activity = 30 });
			Assert.Equal("GUILD_ACTIVITY_INVALID", player.Refusal("guildMissionPublicReward", new { gid, activity = 30 }));
			Assert.Equal("GUILD_ACTIVITY_INVALID", player.Refusal("guildMissionPublicReward", new { gid, activity = 60 }));

			// A mission rewards once it is complete, and once; a new one of its kind is offered after,
			// up to three taken a day.
			int Offer() => (int)player.Call("guildMissionPersonalInfo", new { gid })["result"]["me"].First(m => (int)m["missionId"] == 1 && (string)m["status"] == "none")["id"];
			for (int taken = 0; taken < 3; taken++)
			{
				int id = Offer();
				player.Call("guildMissionPersonalAccept", new { gid, id });
				Assert.Equal("GUILD_MISSION_INVALID", player.Refusal("guildMissionPersonalReward", new { gid, id }));
				player.User.GameStat.playCount += 5;
				Assert.Single((JArray)player.Call("guildMissionPersonalReward", new { gid, id })["result"]);
				Assert.Equal("GUILD_MISSION_INVALID", player.Refusal("guildMissionPersonalReward", new { gid, id }));
			}
			Assert.Equal("GUILD_MISSION_ACCEPT_LIMIT", player.Refusal("guildMissionPersonalAccept", new { gid, id = Offer() }));
		}
		server.Stop();
	}
}
