// The card table as a player reaches it from the Player's start, through the client and the server
// stand-in: quick play, the deal, plays, hints and passes, the result, continue, auto-play, leaving,
// and coming back to a hand after quitting.
using System.Linq;
using Server;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection(GameSession.Collection)]
public class TableTests
{
	const string Me = "UI_Play/pan_me";
	const string Result = "UI_Result2(Clone)";

	public TableTests()
	{
		Table.BotDelayMin = 5;
		Table.BotDelayMax = 15;
		Table.DealDelay = 1500;
	}

	static int HandCount(GameSession game)
	{
		GameObject hand = game.Find(Me + "/hand_cards");
		return hand == null ? 0 : Enumerable.Range(0, hand.transform.childCount).Count(i => hand.transform.GetChild(i).gameObject.activeInHierarchy);
	}

	internal static bool Interactable(GameSession game, string path)
	{
		GameObject go = game.Find(path);
		return go != null && go.GetComponent<Button>().interactable;
	}

	/// <summary>My turn: the clock runs over my hand.</summary>
	internal static bool MyTurn(GameSession game)
	{
		return game.Find(Me + "/game_clock") != null && Interactable(game, Me + "/btn_hint");
	}

	static void QuickPlay(GameSession game)
	{
		game.LoginToHall();
		game.Execute("click ui_hall/node_right/btn_start");
		Assert.True(game.RunUntil(() => HandCount(game) == 13 && game.User.Table?.State == "request_move", 15), game.Execute("tree"));
	}

	/// <summary>
	/// Plays my turns to the result as a player would: the hint's choice, or the pass it makes when
	/// nothing beats the table. onTurn may take a turn itself (true).
	/// </summary>
	internal static void PlayToResult(GameSession game, System.Func<bool> onTurn = null)
	{
		while (game.RunUntil(() => MyTurn(game) || game.Find(Result) != null, 30) && game.Find(Result) == null)
		{
			if (onTurn?.Invoke() != true)
			{
				game.Execute("click " + Me + "/btn_hint");
				if (Interactable(game, Me + "/btn_play"))
				{
					game.Execute("click " + Me + "/btn_play");
				}
			}
			Assert.True(game.RunUntil(() => !MyTurn(game), 5));
		}
		Assert.NotNull(game.Find(Result));
	}

	[Fact]
	public void QuickPlayRunsAHandToTheSettledResultContinuesAndLeaves()
	{
		using (GameSession game = new GameSession("dev-pc-2.example"))
		{
			QuickPlay(game);
			UserRecord user = game.User;
			int coin = user.Coin;
			Seat seat = user.Table.SeatOf(user);
			Assert.Equal(4, user.Table.Seats.Count);
			Assert.Equal(13, seat.Hand.Count);

			// The first play is shown over my hand and leaves it.
			bool played = false;
			PlayToResult(game, () =>
			{
				int before = HandCount(game);
				game.Execute("click " + Me + "/btn_hint");
				if (played || !Interactable(game, Me + "/btn_play"))
				{
					return false;
				}
				game.Execute("click " + Me + "/btn_play");
				Assert.True(game.RunUntil(() => game.Find(Me + "/play_me/special_card_normal(Clone)") != null, 5), game.Execute("tree " + Me));
				Assert.Equal(before - seat.Hand.Count, game.Find(Me + "/play_me/special_card_normal(Clone)/play_cards").transform.childCount);
				Assert.True(game.RunUntil(() => HandCount(game) == seat.Hand.Count, 1));
				return played = true;
			});

			// The result shows the coins the server settled, and the table the coins left.
			Assert.Equal(coin + user.LastHandCurrency, user.Coin);
			Assert.Equal((user.LastHandCurrency > 0 ? "+" : "") + user.LastHandCurrency, game.Text(Result + "/node_result/img_bg_me_2/txt_coin"));
			Assert.EndsWith(">" + user.Coin, game.Text("UI_CommonTable/pan_info_me/txt_coin"));

			// Continue deals the next hand (at this table, or at one of the zone the coins now fit).
			game.Execute("click " + Result + "/btn_again_1");
			Assert.True(game.RunUntil(() => game.Find(Result) == null && HandCount(game) == 13 && user.Table?.State == "request_move", 15), game.Execute("tree"));

			// Auto-play makes my move once a play is on the table; taken off, the turns are mine again.
			seat = user.Table.SeatOf(user);
			bool auto = false;
			PlayToResult(game, () =>
			{
				if (auto || MgrHelper.Table.FrontPlayer == null)
				{
					return false;
				}
				game.Execute("click UI_CommonTable/content_robot");
				Assert.True(game.RunUntil(() => (int)user.Table.Status(user)["stateData"]["player"] != seat.Player, 5));
				game.Execute("click UI_CommonTable/content_robot");
				return auto = true;
			});
			Assert.True(auto);

			// Leaving the result returns to the hall.
			game.Execute("click " + Result + "/btn_back");
			Assert.True(game.RunUntil(() => game.Find("ui_hall") != null && game.Find("UI_CommonTable") == null, 10));
			Assert.EndsWith(user.Coin.ToString(), game.Text("UI_Top/node_content/txt_coin"));
		}
	}

