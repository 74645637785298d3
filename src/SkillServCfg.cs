using System.Collections.Generic;

/// <summary>
/// Skills by type id, then by level.
/// </summary>
public class SkillServCfg
{
	public Dictionary<string, Dictionary<string, SkillServInfo>> list;

	public SkillServInfo GetSkill(int typeId, int level)
	{
		Dictionary<string, SkillServInfo> levels = null;
		SkillServInfo vo = null;
		if (list != null && list.TryGetValue(typeId.ToString(), out levels))
		{
			levels.TryGetValue(level.ToString(), out vo);
		}
		return vo;
	}
}
