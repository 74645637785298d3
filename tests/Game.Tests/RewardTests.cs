// Rewards and progress as a player takes them from the hall, through the real client and the
// server stand-in: the day's sign-in, the seven-day reward, the login and online-time rewards, the
// donation and yesterday's rank, the daily tasks with their box and the achievements after a hand,
// the level reward, the bankruptcy aid and the buff of the day.
using System;
using System.Linq;
using System.Reflection;
using Server;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection(GameSession.Collection)]
public class RewardTests
{
	/// <summary>
	/// The test user's record as a new player's who has picked a name and role, before the login;
	/// the records of the one server last the whole run.
	/// </summary>
	static UserRecord NewPlayer(Action<UserRecord> setup = null)
	{
		GameSession.Server.Users.ExchangeToken(TestUser.GetUser().touchUser.accessToken, out UserRecord u);
		// A fresh player sits at no table: the seat is left, or its table would still drop the player later.
		u.Table?.Leave(u);
		UserRecord fresh = new UserRecord(u.Uid) { Initialized = true, TimeZoneOffset = TimeHelper.GetTimeZoneOffset() };
		setup?.Invoke(fresh);
		lock (u)
		{
			foreach (FieldInfo f in typeof(UserRecord).GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				f.SetValue(u, f.GetValue(fresh));
			}
		}
		return u;
	}

	static void SignedToday(UserRecord u)
	{
		u.SignedDays.Add(u.Today);
	}

	/// <summary>Quick play, auto-play on, the hand to its end, and back to the hall from the result.</summary>
	static void PlayAHand(GameSession game)
	{
		Table.BotDelayMin = Table.BotDelayMax = 5;
		Table.DealDelay = 0;
		int played = game.User.GameStat.playCount;
		game.Execute("click btn_start");
		Assert.True(game.RunUntil(() => game.Find("content_robot") != null, 20), game.Execute("tree"));
		game.Execute("click content_robot");
		Assert.True(game.RunUntil(() => game.User.GameStat.playCount > played && game.Find("UI_Result2(Clone)/btn_back") != null, 120), game.Execute("tree"));
		game.Execute("click UI_Result2(Clone)/btn_back");
		Assert.True(game.RunUntil(() => game.Find("ui_hall") != null, 20), game.Execute("tree"));
	}

	/// <summary>Closes the hall's offers in front (VIP, sale, moon girl) until the view at the path shows, as a player would.</summary>
	static bool CloseOffersUntil(GameSession game, string path)
	{
		return game.RunUntil(() =>
		{
			foreach (string offer in new[] { "UI_PowerVip/btn_close", "UI_Sale/btn_close", "UI_Activity_2(Clone)/btn_close" })
			{
				if (game.Find(path) == null && game.Find(offer) != null)
				{
					game.Execute("click " + offer);
				}
			}
			return game.Find(path) != null;
		}, 15);
	}

	[Fact]
	public void TheDaysSignInGivesItsRewardAndCompletesTheSignInTask()
	{
		using (GameSession game = new GameSession())
		{
			UserRecord u = NewPlayer();
			game.LoginToHall();
			Assert.True(game.RunUntil(() => game.Find("UI_Sign/btn_sign") != null, 10), game.Execute("tree"));
			Assert.Equal("0", game.Text("UI_Sign/txt_sign_days"));
			game.Execute("click UI_Sign/btn_sign");
			Assert.True(game.RunUntil(() => game.Find("UI_Sign/img_sign_already") != null && game.Find("UI_Obtain") != null, 10), game.Execute("tree"));
			Assert.Equal("1", game.Text("UI_Sign/txt_sign_days"));
			Assert.Equal("500", game.Text("UI_Obtain/num"));
			// The day's 500 and the 1000 of the task "Sign in today", which this completes.
			Assert.Equal(UserRecord.StartCoin + 1500, u.Coin);
			Assert.True(u.Missions["mission_1"].isDone);
		}
	}