	[Fact]
	public void APlayerWhoQuitsMidHandIsBroughtBackToTheTable()
	{
		UserRecord user;
		using (GameSession game = new GameSession("dev-pc-3.example"))
		{
			QuickPlay(game);
			user = game.User;
		}
		try
		{
			using (GameSession game = new GameSession("dev-pc-3.example"))
			{
				Seat seat = user.Table.SeatOf(user);
				Assert.True(game.RunUntil(() => HandCount(game) == seat.Hand.Count && game.Find("UI_CommonTable") != null, 30), game.Execute("tree"));
				Assert.Null(game.Find("ui_hall"));
				Assert.Null(game.Find("UI_Launch"));
			}
		}
		finally
		{
			user.Table?.Leave(user);
		}
	}

	/// <summary>The text of the newest notice over the views.</summary>
	static string LastTip()
	{
		Transform top = UIRoot.Instance.topRoot;
		for (int i = top.childCount - 1; i >= 0; i--)
		{
			if (top.GetChild(i).name == "item_tips_notice")
			{
				return top.GetChild(i).GetComponent<Text>().text;
			}
		}
		return null;
	}

	[Fact]
	public void IllegalSelectionsAreRefusedAndWithTheNextHoldingOneCardASingleMustBeTheHighest()
	{
		using (GameSession game = new GameSession("dev-pc-2.example"))
		{
			QuickPlay(game);
			UserRecord user = game.User;
			Seat seat = user.Table.SeatOf(user);
			B2TableMgr table = MgrHelper.Table;
			Player me = table.GetPlayer(enTableSite.Me);
			try
			{
				// My first turn to follow a single that two of my cards beat; the turns before it are
				// passed or played by the hint.
				while (game.RunUntil(() => MyTurn(game), 30))
				{
					if (table.FrontPlayer != null && !table.IsMine(table.FrontPlayer) && table.FrontCards.GetCards().Count == 1
						&& me.HandCard.Count(c => c.Compare(table.FrontCards.GetCards()[0]) == enCardCompare.enGreater) >= 2)
					{
						break;
					}
					game.Execute("click " + Me + "/btn_hint");
					if (Interactable(game, Me + "/btn_play"))
					{
						game.Execute("click " + Me + "/btn_play");
					}
					Assert.True(game.RunUntil(() => !MyTurn(game), 5));
				}
				var ordered = me.HandCard.OrderBy(c => B2Rule.GetCardCompareValue(c)).ToList();
				CardVo front = table.FrontCards.GetCards()[0];
				CardVo beats = ordered.First(c => c.Compare(front) == enCardCompare.enGreater);
				CardVo highest = ordered.Last();

				// Two cards that form no hand: the play button stays off.
				game.Execute("click " + Me + "/hand_cards/" + CardViewUtil.GetCardName(ordered[0]));
				game.Execute("click " + Me + "/hand_cards/" + CardViewUtil.GetCardName(ordered.First(c => c.Num != ordered[0].Num)));
				Assert.False(Interactable(game, Me + "/btn_play"));
				game.Execute("click " + Me + "/btn_reset");

				// The seat after me is down to one card (as the server would have told): a lower single
				// and a pass are refused with the rule's message, and nothing goes to the server.
				table.GetPlayer(enTableSite.Next).InitHandCards(1);
				game.Execute("click " + Me + "/hand_cards/" + CardViewUtil.GetCardName(beats));
				Assert.True(Interactable(game, Me + "/btn_play"));
				game.Execute("click " + Me + "/btn_play");
				Assert.Equal(I18nCfg.GetI18nWithLang("txt_next_play_one_1"), LastTip());
				game.Execute("click " + Me + "/btn_pass");
				Assert.Equal(I18nCfg.GetI18nWithLang("txt_next_play_one_2"), LastTip());
				game.Execute("wait 0.5");
				Assert.Equal(me.HandCard.Count, seat.Hand.Count);
				Assert.True(MyTurn(game));

				// The highest single goes.
				game.Execute("click " + Me + "/btn_reset");
				game.Execute("click " + Me + "/hand_cards/" + CardViewUtil.GetCardName(highest));
				game.Execute("click " + Me + "/btn_play");
				Assert.True(game.RunUntil(() => !seat.Hand.Contains(new Card((int)highest.Color, (int)highest.Num)), 5));
			}
			finally
			{
				user.Table?.Leave(user);
			}
		}
	}

