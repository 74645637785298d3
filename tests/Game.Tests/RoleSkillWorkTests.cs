// Roles, skills and part-time work from the Player's start, against the server stand-in's rules.
using System.Collections.Generic;
using System.Linq;
using Server;
using Xunit;

[Collection(GameSession.Collection)]
public class RoleSkillWorkTests
{
	/// <summary>
	/// This is the male role list. item_0 is the default role and item_1 is the store role.
	/// </summary>
	const string Roles = "UI_Role/sv_gender_man/content/";

	[Fact]
	public void ARoleIsSwitchedBoughtAndUpgradedAndATalentEquipped()
	{
		using (GameSession game = new GameSession())
		{
			UserRecord user = ProfileTests.Record();
			lock (user)
			{
				user.Roles.Clear();
				user.TalentGrids.Clear();
				// Starting from role 2 makes the switch to role 1 a real change.
				user.Role = 2;
				user.Coin = UserRecord.StartCoin;
				// Exactly one AI card is left, so spending it leaves 0.
				user.Items.RemoveAll(i => i.TypeId == 40);
				// One AI card, the material of a role's first level (the store sells them).
				user.AddReward(new RewardRecord { type = "item", typeId = 40, quantity = 1 });
			}
			game.LoginToHall();
			ProfileTests.Open(game, "ui_hall/btn_role", "UI_Role");
			Assert.True(game.RunUntil(() => game.Text(Roles + "item_0/txt_name2") == "Jack", 3), game.Execute("tree UI_Role"));

			// Switch: the male default role, then "Use".
			game.Execute("click " + Roles + "item_0/img_bg_gender");
			Assert.Equal(I18nCfg.GetI18nWithLang("txt_item_oper_use"), game.Text("UI_Role/btn_renewal/txt_renewal"));
			game.Execute("click UI_Role/btn_renewal");
			// The use button goes away once the role is in use.
			Assert.True(game.RunUntil(() => user.Role == 1 && game.Find("UI_Role/btn_renewal") == null, 3));

			// Buy a week of the store's role for coins; everyone online hears of it on the marquee.
			ProfileTests.Open(game, Roles + "item_1/btn_renewal2", "UI_RoleBuy");
			game.Execute("click UI_RoleBuy/item_days_1/btn_buy");
			Assert.True(game.RunUntil(() => user.Roles.ContainsKey(3), 3));
			// A week is 604800 seconds. The 10-second margin covers the time between the purchase
			// and this check.
			Assert.InRange(user.Roles[3].endDateline - GameServer.Now, 604790, 604800);
			// The week costs 5000 coins.
			Assert.Equal(UserRecord.StartCoin - 5000, user.Coin);
			// The marquee names role 3 as "Max".
			Assert.True(game.RunUntil(() => game.Text("UI_Notice/txt_notice") == user.Name + " just got Max!", 5), game.Execute("tree"));

			// Upgrade the role in use with the AI card, which unlocks its first talent, and equip it.
			ProfileTests.Open(game, Roles + "item_0/btn_upgrade", "UI_RoleUpgrade");
			game.Execute("click UI_RoleUpgrade/pan_roleupgrade/btn_upgrade");
			Assert.True(game.RunUntil(() => user.Roles[1].level == 1, 3), game.Execute("tree UI_RoleUpgrade"));
			Assert.Equal(0, user.ItemCount(40));
			Assert.True(game.RunUntil(() => game.Text("UI_RoleUpgrade/img_top_name/txt_lv") == "Lv1", 3), game.Execute("tree UI_RoleUpgrade"));
			Assert.Equal("Coin bonus", game.Text("UI_RoleUpgrade/pan_roleupgrade/content_skill/item_skill(Clone)/txt_name"));
			game.Execute("click UI_RoleUpgrade/pan_roleupgrade/content_skill/item_skill(Clone)/btn_equipment");
			// Grid 1 holds the id of role 1's first talent.
			Assert.True(game.RunUntil(() => user.TalentGrids.TryGetValue(1, out int id) && id == user.Roles[1].talents[0].id, 3));
			Assert.True(game.RunUntil(() => game.Find("UI_RoleUpgrade/img_bg_icon_1/img_icon_1") != null, 3), game.Execute("tree UI_RoleUpgrade"));
		}
	}