	[Fact]
	public void TheFirstDayOfTheSevenDayRewardIsTakenAndTheNextWaitsForDayTwo()
	{
		using (GameSession game = new GameSession())
		{
			UserRecord u = NewPlayer(SignedToday);
			game.LoginToHall();
			game.Execute("click btn_signreward");
			Assert.True(game.RunUntil(() => game.Find("UI_SignReward/btn_buy") != null, 10), game.Execute("tree"));
			Assert.Equal("100 gems", game.Text("UI_SignReward/item_reward_days_1/txt_name"));
			game.Execute("click UI_SignReward/btn_buy");
			Assert.True(game.RunUntil(() => game.Find("UI_SignReward/item_reward_days_1/img_bg_already") != null, 10), game.Execute("tree"));
			Assert.Equal(UserRecord.StartGem + 100, u.Gem);
			Assert.Equal(new[] { 1 }, u.SevenLoginRewardedDays);
			Assert.True(game.RunUntil(() => game.Text("UI_Top/node_content/txt_gem") == (UserRecord.StartGem + 100).ToString(), 5));
		}
	}

	[Fact]
	public void WelfareGivesTheLoginRewardAndTheOnlineRewardOnceItsTimeHasPassed()
	{
		using (GameSession game = new GameSession())
		{
			UserRecord u = NewPlayer(SignedToday);
			try
			{
				game.LoginToHall();
				// The hall's first requests (the login reward's among them) answer before the player looks.
				game.Execute("wait 2");
				game.Execute("click btn_boon");
				Assert.True(game.RunUntil(() => game.Find("UI_Boon/node_online") != null, 10), game.Execute("tree"));
				// Before its time the online reward is refused by the view's own tip.
				game.Execute("click node_online/img_bg_not/btn_not");
				Assert.Equal(I18nCfg.GetI18nWithLang("txt_time_not_reach"), game.Text("TopRoot/item_tips_notice"));

				game.Execute("toggle tog_login");
				game.Execute("click node_login/btn_draw");
				Assert.True(game.RunUntil(() => u.LoginRewardDay == u.Today && game.Find("UI_Obtain") != null, 10), game.Execute("tree"));
				Assert.Equal(UserRecord.StartCoin + HallHandlers.LoginRewardCoin, u.Coin);

				// Five minutes on: the heartbeat brings the server's time, and the tab shows the claim.
				GameServer.ClockShift = 301;
				Assert.True(game.RunUntil(() => TJTimeMgr.Instance.GetServerTime() >= GameServer.Now, 20));
				game.Execute("click UI_Boon/btn_close");
				game.Execute("click btn_boon");
				Assert.True(game.RunUntil(() => game.Find("node_online/img_bg_draw/btn_draw_2") != null, 10), game.Execute("tree UI_Boon"));
				game.Execute("click node_online/img_bg_draw/btn_draw_2");
				Assert.True(game.RunUntil(() => u.OnlineRewardLevel == 1, 10));
				Assert.Equal(UserRecord.StartCoin + HallHandlers.LoginRewardCoin + 500, u.Coin);
			}
			finally
			{
				GameServer.ClockShift = 0;
				TJTimeMgr.Instance.OnSyncServerTime(GameServer.Now);
			}
		}
	}

	[Fact]
	public void ADonationCorrectsAMistypedAmountAndYesterdaysRankShowsTheDonors()
	{
		using (GameSession game = new GameSession())
		{
			int yesterday = GameServer.Now / 86400 - 1;
			GameSession.Server.Users.ExchangeToken("rewards-test-donor", out UserRecord donor);
			donor.Donations[yesterday] = 8000;
			UserRecord u = NewPlayer(r => { SignedToday(r); r.Donations[yesterday] = 3000; });
			game.LoginToHall();
			game.Execute("wait 2");
			game.Execute("click btn_boon");
			game.Execute("toggle tog_donate");
			Assert.True(game.RunUntil(() => game.Text("node_donate/txt_rank_me") == "2", 10), game.Execute("tree UI_Boon"));
			game.Execute("click node_donate/btn_donate");
			Assert.True(game.RunUntil(() => game.Find("UI_Donate/btn_donation") != null, 10), game.Execute("tree"));
			// Not a number: the amount goes back to the least one can give.
			game.Execute("type UI_Donate/input_field_coin 2,500");
			Assert.Equal("1000", game.Find("UI_Donate/input_field_coin").GetComponent<InputField>().text);
			game.Execute("type UI_Donate/input_field_coin 2500");
			game.Execute("click UI_Donate/btn_donation");
			Assert.True(game.RunUntil(() => game.Text("node_donate/txt_donate_me") == "2500", 10), game.Execute("tree"));
			Assert.Equal(string.Format(I18nCfg.GetI18nWithLang("txt_donate_coin_success"), 2500), game.Text("TopRoot/item_tips_notice"));
			Assert.Equal(UserRecord.StartCoin - 2500, u.Coin);

			game.Execute("click node_donate/btn_check");
			Assert.True(game.RunUntil(() => game.Find("UI_DonateRank/rank_me") != null, 10), game.Execute("tree"));
			Assert.Equal("3000", game.Text("UI_DonateRank/rank_me/txt_coin_num"));
			Assert.Equal(donor.Name, game.Text("UI_DonateRank/content_play/txt_name"));
		}
	}

