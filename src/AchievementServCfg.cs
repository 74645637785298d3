using System.Collections.Generic;

public class AchievementServCfg
{
	public Dictionary<string, AchievementCfgVo> list;

	public AchievementCfgVo GetAchievement(int id)
	{
		AchievementCfgVo vo = null;
		// Null when list is null or lacks the key; id 12 looks up "12".
		if (list != null) list.TryGetValue(id.ToString(), out vo);
		return vo;
	}
}