	[Fact]
	public void TheCardCounterAndTheHandRecordOpenFromThePropsWhileTheirBuffsRun()
	{
		using (GameSession game = new GameSession("dev-pc-1.example"))
		{
			game.LoginToHall();
			UserRecord user = game.User;
			user.CountCard = user.HistoryRecord = GameServer.Now + 3600;
			game.Execute("click ui_hall/node_right/btn_start");
			Assert.True(game.RunUntil(() => HandCount(game) == 13 && game.Find("UI_CommonTable/btn_props") != null, 15));
			try
			{
				game.Execute("click UI_CommonTable/btn_props");
				game.Execute("click PropTipArea/Content/count");
				game.Execute("click UI_CommonTable/btn_props");
				game.Execute("click PropTipArea/Content/record");
				Assert.True(game.RunUntil(() => game.Find("UIFunctionRecord(Clone)") != null && game.Find("UIFunctionHistory(Clone)") != null, 5), game.Execute("tree"));
				// A card played leaves the counter (my hint's choice, if the opening is mine).
				CardVo first = null;
				Assert.True(game.RunUntil(() => (first = MgrHelper.Table.FrontCards?.GetCards()[0]) != null || MyTurn(game), 15));
				if (first == null)
				{
					game.Execute("click " + Me + "/btn_hint");
					game.Execute("click " + Me + "/btn_play");
					Assert.True(game.RunUntil(() => (first = MgrHelper.Table.FrontCards?.GetCards()[0]) != null, 5));
				}
				string[] name = CardViewUtil.GetCardName(first).Split('_');
				Assert.True(game.RunUntil(() => game.Find("UIFunctionRecord(Clone)/item_" + name[1] + "/" + name[2].ToLower()) == null, 2));
				Assert.NotNull(game.Find("UIFunctionRecord(Clone)/item_" + name[1]));
			}
			finally
			{
				user.Table?.Leave(user);
			}
		}
	}

