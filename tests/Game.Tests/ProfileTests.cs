// The player's own screens from the Player's start: the first-time setup, the profile, the title,
// the rankings, the settings that stay after a restart, and the marquee.
using System.Linq;
using Server;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection(GameSession.Collection)]
public class ProfileTests
{
	/// <summary>The record of the session's test user, created if need be, as it is before the login.</summary>
	internal static UserRecord Record()
	{
		GameSession.Server.Users.ExchangeToken(TestUser.GetUser().touchUser.accessToken, out UserRecord user);
		lock (user)
		{
			user.Initialized = true;
		}
		return user;
	}

	internal static void Open(GameSession game, string button, string view)
	{
		game.Execute("click " + button);
		Assert.True(game.RunUntil(() => game.Find(view) != null, 5), view + " does not open\n" + game.Execute("tree"));
	}

	internal static void AssertTip(GameSession game, string text)
	{
		Transform top = GameObject.Find("UIRoot").transform.Find("TopRoot");
		Assert.True(game.RunUntil(() => Enumerable.Range(0, top.childCount).Select(top.GetChild).Any(t => t.gameObject.activeSelf && t.name == "item_tips_notice" && PlayerHost.TextOf(t.gameObject) == text), 3), "no tip " + text + "\n" + game.Execute("tree TopRoot"));
	}

	[Fact]
	public void ANewUserPicksARoleAndANameAndReachesTheHall()
	{
		using (GameSession game = new GameSession())
		{
			UserRecord user = Record();
			lock (user)
			{
				user.Initialized = false;
				user.Name = new UserRecord(user.Uid).Name;
				user.Titles.Clear();
			}
			game.LoginToHall();
			Assert.True(game.RunUntil(() => game.Find("UI_InRole") != null, 5), game.Execute("tree"));
			InputField name = game.Find("UI_InRole/img_bg_name").GetComponent<InputField>();
			Assert.True(game.RunUntil(() => name.text.Length > 0, 2));

			// An empty name is refused by the client before anything is sent.
			game.Execute("type UI_InRole/img_bg_name ");
			game.Execute("click UI_InRole/btn_game");
			AssertTip(game, I18nCfg.GetI18nWithLang("txt_user_info_name_not_null"));
			Assert.False(user.Initialized);

			game.Execute("click UI_InRole/btn_dice");
			Assert.NotEqual(string.Empty, name.text);
			game.Execute("toggle UI_InRole/role_man");
			game.Execute("type UI_InRole/img_bg_name Newcomer");
			game.Execute("click UI_InRole/btn_game");
			Assert.True(game.RunUntil(() => game.Find("UI_InRole") == null, 5), game.Execute("tree TopRoot"));
			Assert.True(user.Initialized);
			Assert.Equal("Newcomer", user.Name);
			Assert.Equal(1, user.Role);
			Assert.Equal(new[] { UserHandlers.NewcomerTitle }, user.Titles.Select(t => t.title));
			Assert.Equal("Newcomer", game.Text("ui_hall/node_top/txt_name"));
		}
	}

	[Fact]
	public void TheProfileShowsTheServersFigures()
	{
		using (GameSession game = new GameSession())
		{
			UserRecord user = Record();
			lock (user)
			{
				user.Level = 3;
				user.Exp = 250;
				user.Trophy = 7;
				user.GiftPoint = 12;
				user.GameStat.loseCount = 4;
				user.GameStat.disconnectCount = 1;
				user.GameStat.last100WinRate = 55;
			}
			game.LoginToHall();
			Open(game, "ui_hall/node_info", "UI_UserInfo");
			Assert.Equal(user.Name, game.Text("UI_UserInfo/stat/txt_name"));
			Assert.Equal("3", game.Text("UI_UserInfo/stat/txt_levele"));
			// Measured against the experience of the next level (servcfg User.level 4: 400).
			Assert.Equal("250/400", game.Text("UI_UserInfo/stat/txt_exp"));
			Assert.Equal("7", game.Text("UI_UserInfo/bg_content/txt_winning_1"));
			Assert.Equal("12", game.Text("UI_UserInfo/bg_content/txt_char_1"));
			Assert.Equal("4", game.Text("UI_UserInfo/txt_lose_1"));
			Assert.Equal("1", game.Text("UI_UserInfo/bg_content/txt_runoff"));
			Assert.Equal("Win rate (last 100): 55", game.Text("UI_UserInfo/txt_win"));
		}
	}

