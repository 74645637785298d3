// The store, the purchases with real money and the limited-time offers as a player reaches them from
// the hall: goods bought with gems and coins (and the store's own refusals), purchases that are only
// started and stay unpaid, the sale, the VIP page, the mid-autumn goals, the money tree, the
// cumulative-spend rewards and the month card. Gems bought with real money are never paid here: where
// a job needs them, the test itself marks them on the record (UserRecord.PaidGem).
using System;
using System.Linq;
using Server;
using Xunit;

[Collection(GameSession.Collection)]
public class StoreTests : IDisposable
{
	public void Dispose()
	{
		GameServer.ClockShift = 0;
	}

	const string Coin = "UI_Top/node_content/txt_coin";
	const string Gem = "UI_Top/node_content/txt_gem";

	/// <summary>The server's record of the session's test user, with these coins and gems and nothing bought or taken.</summary>
	static UserRecord Player(int coin, int gem)
	{
		UserRecord user;
		GameSession.Server.Users.ExchangeToken(TestUser.GetUser().touchUser.accessToken, out user);
		lock (user)
		{
			user.Coin = coin;
			user.Gem = gem;
			user.Items.Clear();
			user.PurchasesStarted.Clear();
			user.PaidGem = 0;
			user.TimeLimitRewardIds.Clear();
			user.MoneyTreeCollectDateline = 0;
			user.PurchaseRewardIds.Clear();
			user.MonthCardEndDateline = 0;
			user.MonthCardCollectDateline = 0;
		}
		return user;
	}

	/// <summary>Clicks the button once it shows, and waits for the view.</summary>
	static void Open(GameSession game, string button, string view)
	{
		Assert.True(game.RunUntil(() => game.Find(button) != null, 5), button + " does not show\n" + game.Execute("tree"));
		game.Execute("click " + button);
		Assert.True(game.RunUntil(() => game.Find(view) != null, 5), view + " does not open\n" + game.Execute("tree"));
	}

	/// <summary>Waits for the text at the path (numbers roll to their new value over some frames).</summary>
	static void Shows(GameSession game, string path, string text)
	{
		Assert.True(game.RunUntil(() => game.Text(path) == text, 5), path + " shows " + game.Text(path) + ", not " + text + "\n" + game.Execute("tree"));
	}

	static int BagCount(int typeId)
	{
		return ((ItemProxy)AppFacade.Instance.RetrieveProxy(ItemProxy.NAME)).GetItemNum(typeId.ToString());
	}

	[Fact]
	public void TheStoreSellsCoinsForGemsAndABoxForCoinsAndRefusesWhatTheGemsDoNotCover()
	{
		using (GameSession game = new GameSession())
		{
			UserRecord user = Player(10000, 100);
			game.LoginToHall();
			Open(game, "btn_store", "UI_Store");
			game.Execute("toggle tog_common");

			// The fifth good gives 1000 coins for its gems: two of them.
			Open(game, "list_common/item_purchase(Clone)#5/btn_buy", "UI_StoreBatch");
			game.Execute("click UI_StoreBatch/+");
			Shows(game, "UI_StoreBatch/txt_amount_num", "2000");
			int cost = int.Parse(game.Text("UI_StoreBatch/txt_spend_num"));
			game.Execute("click UI_StoreBatch/btn_buy");
			Shows(game, Coin, "12000");
			Shows(game, Gem, (100 - cost).ToString());

			// More of them than the gems left pay for: the store's own check stops it.
			Open(game, "list_common/item_purchase(Clone)#5/btn_buy", "UI_StoreBatch");
			while (int.Parse(game.Text("UI_StoreBatch/txt_spend_num")) <= 100 - cost)
			{
				game.Execute("click UI_StoreBatch/+");
			}
			game.Execute("click UI_StoreBatch/btn_buy");
			Assert.True(game.RunUntil(() => game.Find("UI_MessageBox(Clone)") != null, 5));
			Shows(game, "UI_MessageBox(Clone)/txt_content_2", "Not enough gems. Go to the store?");
			game.Execute("click UI_MessageBox(Clone)/btn_left");

			// The second good, a box (item 11) for 2000 coins, goes into the bag.
			Open(game, "list_common/item_purchase(Clone)#2/btn_buy", "UI_StoreBatch");
			game.Execute("click UI_StoreBatch/btn_buy");
			Assert.True(game.RunUntil(() => BagCount(11) == 1, 5));
			Shows(game, Coin, "10000");
			Shows(game, Gem, (100 - cost).ToString());
			Assert.Equal(100 - cost, user.Gem);
		}
	}

