// The bag, compound and treasure jobs as a player runs them from the hall, through the real client
// and the server stand-in. Each test starts from a new user's bag: boxes 11 x2, double-exp cards
// 8 x2, card counters 16 x2, erasers 24 x3, small gems 101 x6, and the treasures 105, 105, 101, 201.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Server;
using UnityEngine;
using Xunit;

[Collection(GameSession.Collection)]
public class BagTests
{
	/// <summary>Logs in with the test user's record put back to a new user's bag and treasures.</summary>
	static UserRecord LoginWithNewBag(GameSession game)
	{
		UserRecord user;
		GameSession.Server.Users.ExchangeToken(TestUser.GetUser().touchUser.accessToken, out user);
		UserRecord fresh = new UserRecord(user.Uid);
		lock (user)
		{
			user.Items = fresh.Items;
			user.Treasures = fresh.Treasures;
			user.EquippedTreasures = fresh.EquippedTreasures;
			user.RarityRefreshTimes = fresh.RarityRefreshTimes;
			user.NextTreasureId = fresh.NextTreasureId;
			user.DoubleExp = 0;
			user.Coin = UserRecord.StartCoin;
			user.Gem = UserRecord.StartGem;
		}
		game.LoginToHall();
		return user;
	}

	static void Open(GameSession game, string button, string view)
	{
		game.Execute("click " + button);
		Assert.True(game.RunUntil(() => game.Find(view) != null, 5), view + " does not open\n" + game.Execute("tree"));
	}

	/// <summary>Waits for a tip with the text, as the Player's tree shows it.</summary>
	static void AssertTip(GameSession game, string text)
	{
		Assert.True(game.RunUntil(() => game.Execute("tree").Contains("\"" + text + "\""), 5), "no tip " + text + "\n" + game.Execute("tree"));
	}

	[Fact]
	public void TheBagListsItemsByTabAndABoxShowsWhatItGave()
	{
		using (GameSession game = new GameSession())
		{
			UserRecord user = LoginWithNewBag(game);
			Open(game, "btn_bag", "UI_Bag");
			string[] counts = Enumerable.Range(1, 5).Select(i => game.Text("UI_Bag/content_all/pan_item_all_" + i + "/txt_icon_num")).ToArray();
			Assert.Equal(new[] { "2", "2", "2", "3", "6" }, counts);
			Assert.Equal("Mystery box", game.Text("UI_Bag/all_right/txt_name_1"));

			// The box tab holds the box alone (its node is shown by the prefab's toggle wiring, which
			// the blank prefab lacks, so its list is read where the mediator filled it).
			game.Execute("toggle UI_Bag/tog_box");
			Transform boxes = game.Find("UI_Bag").transform.Find("node_content/node_box/sv_box/content_box");
			Assert.True(game.RunUntil(() => boxes.childCount == 4, 1));
			Assert.Equal("2", PlayerHost.TextOf(boxes.GetChild(0).Find("pan_item_box_1/txt_icon_num").gameObject));
			Assert.Equal("", PlayerHost.TextOf(boxes.GetChild(0).Find("pan_item_box_2/txt_icon_num").gameObject));

			// Two boxes at once: the box window shows both boxes' coins and items.
			game.Execute("click UI_Bag/node_use_num/+");
			Assert.Equal("Use: 2", game.Text("UI_Bag/node_use_num/txt_use_num"));
			Open(game, "UI_Bag/all_right/btn_use", "UI_Openbox");
			Assert.Equal("coins", game.Text("UI_Openbox/sv_icon/item_mini_item(Clone)/txt_item_name"));
			Assert.Equal("1000", game.Text("UI_Openbox/sv_icon/item_mini_item(Clone)/num"));
			Transform second = game.Find("UI_Openbox/sv_icon").transform.GetChild(1);
			Assert.Equal("Card counter (4 h)", PlayerHost.TextOf(second.Find("txt_item_name").gameObject));
			Assert.Equal(UserRecord.StartCoin + 1000, user.Coin);
			Assert.Equal(0, user.ItemCount(11));
			Assert.Equal(4, user.ItemCount(16));
			Assert.True(game.RunUntil(() => game.Text("UI_Top/node_content/txt_coin") == user.Coin.ToString(), 5));
		}
	}

	[Fact]
	public void ADoubleExpCardStartsTheBuffAndIsRefusedWhileItRuns()
	{
		using (GameSession game = new GameSession())
		{
			UserRecord user = LoginWithNewBag(game);
			Open(game, "btn_bag", "UI_Bag");
			game.Execute("click UI_Bag/pan_item_all_2");
			Assert.Equal("Double exp card (4 h)", game.Text("UI_Bag/all_right/txt_name_1"));
			game.Execute("click UI_Bag/all_right/btn_use");
			AssertTip(game, "Used Double exp card (4 h)");
			Assert.InRange(user.DoubleExp - GameServer.Now, 14400 - 60, 14400);
			Assert.Equal(1, user.ItemCount(8));
			UserProxy proxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
			Assert.Equal(user.DoubleExp, proxy.UserInfo.buff.doubleExp);

			// While the buff runs the card is not used again.
			Assert.True(game.RunUntil(() => game.Text("UI_Bag/pan_item_all_2/txt_icon_num") == "1", 5));
			game.Execute("click UI_Bag/pan_item_all_2");
			game.Execute("click UI_Bag/all_right/btn_use");
			AssertTip(game, "A month card is already active");
			game.Execute("wait 1");
			Assert.Equal(1, user.ItemCount(8));
		}
	}

	[Fact]
	public void ItemsSellForTheirCoinsAndASecondSellOfTheSameStackIsRefused()
	{
		using (GameSession game = new GameSession())
		{
			UserRecord user = LoginWithNewBag(game);
			Open(game, "btn_bag", "UI_Bag");
			game.Execute("click UI_Bag/pan_item_all_4");
			Open(game, "UI_Bag/all_right/btn_sell", "UI_MessageBox(Clone)");
			Assert.Equal("Sell 3 for 50 coins each?", game.Text("UI_MessageBox(Clone)/txt_content_1"));
			// "Don't ask again today", then OK; the sell button is pressed again before the bag has
			// its answer, so it asks for the same three erasers.
			game.Execute("toggle UI_MessageBox(Clone)/tog_check");
			game.Execute("click UI_MessageBox(Clone)/btn_right");
			game.Execute("click UI_Bag/all_right/btn_sell");
			AssertTip(game, "Sold Eraser for coins\u00D7150");
			AssertTip(game, "You don't have that many of this item");
			Assert.Equal(UserRecord.StartCoin + 150, user.Coin);
			Assert.Equal(0, user.ItemCount(24));
			Assert.True(game.RunUntil(() => game.Text("UI_Bag/all_right/txt_name_1") == "Mystery box", 5));
		}
	}
}