	[Fact]
	public void AWonTitleIsChosenAndOneNotWonIsRefused()
	{
		using (GameSession game = new GameSession())
		{
			UserRecord user = Record();
			lock (user)
			{
				user.Titles.Clear();
				user.Title = 0;
				user.AddReward(new RewardRecord { type = "title", typeId = 2, quantity = 1 });
			}
			game.LoginToHall();
			Open(game, "ui_hall/node_info", "UI_UserInfo");
			Open(game, "UI_UserInfo/btn_change_title", "UI_ModifyTitle");
			Assert.True(game.RunUntil(() => game.Find("UI_ModifyTitle/title_content/content/item_0/btn_equ") != null, 2), game.Execute("tree UI_ModifyTitle"));
			Assert.Equal("Win 100 hands", game.Text("UI_ModifyTitle/title_content/content/item_0/txt_desc"));
			game.Execute("click UI_ModifyTitle/title_content/content/item_0/btn_equ");
			AssertTip(game, I18nCfg.GetI18nWithLang("txt_equip"));
			Assert.Equal(2, user.Title);
			Assert.NotNull(game.Find("UI_ModifyTitle/title_content/content/item_0/img_already"));

			// The titles not won are listed on the other tab; the server refuses to put one on.
			game.Execute("toggle UI_ModifyTitle/top_read");
			Assert.True(game.RunUntil(() => game.Find("UI_ModifyTitle/untitle_content/content/item_1") != null, 2), game.Execute("tree UI_ModifyTitle"));
			UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
			userProxy.SendUserUpdateTitle(3);
			AssertTip(game, "You don't have this title");
			Assert.Equal(2, user.Title);
		}
	}

	[Fact]
	public void ARenameCardRenamesTheUserAndAnEmptyNameIsRefused()
	{
		using (GameSession game = new GameSession())
		{
			UserRecord user = Record();
			lock (user)
			{
				user.Items.RemoveAll(i => i.TypeId == 1);
				user.AddReward(new RewardRecord { type = "item", typeId = 1, quantity = 1 });
			}
			game.LoginToHall();
			Open(game, "ui_hall/node_info", "UI_UserInfo");
			Open(game, "UI_UserInfo/btn_modfiy_info", "UI_ModifyUserInfo");
			// The rename button shows the cards left.
			Assert.Equal("1", game.Text("UI_ModifyUserInfo/node_name/btn_modify/txt_modify"));
			game.Execute("type UI_ModifyUserInfo/node_name/img_bg_name ");
			game.Execute("click UI_ModifyUserInfo/node_name/btn_modify");
			AssertTip(game, "Enter a name");
			Assert.Equal(1, user.ItemCount(1));

			game.Execute("type UI_ModifyUserInfo/node_name/img_bg_name Renamed");
			game.Execute("click UI_ModifyUserInfo/node_name/btn_modify");
			AssertTip(game, I18nCfg.GetI18nWithLang("txt_modify_name_success"));
			Assert.Equal("Renamed", user.Name);
			Assert.Equal(0, user.ItemCount(1));
			Assert.Equal("0", game.Text("UI_ModifyUserInfo/node_name/btn_modify/txt_modify"));
			Assert.True(game.RunUntil(() => game.Text("ui_hall/node_top/txt_name") == "Renamed", 3));
		}
	}

	[Fact]
	public void TheRankingTabsListThePlayers()
	{
		using (GameSession game = new GameSession())
		{
			UserRecord user = Record();
			GameSession.Server.Users.ExchangeToken("rank-test-rich", out UserRecord rich);
			lock (rich)
			{
				rich.Name = "Rich";
				rich.Coin = 1000000000;
				rich.Trophy = 1000000;
			}
			lock (GameSession.Server.Guilds)
			{
				Guild rankers = GameSession.Server.Guilds.OfUser(rich.Uid) ?? GameSession.Server.Guilds.Create("Rankers", rich);
				rankers.Buildings["type_2"].totalCoin = 1000000000;
			}
			game.LoginToHall();
			game.Execute("click ui_hall/node_bottom/btn_change");
			Open(game, "ui_hall/btn_bottom_2/btn_rank", "UI_Rank(Clone)");
			string list = "UI_Rank(Clone)/sv_play/content_play/content/";
			// The strength tab first: the trophies.
			Assert.True(game.RunUntil(() => game.Text(list + "item_0/txt_name") == "Rich", 3), game.Execute("tree UI_Rank(Clone)"));
			Assert.Equal("1000000", game.Text(list + "item_0/txt_coin_num"));

			game.Execute("toggle UI_Rank(Clone)/tog_coin");
			Assert.Equal(I18nCfg.GetI18nWithLang("txt_rank_owner_coin"), game.Text("UI_Rank(Clone)/txt_own"));
			Assert.True(game.RunUntil(() => game.Text(list + "item_1/txt_name") != null, 3), game.Execute("tree UI_Rank(Clone)"));
			Assert.Equal("Rich", game.Text(list + "item_0/txt_name"));
			Assert.Equal(user.Name, game.Text("UI_Rank(Clone)/rank_me/txt_name"));
			Assert.Equal(user.Coin.ToString(), game.Text("UI_Rank(Clone)/rank_me/txt_coin_num"));

			// The guilds, by the guild list's order, named in the row's name field.
			game.Execute("toggle UI_Rank(Clone)/tog_guild");
			Assert.True(game.RunUntil(() => game.Text(list + "item_0/txt_name") == "Rankers", 3), game.Execute("tree UI_Rank(Clone)"));
			Assert.Equal("Rich", game.Text(list + "item_0/txt_guild_name"));
		}
	}