	[Fact]
	public void AfterAHandTheDailyTaskShowsItsProgressItsBoxAndAnAchievementAreClaimed()
	{
		using (GameSession game = new GameSession())
		{
			UserRecord u = NewPlayer();
			game.LoginToHall();
			game.Execute("click UI_Sign/btn_sign");
			Assert.True(game.RunUntil(() => u.Missions["mission_1"].isDone, 10));
			// Two hands of "Play 3 hands" played before: this hand completes it.
			lock (u)
			{
				u.Missions["mission_2"].value = 2;
			}
			PlayAHand(game);
			game.Execute("click btn_task");
			// Signed in and three hands played; a won hand adds the task "Win a hand".
			Assert.True(game.RunUntil(() => game.Text("UI_Task/txt_load_num") == u.MissionActivity + "/100", 10), game.Execute("tree UI_Task"));
			Assert.Equal(u.GameStat.winCount > 0 ? 70 : 40, u.MissionActivity);
			Transform row = game.Find("UI_Task/content_task").transform.Cast<Transform>().First(t => game.Text("UI_Task/content_task/" + t.name) != null && PlayerHost.TextOf(t.Find("txt_explan").gameObject) == "Play 3 hands");
			Assert.Equal("3/3", PlayerHost.TextOf(row.Find("txt_num").gameObject));
			Assert.True(row.Find("img_already").gameObject.activeSelf);
			// Five boxes, at 20 to 100 activity: the last two are not reached, so not claimed.
			Assert.NotNull(game.Find("UI_Task/img_bg_reward5"));
			Assert.Null(game.Find("UI_Task/img_bg_reward4/img_already"));
			Assert.Null(game.Find("UI_Task/img_bg_reward5/img_already"));
			game.Execute("click UI_Task/img_bg_reward");
			Assert.True(game.RunUntil(() => u.RewardedActivity.Contains("20") && game.Find("UI_Obtain") != null, 10), game.Execute("tree"));
			Assert.True(game.RunUntil(() => game.Find("UI_Task/img_bg_reward/img_already") != null, 10), game.Execute("tree UI_Task"));

			// The newcomer's first step, a hand played, has its reward (a won hand may list another
			// achievement's reward first: the first one listed is claimed).
			game.Execute("toggle tog_achievement");
			Assert.True(game.RunUntil(() => game.Find("content_achievement/btn_receive") != null, 10), game.Execute("tree UI_Task"));
			Func<int> levels = () => { lock (u) { return u.Achievements.Properties().Sum(p => (int)p.Value["level"]); } };
			int before = levels();
			game.Execute("click content_achievement/btn_receive");
			Assert.True(game.RunUntil(() => levels() == before + 1, 10), game.Execute("tree UI_Task"));
		}
	}

	[Fact]
	public void TheTaskBoxsTreasureGoesToTheBagAndOpensTheTreasureGuide()
	{
		using (GameSession game = new GameSession())
		{
			UserRecord u = NewPlayer(r => { SignedToday(r); Progress.NewDay(GameSession.Server, r); r.MissionActivity = 40; });
			game.LoginToHall();
			int treasures = u.Treasures.Count;
			game.Execute("click btn_task");
			Assert.True(game.RunUntil(() => game.Text("UI_Task/txt_load_num") == "40/100", 10), game.Execute("tree UI_Task"));
			game.Execute("click UI_Task/img_bg_reward2");
			Assert.True(game.RunUntil(() => u.Treasures.Count == treasures + 1 && game.Find("UI_Obtain") != null, 10), game.Execute("tree"));
			Assert.Equal(101, (int)u.Treasures.Last()["treasureTypeId"]);
			Assert.True(CloseOffersUntil(game, "UI_TreasureGuide"), game.Execute("tree"));
		}
	}

