using System.Collections.Generic;

/// <summary>
/// The stars of an achievement from 0; a player at max_level stays on the last one.
/// </summary>
public class AchievementCfgVo
{
	public int max_level;
	public List<AchievementLevelCfgVo> level_list;

	public AchievementLevelCfgVo GetLevelInfo(int level)
	{
		if (level < 0 || level_list == null || level_list.Count == 0) return null;
		return level_list[System.Math.Min(level, level_list.Count - 1)];
	}
}