	[Fact]
	public void CoinsTheBoxLacksAreFilledUpWithGemsOnceThePlayerAgrees()
	{
		using (GameSession game = new GameSession())
		{
			UserRecord user = Player(1500, 100);
			game.LoginToHall();
			Open(game, "btn_store", "UI_Store");
			game.Execute("toggle tog_common");
			Open(game, "list_common/item_purchase(Clone)#2/btn_buy", "UI_StoreBatch");
			game.Execute("click UI_StoreBatch/btn_buy");
			Assert.True(game.RunUntil(() => game.Find("UI_CoinLess") != null, 5));
			Shows(game, "UI_CoinLess/txt_short", "You need 500 more coins");
			Shows(game, "UI_CoinLess/txt_explam", "Fill up with 5 gems?");
			game.Execute("click UI_CoinLess/btn_right");
			Assert.True(game.RunUntil(() => BagCount(11) == 1, 5));
			Shows(game, Coin, "0");
			Shows(game, Gem, "95");
			Assert.Equal(95, user.Gem);
		}
	}

	[Fact]
	public void ABankruptPlayerWithTheAidsUsedUpIsOfferedACoinPackWhichStaysUnpaid()
	{
		using (GameSession game = new GameSession())
		{
			UserRecord user = Player(300, 100);
			user.ProgressDay = user.Today;
			user.TodayBankruptcyAidCount = 2;
			game.LoginToHall();
			// Coins filled up with gems for a box: the check that follows finds the player bankrupt.
			Open(game, "btn_store", "UI_Store");
			game.Execute("toggle tog_common");
			Open(game, "list_common/item_purchase(Clone)#2/btn_buy", "UI_StoreBatch");
			game.Execute("click UI_StoreBatch/btn_buy");
			Open(game, "UI_CoinLess/btn_right", "UI_BankruptTips");
			Shows(game, "UI_BankruptTips/txt_explam_2", "Pay US$0.99 for 20000 coins");
			game.Execute("click UI_BankruptTips/btn_buy");
			Assert.True(game.RunUntil(() => user.PurchasesStarted.Count == 1, 5));
			Assert.Equal(1, user.PurchasesStarted.Values.Single());
			game.Execute("wait 2");
			Assert.Empty(user.ProductBought);
			Shows(game, Coin, "0");
		}
	}

	[Fact]
	public void ACoinPackForRealMoneyIsStartedAndStaysUnpaid()
	{
		using (GameSession game = new GameSession())
		{
			UserRecord user = Player(10000, 100);
			game.LoginToHall();
			Open(game, "btn_store", "UI_Store");
			Shows(game, "list_coin/item_coin(Clone)#1/txt_buy_price", "US$0.99");
			game.Execute("click list_coin/item_coin(Clone)#1/btn_buy");
			Assert.True(game.RunUntil(() => user.PurchasesStarted.Count == 1, 5));
			Assert.Equal(1, user.PurchasesStarted.Values.Single());
			// The editor bridge's billing never answers: nothing is paid or given.
			game.Execute("wait 2");
			Assert.Empty(user.ProductBought);
			Shows(game, Coin, "10000");
			Shows(game, Gem, "100");
		}
	}

