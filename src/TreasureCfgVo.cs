using System;
using System.Collections.Generic;

/// <summary>
/// Treasures. An equip slot holds the treasure type of its number (1 coins, 2 items, 3 exp).
/// level_coin lists per type the coins to go up from each level (first entry: from level 1);
/// type_1 and type_3 give the coin and exp ranges by level.
/// </summary>
public class TreasureCfgVo
{
	public Dictionary<string, TreasureItemCfgVo> item;
	public Dictionary<string, List<int>> level_coin;
	public Dictionary<string, int> lock_attr_gem;
	public Dictionary<string, TreasureEquipVo1> type_1;
	public Dictionary<string, TreasureEquipVo3> type_3;

	public TreasureItemCfgVo GetTreasureItem(int id)
	{
		TreasureItemCfgVo vo = null;
		if (item != null) item.TryGetValue(id.ToString(), out vo);
		return vo;
	}

	/// <summary>
	/// The treasure of the type one quality step up (rarity, then sub rarity); null at the top.
	/// </summary>
	public TreasureItemCfgVo GetNextQualityTreasureItem(int type, int rarity, int subRarity)
	{
		TreasureItemCfgVo next = null;
		foreach (var vo in item.Values)
		{
			if (vo.type_id != type) continue;
			if (vo.rarity < rarity || (vo.rarity == rarity && vo.sub_rarity <= subRarity)) continue;
			if (next == null || vo.rarity < next.rarity || (vo.rarity == next.rarity && vo.sub_rarity < next.sub_rarity))
			{
				next = vo;
			}
		}
		return next;
	}

	public int GetSuccessMask(int treasureTypeId)
	{
		return GetTreasureItem(treasureTypeId).success_mask;
	}

	/// <summary>
	/// Gems for a quality refresh, or for an attribute refresh after times such refreshes.
	/// </summary>
	public int GetGemCost(int type, int treasureTypeId, int times, bool attr)
	{
		TreasureItemCfgVo vo = GetTreasureItem(treasureTypeId);
		if (!attr) return vo.refresh_gem;
		List<int> costs = vo.evolve.refresh_gem;
		return costs[Math.Min(Math.Max(times, 0), costs.Count - 1)];
	}

	public int GetLockAttrGemCost(int type)
	{
		int gem = 0;
		lock_attr_gem.TryGetValue(type.ToString(), out gem);
		return gem;
	}

	public int GetProtectGemCost(int treasureTypeId, int type, int level, RefreshType refreshType)
	{
		TreasureItemCfgVo vo = GetTreasureItem(treasureTypeId);
		return refreshType == RefreshType.Quality ? vo.protect_gem : vo.evolve.protect_gem;
	}

	/// <summary>
	/// Coins to level up from level; -1 at the top level.
	/// </summary>
	public int GetCoinCost(int type, int level)
	{
		List<int> costs = level_coin[type.ToString()];
		if (level < 1 || level > costs.Count) return -1;
		return costs[level - 1];
	}

	public int GetMaxLv(int type)
	{
		return level_coin[type.ToString()].Count + 1;
	}

	public TreasureEquipVo1 GetType1(int level)
	{
		TreasureEquipVo1 vo = null;
		if (type_1 != null) type_1.TryGetValue(level.ToString(), out vo);
		return vo;
	}

	public TreasureEquipVo3 GetType3(int level)
	{
		TreasureEquipVo3 vo = null;
		if (type_3 != null) type_3.TryGetValue(level.ToString(), out vo);
		return vo;
	}
}