	[Fact]
	public void WhileTheDoubleExpCardRunsAHandGivesTwiceTheExpAndTheTableAndResultSaySo()
	{
		using (GameSession game = new GameSession("dev-pc-1.example"))
		{
			UserRecord user;
			GameSession.Server.Users.ExchangeToken(TestUser.GetUser().touchUser.accessToken, out user);
			user.DoubleExp = GameServer.Now + 3600;
			try
			{
				QuickPlay(game);
				Assert.True(((CommonTableProxy)AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME)).me.doubleExp);
				PlayToResult(game);
				AllMoveResult result = ((AllMovedRes)((ResultView)UIMgr.Instance.GetTopView()).Data).players.Single(p => p.profile.uid == user.Uid).result;
				int exp = user.LastHandWon ? Progress.WinExp : Progress.HandExp;
				Server.DailyBuffVo buff = DailyBuffHandlers.Buff(user);
				exp += buff.typeId == 2 ? exp * buff.param1 / 100 : 0;
				Assert.True(result.doubleExp);
				Assert.Equal(2 * exp, result.exp);
			}
			finally
			{
				user.DoubleExp = 0;
				user.Table?.Leave(user);
			}
		}
	}

	[Fact]
	public void WithTooFewCoinsForAnyZoneQuickPlayFillsUpWithGemsOnConfirm()
	{
		using (GameSession game = new GameSession("dev-pc-1.example"))
		{
			UserRecord user;
			GameSession.Server.Users.ExchangeToken(TestUser.GetUser().touchUser.accessToken, out user);
			user.Coin = 120;
			user.Gem = 100;
			game.LoginToHall();
			game.Execute("click ui_hall/node_right/btn_start");
			Assert.True(game.RunUntil(() => game.Find("UI_CoinLess") != null, 5), game.Execute("tree"));
			Assert.Equal("You need 380 more coins", game.Text("UI_CoinLess/txt_short"));
			Assert.Equal("Fill up with 4 gems?", game.Text("UI_CoinLess/txt_explam"));
			try
			{
				game.Execute("click UI_CoinLess/btn_right");
				Assert.True(game.RunUntil(() => HandCount(game) == 13, 15), game.Execute("tree"));
				Assert.Equal(96, user.Gem);
				Assert.Equal(520, user.Coin);
				Assert.Equal(1, user.Table.Zone);
			}
			finally
			{
				user.Table?.Leave(user);
			}
		}
	}

	[Fact]
	public void AChosenZoneSeatsThePlayerAtItsBetAndTheQueueCanBeLeft()
	{
		// The bots stay away while the player looks at the queue.
		Table.BotDelayMin = Table.BotDelayMax = 60000;
		try
		{
			using (GameSession game = new GameSession("dev-pc-1.example"))
			{
				game.LoginToHall();
				UserRecord user = game.User;
				user.Coin = 10000;
				game.Execute("click ui_hall/node_right/btn_game_hall");
				Assert.True(game.RunUntil(() => game.Find("UI_SelectGame/item_place/vs_free") != null, 5));
				game.Execute("click UI_SelectGame/item_place/vs_free");
				Assert.True(game.RunUntil(() => game.Find("UI_CommonTable/content_back") != null, 5), game.Execute("tree"));
				Assert.Equal(1, user.Table.Zone);
				Assert.Equal(user.Table.Bet.ToString(), game.Text("UI_CommonTable/txt_odds"));
				game.Execute("click UI_CommonTable/content_back");
				Assert.True(game.RunUntil(() => game.Find("ui_hall") != null && game.Find("UI_CommonTable") == null, 5));
				Assert.Null(user.Table);
			}
		}
		finally
		{
			Table.BotDelayMin = 5;
			Table.BotDelayMax = 15;
		}
	}

	[Fact]
	public void AtTheTableAnEmojiAndAPhraseGoToEverySeatAndMyProfileOpens()
	{
		using (GameSession game = new GameSession("dev-pc-1.example"))
		{
			QuickPlay(game);
			UserRecord user = game.User;
			try
			{
				game.Execute("click UI_CommonTable/btn_sticker");
				Assert.True(game.RunUntil(() => game.Find("UI_Message(Clone)/content_emoji/item_emoji(Clone)") != null, 5));
				game.Execute("click UI_Message(Clone)/content_emoji/item_emoji(Clone)");
				Assert.True(game.RunUntil(() => game.Find(Me + "/node_sticker") != null && game.Find(Me + "/node_sticker").transform.childCount == 1, 5));
				// A canned phrase with the default voice (no voice column of its own) shows over my seat.
				game.Execute("click UI_CommonTable/btn_sticker");
				game.Execute("toggle UI_Message(Clone)/tog_text");
				Assert.True(game.RunUntil(() => game.Find("UI_Message(Clone)/content_text/item_text(Clone)") != null, 5), game.Execute("tree UI_Message(Clone)"));
				string phrase = game.Text("UI_Message(Clone)/content_text/item_text(Clone)/txt_chat2");
				game.Execute("click UI_Message(Clone)/content_text/item_text(Clone)");
				Assert.True(game.RunUntil(() => game.Find(Me + "/node_chat") != null && game.Text(Me + "/node_chat/txt_chat") == phrase, 5), phrase);
				game.Execute("click UI_CommonTable/pan_info_me/img_bg_avatar");
				Assert.True(game.RunUntil(() => game.Find("UI_MePlayInfo(Clone)") != null, 5));
				Assert.Equal(user.Name, game.Text("UI_MePlayInfo(Clone)/txt_name"));
				Assert.Equal(user.Coin.ToString(), game.Text("UI_MePlayInfo(Clone)/txt_coin"));
				Assert.Equal("Win rate (last 100): " + user.GameStat.last100WinRate, game.Text("UI_MePlayInfo(Clone)/txt_last_100_win_rate"));
			}
			finally
			{
				user.Table?.Leave(user);
			}
		}
	}
}
