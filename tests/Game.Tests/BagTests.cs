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
	const string Result = "UI_Result2(Clone)";

	/// <summary>Logs in with the test user's record put back to a new user's bag and treasures, then changed.</summary>
	static UserRecord LoginWithNewBag(GameSession game, Action<UserRecord> change = null)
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
			change?.Invoke(user);
		}
		game.LoginToHall();
		return user;
	}

	static void Open(GameSession game, string button, string view)
	{
		game.Execute("click " + button);
		Assert.True(game.RunUntil(() => game.Find(view) != null, 5), view + " does not open\n" + game.Execute("tree"));
	}

	/// <summary>The compound window of a user who has only the counters 16 x2 and the small gems 101 x6.</summary>
	static UserRecord OpenCompoundWithCountersAndGems(GameSession game)
	{
		UserRecord user = LoginWithNewBag(game, u => u.Items.RemoveAll(i => i.TypeId != 16 && i.TypeId != 101));
		Open(game, "btn_composite", "UI_Composite");
		return user;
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

			// The box tab holds the box alone.
			game.Execute("toggle UI_Bag/tog_box");
			Assert.Equal("2", game.Text("UI_Bag/content_box/item_box(Clone)/pan_item_box_1/txt_icon_num"));
			Assert.Null(game.Find("UI_Bag/content_box/item_box(Clone)/pan_item_box_2/img_bg_icon2/img_icon_2"));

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
			AssertTip(game, "Double exp is already on");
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

	[Fact]
	public void ThreeSmallGemsCompoundIntoAGem()
	{
		using (GameSession game = new GameSession())
		{
			UserRecord user = OpenCompoundWithCountersAndGems(game);
			// The grid is by type id: the counters, then the small gems; each click puts one gem in.
			for (int i = 0; i < 3; i++)
			{
				game.Execute("click UI_Composite/content_material/pan_item_material_1(Clone)/img_bg_icon2");
				game.Execute("wait 0.1");
			}
			Assert.Equal("3", game.Text("UI_Composite/content_material/pan_item_material_1(Clone)/img_bg_icon2/txt_icon_num"));
			Assert.Equal("Gem *1", game.Text("UI_Composite/txt_aftercomposite"));
			Assert.Equal("100%", game.Text("UI_Composite/txt_percentage"));

			// Nothing was ticked to skip it, so the combine is confirmed first.
			Open(game, "UI_Composite/btn_start_composite", "UI_Composite/UI_CompositeDecided(Clone)");
			Open(game, "UI_Composite/UI_CompositeDecided(Clone)/btn_right", "UI_Obtain");
			Assert.Equal("Gem", game.Text("UI_Obtain/sv_icon/itme_mini_item(Clone)/txt_item_name"));
			Assert.Equal(3, user.ItemCount(101));
			Assert.Equal(1, user.ItemCount(102));
			Assert.True(game.RunUntil(() => game.Text("UI_Composite/content_material/pan_item_material_1(Clone)/img_bg_icon3/txt_icon_num") == "1", 5));
		}
	}

	[Fact]
	public void ATreasureIsEquippedRerolledEvolvedAndRefreshedAndAnotherSold()
	{
		using (GameSession game = new GameSession())
		{
			UserRecord user = LoginWithNewBag(game);
			Open(game, "btn_treasure", "UI_Treasure");
			// The bag is by rarity: the two top quality gold pots (ids 2, 1), the lucky bag, a gold pot.
			string items = "UI_Treasure/content_treasure/content/item_";
			Assert.True(game.RunUntil(() => game.Find(items + "3") != null, 5), game.Execute("tree UI_Treasure"));
			Open(game, items + "0", "UI_Details2(Clone)");
			Assert.Equal("Gold pot", game.Text("UI_Details2(Clone)/txt_name_treasure"));
			game.Execute("click UI_Details2(Clone)/btn_equip");
			AssertTip(game, "Equipped");
			Assert.Equal(2, (int)user.EquippedTreasures[0]["treasure"]["treasureId"]);
			// The bag keeps four cells; the last is now empty.
			Assert.True(game.RunUntil(() => game.Find(items + "3/img_icon") == null, 5), game.Execute("tree UI_Treasure"));

			// The lucky bag, now second, sells for its coins.
			Open(game, items + "1", "UI_Details2(Clone)");
			Assert.Equal("Lucky bag", game.Text("UI_Details2(Clone)/txt_name_treasure"));
			Open(game, "UI_Details2(Clone)/btn_sell", "UI_MessageBox(Clone)");
			Assert.Equal("Sell for 100 coins?", game.Text("UI_MessageBox(Clone)/txt_content_1"));
			game.Execute("click UI_MessageBox(Clone)/btn_right");
			Assert.True(game.RunUntil(() => user.Coin == UserRecord.StartCoin + 100 && game.Find(items + "2/img_icon") == null, 5), game.Execute("tree UI_Treasure"));

			// A level reroll of the coin slot pays the level's coins: up one, or at level 1 no change.
			game.Execute("toggle UI_Treasure/tog_lv");
			Assert.Equal("1", game.Text("UI_Treasure/node_lv/txt_lv_num_treasure"));
			Assert.Equal("1000", game.Text("UI_Treasure/btn_scrubbing/txt_expend_num"));
			game.Execute("click UI_Treasure/btn_scrubbing");
			Assert.True(game.RunUntil(() => user.Coin == UserRecord.StartCoin + 100 - 1000, 5));
			string level = user.EquippedTreasures[0]["level"].ToString();
			Assert.Contains(level, new[] { "1", "2" });
			Assert.True(game.RunUntil(() => game.Text("UI_Treasure/node_lv/txt_lv_num_treasure") == level, 5));
			// The reroll's result animation (after 1 s, up to 0.7 s more, then 0.8 s) keeps the view
			// busy, and the treasure refresh below would be ignored until it ends, as for a player.
			game.Execute("wait 3");

			// At the top quality it evolves for the other top quality gold pot, and gets two attributes.
			game.Execute("toggle UI_Treasure/tog_quality");
			Open(game, "UI_Treasure/pan_advanced/btn_advanced", "UI_Qualification");
			game.Execute("click UI_Qualification/btn_equipment");
			Assert.True(game.RunUntil(() => game.Find("UI_Treasure/pan_afteradvanced") != null, 5), game.Execute("tree UI_Treasure"));
			JToken evolved = user.EquippedTreasures[0]["treasure"];
			Assert.Equal(1, (int)evolved["exLevel"]);
			Assert.Equal(new[] { 2, 3 }, user.Treasures.Select(t => (int)t["treasureId"]));
			for (int i = 0; i < 2; i++)
			{
				Assert.EndsWith(evolved["attr"][i]["attrValue"] + "%", game.Text("UI_Treasure/pan_attribute" + (i + 1) + "/txt_treasure_explan"));
			}

			// An attribute refresh for gems keeps the locked first attribute and pays for the lock too.
			game.Execute("click UI_Treasure/pan_attribute1/btn_lock");
			game.Execute("click UI_Treasure/pan_afteradvanced/btn_gem");
			Assert.True(game.RunUntil(() => user.Gem == UserRecord.StartGem - 20 - 20, 5));
			JToken refreshed = user.EquippedTreasures[0]["treasure"];
			Assert.Equal(evolved["attr"][0].ToString(), refreshed["attr"][0].ToString());
			Assert.NotEqual((int)refreshed["attr"][0]["attrType"], (int)refreshed["attr"][1]["attrType"]);
			Assert.True(game.RunUntil(() => game.Text("UI_Treasure/pan_attribute2/txt_treasure_explan").EndsWith(refreshed["attr"][1]["attrValue"] + "%"), 5));

			// One for a treasure spends the bag's lowest quality one, the plain gold pot.
			game.Execute("click UI_Treasure/pan_afteradvanced/btn_treasure");
			Assert.True(game.RunUntil(() => user.Treasures.Count == 1, 5), game.Execute("tree UI_Treasure"));
			Assert.Equal(2, (int)user.Treasures[0]["treasureId"]);
		}
	}

	[Fact]
	public void AnEquippedGoldPotAddsItsCoinsToAHandAndTheResultShowsThem()
	{
		using (GameSession game = new GameSession())
		{
			// The gold pot in the coin slot (level 1: 10-50 coins), its chance made certain for the test.
			UserRecord user = LoginWithNewBag(game, u => u.EquippedTreasures[0]["treasure"] = u.Treasures[0].DeepClone());
			JToken row = GameSession.Server.ServCfg["treasure"]["item"]["105"];
			int chance = (int)row["effect_chance"];
			row["effect_chance"] = 10000;
			Table.BotDelayMin = Table.BotDelayMax = 5;
			Table.DealDelay = 1500;
			try
			{
				int coin = user.Coin;
				game.Execute("click ui_hall/node_right/btn_start");
				TableTests.PlayToResult(game);
				Open(game, Result + "/btn_tresure", Result + "/node_treasure");
				string text = game.Text(Result + "/node_treasure/item_treasure(Clone)/txt_explan_treasure");
				Assert.StartsWith("Coins +", text);
				int gained = int.Parse(text.Substring("Coins +".Length));
				Assert.InRange(gained, 10, 50);
				Assert.Equal(coin + user.LastHandCurrency + gained, user.Coin);
			}
			finally
			{
				row["effect_chance"] = chance;
				user.Table?.Leave(user);
			}
		}
	}

	[Fact]
	public void CompoundingNeedsTwoItemsOfAFormula()
	{
		using (GameSession game = new GameSession())
		{
			UserRecord user = OpenCompoundWithCountersAndGems(game);
			string cells = "UI_Composite/content_material/pan_item_material_1(Clone)/";
			game.Execute("click UI_Composite/btn_start_composite");
			AssertTip(game, "Put items in first");
			game.Execute("click " + cells + "img_bg_icon2");
			game.Execute("wait 0.1");
			game.Execute("click UI_Composite/btn_start_composite");
			AssertTip(game, "Place at least two items");
			game.Execute("click " + cells + "img_bg_icon1");
			game.Execute("wait 0.1");
			Assert.NotNull(game.Find("UI_Composite/img_bg_icon7/img_icon_3"));
			game.Execute("click UI_Composite/btn_start_composite");
			AssertTip(game, "No such recipe");
			Assert.Equal(6, user.ItemCount(101));
			Assert.Equal(2, user.ItemCount(16));
		}
	}

	[Fact]
	public void RefiningNeedsAnEquippedTreasureAndAdvancingASpareTopQualityOne()
	{
		using (GameSession game = new GameSession())
		{
			LoginWithNewBag(game, u => u.Treasures.RemoveAt(0));
			Open(game, "btn_treasure", "UI_Treasure");
			game.Execute("toggle UI_Treasure/tog_quality");
			AssertTip(game, "This treasure cannot be refined");
			Assert.StartsWith("tog_treasure [toggle on]", game.Execute("tree UI_Treasure/tog_treasure"));
			// The blank prefab's tabs share no toggle group, so the refused one is turned back off.
			game.Execute("toggle UI_Treasure/tog_quality");

			// The only top quality gold pot equipped, none is left to advance with.
			string items = "UI_Treasure/content_treasure/content/item_";
			Assert.True(game.RunUntil(() => game.Find(items + "0/img_icon") != null, 5));
			Open(game, items + "0", "UI_Details2(Clone)");
			game.Execute("click UI_Details2(Clone)/btn_equip");
			Assert.True(game.RunUntil(() => game.Text("UI_Treasure/txt_name_equip_1") == "Gold pot" && game.Find("UI_Treasure/img_bg_icon_1/img_bg_lv_1") != null, 5));
			game.Execute("toggle UI_Treasure/tog_quality");
			game.Execute("click UI_Treasure/pan_advanced/btn_advanced");
			AssertTip(game, "Not enough treasures to advance");
			Assert.Null(game.Find("UI_Qualification"));
		}
	}
}
