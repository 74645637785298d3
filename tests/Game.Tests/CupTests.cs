// The cup as a player goes through it from the hall, through the client and the server stand-in's
// race: signing up (with too few coins first), a cup hand, a sponsorship, a bet on a finalist and
// the message board; the server's clock is moved into the stage each needs, a week of its own for
// each test so that each has a race of its own.
using System;
using System.Linq;
using Server;
using UnityEngine;
using Xunit;

[Collection(GameSession.Collection)]
public class CupTests : IDisposable
{
	const string Result = "UI_Result2(Clone)";

	public CupTests()
	{
		Table.BotDelayMin = 20;
		Table.BotDelayMax = 60;
		Table.DealDelay = 1500;
	}

	public void Dispose()
	{
		GameServer.ClockShift = 0;
	}

	/// <summary>Moves the server's clock to that hour of a day of the week (0 Sunday), weeks ahead.</summary>
	static void ClockTo(int weeksAhead, int dayOfWeek, int hour)
	{
		int now = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		int sunday = now / 86400 - (now / 86400 + 4) % 7;
		GameServer.ClockShift = (sunday + 7 * weeksAhead + dayOfWeek) * 86400 + hour * 3600 - now;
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

	/// <summary>The session's user with these coins and gems, logged in to the hall.</summary>
	static UserRecord Login(GameSession game, int coin, int gem)
	{
		UserRecord user;
		GameSession.Server.Users.ExchangeToken(TestUser.GetUser().touchUser.accessToken, out user);
		user.Coin = coin;
		user.Gem = gem;
		LoginToHall(game);
		return user;
	}

	/// <summary>To the hall, and on until a heartbeat has given the client the server's moved clock.</summary>
	static void LoginToHall(GameSession game)
	{
		game.LoginToHall();
		Assert.True(game.RunUntil(() => Math.Abs(TJTimeMgr.Instance.GetServerTime() - GameServer.Now) < 60, 20));
	}

	/// <summary>From the hall to the cup screen, once the client has the race's stage.</summary>
	static void OpenCup(GameSession game, string stage)
	{
		Click(game, "btn_cup", "UI_Cup/node_race");
		Assert.True(game.RunUntil(() => game.Text("UI_Cup/node_race/txt_title_race") == stage, 5), game.Execute("tree UI_Cup"));
	}

	[Fact]
	public void ASignUpShortOfCoinsIsFilledUpWithGemsAndTheEntrantPlaysACupHand()
	{
		ClockTo(10, 1, 10);
		using (GameSession game = new GameSession("dev-pc-1.example"))
		{
			UserRecord user = Login(game, 3000, 100);
			OpenCup(game, "Knockout round");
			Assert.Equal("Sign up: ", game.Text("UI_Cup/node_race/txt_join"));

			// The ticket costs 5000 coins: the code offers to fill up the 2000 lacking with 20 gems.
			Click(game, "UI_Cup/node_race/btn_join", "UI_CoinLess/txt_short");
			Assert.Equal("You need 2000 more coins", game.Text("UI_CoinLess/txt_short"));
			Assert.Equal("Fill up with 20 gems?", game.Text("UI_CoinLess/txt_explam"));
			game.Execute("click UI_CoinLess/btn_right");
			Assert.True(game.RunUntil(() => game.Text("UI_Cup/node_race/txt_join") == "Join", 5), game.Execute("tree UI_Cup"));
			Assert.Equal(0, user.Coin);
			Assert.Equal(80, user.Gem);
			Assert.Equal(CupRace.StartScore.ToString(), game.Text("UI_Cup/node_cup/txt_integral_num"));

			// Join seats the entrant at a cup table with the stand-in entrants, playing for score.
			CupRace race = CupRace.Current(GameSession.Server);
			game.Execute("click UI_Cup/node_race/btn_join");
			Assert.True(game.RunUntil(() => game.Find("UI_CommonTable") != null && user.Table?.State == "request_move", 15), game.Execute("tree"));
			Assert.Equal("cupRace_room", user.Table.RoomType);
			Assert.All(user.Table.Seats.Where(s => s.User != user), s => Assert.True(race.Entrants.ContainsKey(s.User.Uid)));
			Assert.Equal("Score table", game.Text("UI_CommonTable/txt_odds_1"));
			Assert.EndsWith(">" + CupRace.StartScore, game.Text("UI_CommonTable/pan_info_me/txt_coin"));

			// My turns by the hint, to the result: the hand is settled in the race's score, not coins.
			TableTests.PlayToResult(game);
			Assert.Equal(0, user.Coin);
			Assert.Equal(CupRace.StartScore + user.LastHandCurrency, race.Entrants[user.Uid].Score);
			int score = race.Entrants[user.Uid].Score;
			Assert.EndsWith(Math.Abs(user.LastHandCurrency) + "score", game.Text(Result + "/img_bg_me_1/txt_win_num"));

			// Back from the result, the cup screen shows the score left.
			game.Execute("click " + Result + "/btn_back");
			Assert.True(game.RunUntil(() => game.Find("UI_CommonTable") == null && game.Text("UI_Cup/node_cup/txt_integral_num") == score.ToString(), 10), game.Execute("tree"));
			user.Table?.Leave(user);
		}
	}

	[Fact]
	public void AnEntrantOutOfScoreIsSponsoredAndOnFinalDayBetsOnAFinalistAndMeetsOnItsBoard()
	{
		// The knockout: an entrant whose score is spent takes the first sponsorship for its gems.
		ClockTo(11, 1, 10);
		CupRace race;
		UserRecord user;
		using (GameSession game = new GameSession("dev-pc-2.example"))
		{
			user = Login(game, 10000, 100);
			race = CupRace.Current(GameSession.Server);
			race.Entrants[user.Uid] = new CupEntrant { Uid = user.Uid, Score = 0 };
			OpenCup(game, "Knockout round");
			Assert.True(game.RunUntil(() => TableTests.Interactable(game, "UI_Cup/node_race/btn_sponsor"), 5), game.Execute("tree UI_Cup"));
			Click(game, "UI_Cup/node_race/btn_sponsor", "UI_CupSponsor/txt_gain_integral");
			Assert.Equal("Earn 100 score", game.Text("UI_CupSponsor/txt_gain_integral"));
			Assert.Equal("20", game.Text("UI_CupSponsor/txt_cost"));
			Assert.Equal("Sponsorships left: 2", game.Text("UI_CupSponsor/txt_left_times"));
			Click(game, "UI_CupSponsor/btn_sponsor", "UI_MessageBox(Clone)");
			Assert.Equal(100, race.Entrants[user.Uid].Score);
			Assert.Equal(80, user.Gem);
			Assert.Equal("Sponsorships left: 1", game.Text("UI_CupSponsor/txt_left_times"));
			game.Execute("click UI_MessageBox(Clone)/btn_middle");
			Assert.True(game.RunUntil(() => game.Text("UI_Cup/node_cup/txt_integral_num") == "100" && !TableTests.Interactable(game, "UI_Cup/node_race/btn_sponsor"), 5), game.Execute("tree UI_Cup"));
		}

		// The final's morning: the seed race's best ten play it, and bets on them are open.
		ClockTo(11, 3, 10);
		using (GameSession game = new GameSession("dev-pc-2.example"))
		{
			LoginToHall(game);
			OpenCup(game, "Final");
			CupEntrant finalist = race.Ranked(CupRace.Final)[0];
			Assert.Equal(10, race.Ranked(CupRace.Final).Count);
			Assert.Equal("seedRace", race.Entrants[user.Uid].Status);
			Click(game, "UI_Cup/node_race/btn_top_10_buy", "UI_CupTop100/content_top/item_0/group_10");
			string row = "UI_CupTop100/content_top/item_0";
			Assert.Equal(UserName(finalist.Uid), game.Text(row + "/txt_name"));
			Assert.Equal("Odds：<color=#FDEF16FF>10X</color>", game.Text(row + "/group_10/txt_odds"));

			// A bet of the least stake, confirmed, leaves the coins and shows on the row at new odds.
			Click(game, row + "/group_10/pan_btn/btn_betting", "UI_CupBetPanel(Clone)/btn_buy");
			Assert.Equal("1000", game.Text("UI_CupBetPanel(Clone)/txt_bet_min"));
			Click(game, "UI_CupBetPanel(Clone)/btn_buy", "UI_MessageBox(Clone)/btn_right");
			game.Execute("click UI_MessageBox(Clone)/btn_right");
			Assert.True(game.RunUntil(() => game.Text(row + "/group_10/txt_bet_total") == "1000", 5), game.Execute("tree " + row));
			Assert.Equal(9000, user.Coin);
			Assert.Equal(1000, race.Guesses[user.Uid][finalist.Uid]);
			Assert.True(game.RunUntil(() => game.Text(row + "/group_10/txt_odds") == "Odds：<color=#FDEF16FF>5.5X</color>", 5));

			// The finalist's board: another's message is there; a message posted shows under it,
			// the other's can be liked once, one's own not at all.
			int other = race.Ranked(CupRace.Final)[1].Uid;
			CupHandlers.LeaveMessage(GameSession.Server, other, finalist.Uid, "See you at the final");
			Click(game, row + "/group_10/btn_message", "UI_CupMessage/content_message/item_0");
			Assert.Equal(UserName(finalist.Uid), game.Text("UI_CupMessage/txt_name"));
			Assert.Equal("See you at the final", game.Text("UI_CupMessage/content_message/item_0/txt_integral_content"));
			game.Execute("type UI_CupMessage/InputField Good luck");
			game.Execute("click UI_CupMessage/btn_message_1");
			Assert.True(game.RunUntil(() => game.Text("UI_CupMessage/content_message/item_1/txt_integral_content") == "Good luck", 5), game.Execute("tree UI_CupMessage"));
			Assert.Equal(user.Name, game.Text("UI_CupMessage/content_message/item_1/txt_name_2"));
			game.Execute("click UI_CupMessage/content_message/item_0/btn_praise");
			Assert.True(game.RunUntil(() => game.Text("UI_CupMessage/content_message/item_0/txt_praise_num") == "1", 5));
			game.Execute("click UI_CupMessage/content_message/item_1/btn_praise");
			Assert.True(game.RunUntil(() => HasTip("You cannot like your own message"), 2));
			Assert.Equal(new[] { 1, 0 }, race.Messages.Where(m => m.Host == finalist.Uid).Select(m => m.Likes.Count));

			// Opened again, the board knows the message liked.
			game.Execute("click UI_CupMessage/btn_back");
			Assert.True(game.RunUntil(() => game.Find("UI_CupMessage") == null, 2));
			Click(game, row + "/group_10/btn_message", "UI_CupMessage/content_message/item_0");
			Assert.Equal("1", game.Text("UI_CupMessage/content_message/item_0/txt_praise_num"));
			game.Execute("click UI_CupMessage/content_message/item_0/btn_praise");
			Assert.True(game.RunUntil(() => HasTip("You already liked this"), 2));
		}

		// The race closes when the next one opens: the bet on the champion is paid at its odds.
		ClockTo(11, 4, 10);
		CupRace.Current(GameSession.Server);
		Assert.Equal(9000 + 5500, user.Coin);
	}

	[Fact]
	public void AnEntrantWithoutScoreMayNotJoinAndIsLeftOutOfTheSeedRace()
	{
		ClockTo(12, 1, 10);
		UserRecord user;
		CupRace race;
		using (GameSession game = new GameSession("dev-pc-1.example"))
		{
			user = Login(game, 10000, 100);
			race = CupRace.Current(GameSession.Server);
			race.Entrants[user.Uid] = new CupEntrant { Uid = user.Uid, Score = 0 };
			OpenCup(game, "Knockout round");
			Assert.True(game.RunUntil(() => game.Text("UI_Cup/node_race/txt_join") == "Join", 5));
			game.Execute("click UI_Cup/node_race/btn_join");
			Assert.True(game.RunUntil(() => HasTip("No score, you cannot join"), 2));
			Assert.Null(user.Table);
		}

		// The seed race takes those of the knockout with score only.
		ClockTo(12, 2, 13);
		using (GameSession game = new GameSession("dev-pc-1.example"))
		{
			LoginToHall(game);
			OpenCup(game, "Seed round");
			Assert.Equal("knockoutRace", race.Entrants[user.Uid].Status);
			Assert.Equal(CupRace.Field, race.Ranked(CupRace.Seed).Count);
			Assert.NotNull(game.Find("UI_Cup/img_out"));
			game.Execute("click UI_Cup/node_race/btn_join");
			Assert.True(game.RunUntil(() => HasTip("You were knocked out"), 2));
			Assert.Null(user.Table);
		}
	}

	[Fact]
	public void AnEntrantOfTheSeedRaceMayNotJoinBeforeItsWindowOpens()
	{
		ClockTo(13, 1, 10);
		UserRecord user;
		using (GameSession game = new GameSession("dev-pc-1.example"))
		{
			user = Login(game, 10000, 100);
			CupRace.Current(GameSession.Server).Entrants[user.Uid] = new CupEntrant { Uid = user.Uid, Score = 100000 };
		}

		// The seed race is played from noon: in the morning its entrant is told so, and not queued.
		ClockTo(13, 2, 9);
		using (GameSession game = new GameSession("dev-pc-1.example"))
		{
			LoginToHall(game);
			OpenCup(game, "Seed round");
			Assert.True(game.RunUntil(() => game.Text("UI_Cup/node_race/txt_join") == "Join", 5), game.Execute("tree UI_Cup"));
			game.Execute("click UI_Cup/node_race/btn_join");
			Assert.True(game.RunUntil(() => HasTip("The cup is not open yet"), 2), game.Execute("tree"));
			Assert.Null(user.Table);
		}
	}

	static string UserName(int uid) => GameSession.Server.Users.Get(uid).Name;
}
