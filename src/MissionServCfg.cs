using System.Collections.Generic;

/// <summary>
/// Daily tasks, and the chests of the activity bar.
/// </summary>
public class MissionServCfg
{
	public Dictionary<string, MissionCfgVo> mission;
	public Dictionary<string, MissionActivityCfgVo> activity_list;

	public MissionCfgVo GetMission(int id)
	{
		MissionCfgVo vo = null;
		if (mission != null) mission.TryGetValue(id.ToString(), out vo);
		return vo;
	}

	public MissionActivityCfgVo GetActivityBox(int activity)
	{
		foreach (var box in activity_list)
		{
			if (box.Value.activity == activity) return box.Value;
		}
		return null;
	}
}
