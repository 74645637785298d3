using System.Collections.Generic;

/// <summary>
/// The online rewards in order, each after time seconds; max_level is their number.
/// </summary>
public class OnlineRewardServCfg
{
	public int max_level;
	public List<OnlineRewardCfgVo> level_list;

	public OnlineRewardCfgVo GetLevelVo(int level)
	{
		if (level_list == null || level < 0 || level >= level_list.Count) return null;
		return level_list[level];
	}
}