	[Fact]
	public void TheSaleShowsItsPackAndItsPurchaseStaysUnpaid()
	{
		using (GameSession game = new GameSession())
		{
			UserRecord user = Player(10000, 100);
			// The sale and the moon girl's pack are offered in turn: an even day is the sale's.
			GameServer.ClockShift = user.Today % 2 * 86400;
			game.LoginToHall();
			// The hall shows the sale once the purchase list has come, with the offer's time left.
			Assert.True(game.RunUntil(() => !string.IsNullOrEmpty(game.Text("btn_sale/txt_time_sale")), 5));
			Open(game, "btn_sale", "UI_Sale");
			Shows(game, "UI_Sale/btn_buy/txt_buy", "US$2.99");
			Shows(game, "UI_Sale/txt_buy_num", "US$5.98");
			Shows(game, "UI_Sale/node_role_1/txt_role_name", "Lily");
			game.Execute("click UI_Sale/btn_buy");
			Assert.True(game.RunUntil(() => user.PurchasesStarted.Count == 1, 5));
			Assert.Equal(6, user.PurchasesStarted.Values.Single());
			game.Execute("wait 2");
			Assert.Empty(user.ProductBought);
			Assert.NotNull(game.Find("ui_hall/btn_sale"));
		}
	}

	[Fact]
	public void OnTheOtherDayThePackIsTheMoonGirlsAndItsPurchaseStaysUnpaid()
	{
		using (GameSession game = new GameSession())
		{
			UserRecord user = Player(10000, 100);
			GameServer.ClockShift = (1 - user.Today % 2) * 86400;
			game.LoginToHall();
			Assert.True(game.RunUntil(() => game.Find("ui_hall/btn_activity") != null && game.Find("ui_hall/btn_sale") == null, 5), game.Execute("tree ui_hall"));
			Open(game, "btn_activity", "UI_Activity_2(Clone)");
			Shows(game, "UI_Activity_2(Clone)/txt_hks1", "US$4.99");
			game.Execute("click UI_Activity_2(Clone)/btn_buy");
			Assert.True(game.RunUntil(() => user.PurchasesStarted.Count == 1, 5));
			Assert.Equal(7, user.PurchasesStarted.Values.Single());
		}
	}

	[Fact]
	public void TheVipPageListsItsBenefitsAndItsPurchaseStaysUnpaid()
	{
		using (GameSession game = new GameSession())
		{
			UserRecord user = Player(10000, 100);
			game.LoginToHall();
			Open(game, "btn_vip", "UI_PowerVip");
			Shows(game, "UI_PowerVip/btn_buy/txt_buy", "US$9.99");
			Shows(game, "UI_PowerVip/content_power/item_vip(Clone)#3/txt_line2", "Get 10 gems every day");
			game.Execute("click UI_PowerVip/btn_buy");
			Assert.True(game.RunUntil(() => user.PurchasesStarted.Count == 1, 5));
			Assert.Equal(4, user.PurchasesStarted.Values.Single());
			game.Execute("wait 2");
			Assert.Empty(user.ProductBought);
		}
	}

	[Fact]
	public void TheMidAutumnGoalSendsToTheStoreUntilItsGemsAreBoughtThenGivesItsReward()
	{
		using (GameSession game = new GameSession())
		{
			UserRecord user = Player(10000, 100);
			game.LoginToHall();
			Open(game, "btn_Festival", "UI_Activity_1");
			Shows(game, "UI_Activity_1/node_list_1/txt_explain", "Top up 100 gems");
			Shows(game, "UI_Activity_1/node_list_1/txt_num_loading", "0/100");
			Open(game, "UI_Activity_1/node_list_1/btn_ctrl", "UI_Store");
			Assert.NotNull(game.Find("UI_Store/panel_purchase"));

			// Gems bought with real money, as a paid purchase would count them.
			user.PaidGem = 100;
			game.Execute("click UI_Store/btn_close");
			game.Execute("click btn_Festival");
			Shows(game, "UI_Activity_1/node_list_1/txt_num_loading", "100/100");
			game.Execute("click UI_Activity_1/node_list_1/btn_ctrl");
			Shows(game, Coin, "30000");
			Assert.NotNull(game.Find("UI_Activity_1/node_list_1/img_already"));
			Shows(game, "UI_Activity_1/node_list_2/txt_num_loading", "100/300");
		}
	}