	[Fact]
	public void MusicEffectsAndLanguageStayAfterARestart()
	{
		using (GameSession game = new GameSession())
		{
			UserRecord user = Record();
			game.LoginToHall();
			Open(game, "UI_Top/btn_set", "UI_Set");
			game.Execute("click UI_Set/tog_music");
			game.Execute("click UI_Set/tog_sound");
			Assert.False(SettingUtil.GetMusic());
			Assert.False(SettingUtil.GetSfx());
			game.Execute("click UI_Set/node_language/btn_language");
			game.Execute("toggle UI_Set/node_language/tog_language/tog_3");
			Assert.Equal(I18nCfg.GetI18nWithLang("txt_setting_lang_cn"), game.Text("UI_Set/node_language/btn_language/txt_language"));
			Assert.True(game.RunUntil(() => user.Locale == "zh_CN", 3));

			game.Restart();
			game.LoginToHall();
			Assert.False(SettingUtil.GetMusic());
			Assert.False(SettingUtil.GetSfx());
			Assert.Equal(enLang.Zh_CN, SettingUtil.GetLang());
			Open(game, "UI_Top/btn_set", "UI_Set");
			Assert.Equal(I18nCfg.GetI18nWithLang("txt_setting_lang_cn"), game.Text("UI_Set/node_language/btn_language/txt_language"));

			// Back on: the hall's music plays again.
			game.Execute("click UI_Set/tog_music");
			Assert.True(SettingUtil.GetMusic());
		}
	}

	[Fact]
	public void AfterTheAccountSwitchTheLoadingScreenStandsAloneAndTheHallsPopupsComeOnce()
	{
		using (GameSession game = new GameSession())
		{
			UserRecord user = Record();
			lock (user)
			{
				user.SignedDays.Remove(user.Today);
			}
			game.LoginToHall();
			// The sign-in window is in front; the day's offer waits in the hall's queue behind it.
			Assert.True(game.RunUntil(() => game.Find("UI_Sign") != null, 5), game.Execute("tree"));
			Assert.Equal(1, PopWindowMgr.Instance.GetViewCount());

			// The account switch restarts the game; the sign-in window's closing opens nothing.

			Open(game, "UI_Top/btn_set", "UI_Set");
			Open(game, "UI_Set/btn_googleplay", "UI_MessageBox(Clone)/btn_right");
			game.Execute("click UI_MessageBox(Clone)/btn_right");
			Assert.True(game.RunUntil(() => game.Find("ui_hall") == null && game.Find("UI_Sign") == null, 5), game.Execute("tree"));
			Assert.Equal(0, PopWindowMgr.Instance.GetViewCount());
			Assert.True(game.RunUntil(() => game.Find("UI_Launch") != null, 30), game.Execute("tree"));
			Assert.Equal(new[] { "UI_Launch" }, game.Find("PopupRoot").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf && t.name != "UICamera").Select(t => t.name));

			// The new hall is a first open again: the sign-in, and the VIP offer behind it in place
			// of the day's sale, which came once.
			game.LoginToHall();
			Assert.True(game.RunUntil(() => game.Find("UI_Sign") != null, 5), game.Execute("tree"));
			Assert.Equal(1, PopWindowMgr.Instance.GetViewCount());
			game.Execute("click UI_Sign/btn_close");
			Assert.True(game.RunUntil(() => game.Find("UI_PowerVip") != null, 10), game.Execute("tree"));
		}
	}

	[Fact]
	public void TheServersMarqueeScrollsAndGoes()
	{
		using (GameSession game = new GameSession())
		{
			Record();
			game.LoginToHall();
			Assert.True(game.RunUntil(() => game.Text("UI_Notice/txt_notice") == LoginHandlers.Announcement, 3), game.Execute("tree"));
			Transform text = game.Find("UI_Notice/txt_notice").transform;
			float x = text.localPosition.x;
			game.Execute("wait 0.2");
			Assert.True(text.localPosition.x < x);
			Assert.True(game.RunUntil(() => game.Find("UI_Notice") == null, 30));
		}
	}
}