	[Fact]
	public void ALevelReachedInAHandPopsUpAndItsRewardIsTaken()
	{
		using (GameSession game = new GameSession())
		{
			UserRecord u = NewPlayer(r => { SignedToday(r); r.Exp = 95; });
			game.LoginToHall();
			PlayAHand(game);
			Assert.Equal(2, u.Level);
			Assert.True(CloseOffersUntil(game, "UI_LvUp/btn_sure"), game.Execute("tree"));
			Assert.Equal("2", game.Text("UI_LvUp/txt_lv"));
			Assert.Equal("1000", game.Text("UI_LvUp/txt_coin_num"));
			int coin = u.Coin;
			game.Execute("click UI_LvUp/btn_sure");
			Assert.True(game.RunUntil(() => u.UnrewardedLevels.Count == 0, 10));
			Assert.Equal(coin + 1000, u.Coin);
		}
	}

	[Fact]
	public void BelowTheLineTheBankruptcyAidIsOfferedAndGivesItsCoins()
	{
		using (GameSession game = new GameSession())
		{
			UserRecord u = NewPlayer(r => { SignedToday(r); r.Coin = 100; });
			game.LoginToHall();
			Assert.True(game.RunUntil(() => game.Find("UI_BankruptAid/btn_sure") != null, 10), game.Execute("tree"));
			Assert.Equal(string.Format(I18nCfg.GetI18nWithLang("txt_bankrupt_aid_cnt"), 1), game.Text("UI_BankruptAid/txt_desc_num2"));
			game.Execute("click UI_BankruptAid/btn_sure");
			Assert.True(game.RunUntil(() => u.Coin == 600, 10));
			Assert.Equal(1, u.TodayBankruptcyAidCount);
		}
	}

	[Fact]
	public void TheBuffOfTheDayOpensFromTheHall()
	{
		using (GameSession game = new GameSession())
		{
			UserRecord u = NewPlayer(SignedToday);
			game.LoginToHall();
			game.Execute("click node_left/btn_daily_buff");
			Assert.True(game.RunUntil(() => game.Find("UI_Buff/txt_name") != null, 10), game.Execute("tree"));
			Server.DailyBuffVo buff = DailyBuffHandlers.Buff(u);
			Assert.Equal(DailyBuffCfg.GetTitleImg((enDailyBuff)buff.typeId).en, game.Text("UI_Buff/txt_buff_name"));
			Assert.StartsWith(DailyBuffCfg.GetDesc((enDailyBuff)buff.typeId).en.Split('{')[0], game.Text("UI_Buff/txt_name"));
			Assert.Contains(buff.param1 + "%", game.Text("UI_Buff/txt_name"));
		}
	}

	[Fact]
	public void WithNoAidLeftTodayABankruptPlayerIsOfferedCoinsInstead()
	{
		using (GameSession game = new GameSession())
		{
			NewPlayer(r => { SignedToday(r); r.Coin = 100; r.ProgressDay = r.Today; r.TodayBankruptcyAidCount = 2; });
			game.LoginToHall();
			// The store's first coin product (CoinGuideView) rather than another aid.
			Assert.True(game.RunUntil(() => game.Find("UI_BankruptTips") != null, 10), game.Execute("tree"));
			Assert.Null(game.Find("UI_BankruptAid"));
		}
	}

	[Fact]
	public void AVipTaskIsLockedForOthersAndItsButtonLeadsToTheVipOffer()
	{
		using (GameSession game = new GameSession())
		{
			NewPlayer(SignedToday);
			game.LoginToHall();
			// The hall's own VIP offer first, closed.
			Assert.True(game.RunUntil(() => game.Find("UI_PowerVip/btn_close") != null, 10), game.Execute("tree"));
			game.Execute("click UI_PowerVip/btn_close");
			Assert.True(game.RunUntil(() => game.Find("UI_PowerVip") == null, 10), game.Execute("tree"));
			game.Execute("click btn_task");
			Assert.True(game.RunUntil(() => game.Find("content_task/item_task_vipnull(Clone)/btn_go") != null, 10), game.Execute("tree UI_Task"));
			Assert.Equal("Play 5 hands", game.Text("content_task/item_task_vipnull(Clone)/txt_explan"));
			game.Execute("click content_task/item_task_vipnull(Clone)/btn_go");
			Assert.True(game.RunUntil(() => game.Find("UI_PowerVip") != null, 10), game.Execute("tree"));
		}
	}
}