	[Fact]
	public void TheMoneyTreeGivesItsLevelsCoinsThenCoolsDown()
	{
		using (GameSession game = new GameSession())
		{
			UserRecord user = Player(10000, 100);
			game.LoginToHall();
			Open(game, "btn_moneytree", "UI_MoneyTree(Clone)");
			Shows(game, "UI_MoneyTree(Clone)/txt_lv", "Tree level 1");
			Shows(game, "UI_MoneyTree(Clone)/node_award/txt_num1", "0/1000");
			game.Execute("click UI_MoneyTree(Clone)/btn_get_award");
			Shows(game, "UI_Obtain/num", "2000");
			Assert.Equal(12000, user.Coin);
			Shows(game, "UI_MoneyTree(Clone)/node_award/txt_num3", "2000");
			Assert.False(game.Find("UI_MoneyTree(Clone)/btn_get_award").GetComponent<UnityEngine.UI.Button>().interactable);
			Assert.Matches("^(04:00:00|03:59:..)$", game.Text("UI_MoneyTree(Clone)/node_award/txt_time"));
			Assert.Equal(2000, user.MoneyTreeTotalCoin);
		}
	}

	[Fact]
	public void ACumulativeSpendTierIsTakenOnceItsGemsAreBought()
	{
		using (GameSession game = new GameSession())
		{
			UserRecord user = Player(10000, 100);
			user.PaidGem = 100;
			game.LoginToHall();
			Open(game, "btn_boon", "UI_Boon");
			game.Execute("toggle tog_grand_total");
			const string Tier = "UI_Boon/content_grand_total/item_grand_total(Clone)#";
			Shows(game, Tier + "1/txt_receive", "Collect");
			Shows(game, Tier + "2/txt_receive", "Top up");
			game.Execute("click " + Tier + "1/btn_receive");
			Shows(game, Coin, "20000");
			Assert.Equal(new[] { 1 }, user.PurchaseRewardIds);
			// Tiers taken go to the end of the list.
			Assert.True(game.RunUntil(() => game.Find(Tier + "3/img_already") != null, 5));
			Assert.Null(game.Find(Tier + "3/btn_receive"));
		}
	}

	[Fact]
	public void TheMonthCardItemStartsTheCardWhichGivesItsDailyRewardOnceADay()
	{
		using (GameSession game = new GameSession())
		{
			UserRecord user = Player(10000, 100);
			user.Items.Add(new ItemRecord { TypeId = 7, Quantity = 1 });
			game.LoginToHall();
			// The month card item of the bag starts the card.
			Open(game, "btn_bag", "UI_Bag");
			game.Execute("click UI_Bag/pan_item_all_1");
			Shows(game, "UI_Bag/all_right/txt_name_1", "Month card");
			game.Execute("click UI_Bag/all_right/btn_use");
			UserProxy proxy = (UserProxy)AppFacade.Instance.RetrieveProxy(UserProxy.NAME);
			Assert.True(game.RunUntil(() => proxy.IsInMonthCard(), 5));
			Assert.InRange(user.MonthCardEndDateline - GameServer.Now, 30 * 86400 - 60, 30 * 86400);
			Assert.Equal(0, user.ItemCount(7));
			game.Execute("click UI_Bag/btn_close");
			Open(game, "node_left/btn_month_card", "UIMonthcard");
			Shows(game, "UIMonthcard/btn_welfare/Text", "Collect");
			game.Execute("click UIMonthcard/btn_welfare");
			Shows(game, Coin, "12000");
			Shows(game, Gem, "140");
			Shows(game, "UIMonthcard/btn_welfare/Text", "Already collected today");
			Assert.False(game.Find("UIMonthcard/btn_welfare").GetComponent<UnityEngine.UI.Button>().interactable);
		}
	}
}
