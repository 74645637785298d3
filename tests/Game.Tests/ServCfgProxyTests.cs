using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Xunit;

/// <summary>
/// The server stand-in's config, read as the login batch hands it to ServCfgProxy.
/// </summary>
public class ServCfgProxyTests
{
	static ServCfgProxy LoadProxy()
	{
		string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "servcfg.json"));
		var proxy = new ServCfgProxy();
		proxy.SetCfg(JsonConvert.DeserializeObject<ServCfgVo>(json));
		return proxy;
	}

	[Fact]
	public void HallReadsZonesBankruptcyAndLevels()
	{
		ServCfgProxy proxy = LoadProxy();
		Assert.Equal(500, proxy.Cfg.Game.GetZone(1).min_coin);
		Assert.Equal(0, proxy.Cfg.Game.GetZone(4).max_coin);
		Assert.Null(proxy.Cfg.Game.GetZone(9));
		Assert.Equal(500, proxy.Cfg.User.Bankruptcy.min_coin);
		Assert.Equal(200, proxy.GetLeveMaxExp(3));
		Assert.Equal(0.5f, proxy.GetLeveExpRatio(2, 100));
		Assert.Equal(1f, proxy.GetLeveExpRatio(proxy.Cfg.User.max_level, 0));
		Assert.Equal(3, proxy.GetItem("12").GetBoxKey());
		Assert.Equal(4, proxy.Cfg.User.vip.GetBenfit(enVipBenefit.enFriendAddNum).id);
	}

	[Fact]
	public void ComputedLookupsFollowTheirRules()
	{
		ServCfgVo cfg = LoadProxy().Cfg;
		// The next quality step goes through sub rarities before the next rarity, and ends at the top.
		Assert.Equal(102, cfg.treasure.GetNextQualityTreasureItem(1, 1, 1).id);
		Assert.Equal(103, cfg.treasure.GetNextQualityTreasureItem(1, 1, 2).id);
		Assert.Null(cfg.treasure.GetNextQualityTreasureItem(1, 5, 1));
		Assert.Equal(8000, cfg.treasure.GetCoinCost(1, 4));
		Assert.Equal(-1, cfg.treasure.GetCoinCost(1, cfg.treasure.GetMaxLv(1)));
		Assert.Equal(40, cfg.treasure.GetGemCost(1, 101, 9, true));
		// Materials match in any order.
		Assert.Equal(2, cfg.item_formula.GetItemFormula(new List<int> { 23, 7, 8 }).id);
		Assert.Null(cfg.item_formula.GetItemFormula(new List<int> { 16, 7 }));
		// A maxed achievement stays on its last level.
		Assert.Equal(50, cfg.Achievement.GetAchievement(1).GetLevelInfo(3).value);
		Assert.Equal(20, cfg.Rank.GetReward(enRankTab.enRankTab_Rich, 5)[0].quantity);
		Assert.Null(cfg.Donation.GetReward(11));
	}
}