	[Fact]
	public void ASkillIsUpgradedAndResetForItsPointsAndCoins()
	{
		using (GameSession game = new GameSession())
		{
			UserRecord user = ProfileTests.Record();
			lock (user)
			{
				user.Skills.Clear();
				user.SkillPoint = 0;
				user.SkillRemainCoin = 0;
				// A reset day of -1 counts no reset today, so the first reset is free.
				user.SkillResetDay = -1;
				user.Coin = UserRecord.StartCoin;
				// Gems start from StartGem, so the free reset can be checked to spend none.
				user.Gem = UserRecord.StartGem;
			}
			game.LoginToHall();
			game.Execute("click ui_hall/node_bottom/btn_change");
			ProfileTests.Open(game, "ui_hall/btn_bottom_2/btn_skill", "UI_Skill");
			string lucky = "UI_Skill/content_skill/content/item_0/";
			Assert.True(game.RunUntil(() => game.Text(lucky + "txt_name_skill") == "Lucky coins Lv.0", 3), game.Execute("tree UI_Skill"));

			// Level 1 is free; level 2 takes a skill point, which the user lacks, and 5000 coins.
			ProfileTests.Open(game, lucky + "btn_upgrade", "UI_SkillUp(Clone)");
			game.Execute("click UI_SkillUp(Clone)/btn_upgrade");
			Assert.True(game.RunUntil(() => game.Text(lucky + "txt_name_skill") == "Lucky coins Lv.1", 3), game.Execute("tree UI_Skill"));
			Assert.Equal("3 times a day: +5% coins won", game.Text(lucky + "txt_explan_skill"));
			game.Execute("click UI_SkillUp(Clone)/btn_upgrade");
			// Level 2 needs a skill point that the user lacks.
			ProfileTests.AssertTip(game, "Not enough skill points");
			lock (user)
			{
				user.SkillPoint = 1;
			}
			game.Execute("click UI_SkillUp(Clone)/btn_upgrade");
			Assert.True(game.RunUntil(() => game.Text(lucky + "txt_name_skill") == "Lucky coins Lv.2", 3), game.Execute("tree UI_Skill"));
			Assert.Equal(0, user.SkillPoint);
			// The upgrade to level 2 cost 1 point and 5000 coins.
			Assert.Equal(UserRecord.StartCoin - 5000, user.Coin);
			game.Execute("click UI_SkillUp(Clone)/btn_close");

			// The day's first reset is free; the point comes back and the coins stay for upgrades.
			ProfileTests.Open(game, "UI_Skill/btn_reset", "UI_SkilReset(Clone)");
			Assert.Equal(I18nCfg.GetI18nWithLang("txt_free"), game.Text("UI_SkilReset(Clone)/txt_gem_num"));
			game.Execute("click UI_SkilReset(Clone)/btn_reset");
			Assert.True(game.RunUntil(() => game.Text(lucky + "txt_name_skill") == "Lucky coins Lv.0", 3), game.Execute("tree UI_Skill"));
			Assert.Equal("1", game.Text("UI_Skill/node_content/skill_point/txt_last_num"));
			// The coins spent come back as a remainder that is kept for upgrades, not as coins.
			Assert.Equal("5000", game.Text("UI_Skill/node_content/txt_coin_remain/content/txt_remain_num"));
			Assert.Equal(UserRecord.StartGem, user.Gem);

			// The next reset of the day costs gems.
			ProfileTests.Open(game, "UI_Skill/btn_reset", "UI_SkilReset(Clone)");
			Assert.Equal(SkillHandlers.ResetGem.ToString(), game.Text("UI_SkilReset(Clone)/txt_gem_num"));
		}
	}

	[Fact]
	public void AWorkJobIsStartedAndItsPayCollectedWhenItsTimeIsUp()
	{
		using (GameSession game = new GameSession())
		{
			UserRecord user = ProfileTests.Record();
			lock (user)
			{
				user.Works.Clear();
				user.Skills.Clear();
			}
			game.LoginToHall();
			string dealer = "UI_Work/node_dealer/";
			ProfileTests.Open(game, "ui_hall/node_bottom/btn_work", "UI_Work");
			Assert.True(game.RunUntil(() => game.Text(dealer + "node_note/btn_working/txt_working") == I18nCfg.GetI18nWithLang("txt_work_towork"), 3), game.Execute("tree UI_Work"));
			// The dealer pays 60 per 30 minutes, that is 2 coins a minute.
			Assert.Equal("60/30" + I18nCfg.GetI18nWithLang("txt_work_min"), game.Text(dealer + "node_note/txt_salary_num"));
			game.Execute("click " + dealer + "node_note/btn_working");
			Assert.True(game.RunUntil(() => game.Find(dealer + "node_working") != null, 3), game.Execute("tree UI_Work"));
			// The Replace makes the check pass whether or not the 10-hour timer has ticked yet.
			Assert.StartsWith(string.Format(I18nCfg.GetI18nWithLang("txt_work_left_time"), "09:59:5"), game.Text(dealer + "node_working/txt_work_time").Replace("10:00:00", "09:59:59"));

			// A second job is refused while one is under way.
			game.Execute("click UI_Work/node_stock/node_note/btn_working");
			ProfileTests.AssertTip(game, "You are already at work");

			// Ten hours later: the job is done and its pay waits.
			WorkRecord job = user.Works[(int)WorkType.Dealer];
			lock (user)
			{
				// Moving Start back by Expires makes the job due without waiting.
				job.Start -= job.Expires;
			}
			// The window is closed and opened again so it reads the job's new state.
			game.Execute("click UI_Work/btn_close");
			Assert.True(game.RunUntil(() => game.Find("UI_Work") == null, 3));
			ProfileTests.Open(game, "ui_hall/node_bottom/btn_work", "UI_Work");
			Assert.True(game.RunUntil(() => game.Text(dealer + "node_note/btn_working/txt_working") == I18nCfg.GetI18nWithLang("txt_work_get_pay"), 3), game.Execute("tree UI_Work"));
			// 36000 s / 60 × 2 = 1200 coins of salary, plus each event's coins.
			int pay = 36000 / 60 * 2 + job.Events.Sum(e => e.coin);
			Assert.Equal(36000 / WorkHandlers.EventSeconds, job.Events.Count);
			Assert.Equal(pay.ToString(), game.Text(dealer + "node_note/img_bg_earn/txt_earn_num"));
			int coin = user.Coin;
			game.Execute("click " + dealer + "node_note/btn_working");
			Assert.True(game.RunUntil(() => user.Coin == coin + pay, 3));
			Assert.True(game.RunUntil(() => game.Text(dealer + "node_note/btn_working/txt_working") == I18nCfg.GetI18nWithLang("txt_work_towork"), 3), game.Execute("tree UI_Work"));
		}
	}
}
