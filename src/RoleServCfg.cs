using System.Collections.Generic;

/// <summary>
/// Roles and their talents. Talent chances are in ten-thousandths, as are the values of the
/// effects listed in percent_effect; both are shown in percent.
/// </summary>
public class RoleServCfg
{
	public Dictionary<string, RoleTemplateVo> template;
	public Dictionary<string, RoleTalentTemplateVo> talent;
	public Dictionary<string, RoleTalentGridTemplateVo> talent_grid;
	public List<int> percent_effect;

	public RoleTemplateVo GetRoleTempate(int roleId)
	{
		RoleTemplateVo vo = null;
		if (template != null) template.TryGetValue(roleId.ToString(), out vo);
		return vo;
	}

	public RoleTalentTemplateVo GetRoleTalent(int talentId)
	{
		RoleTalentTemplateVo vo = null;
		if (talent != null) talent.TryGetValue(talentId.ToString(), out vo);
		return vo;
	}

	public RoleTalentGridTemplateVo GetRoleTalentGrid(int grid)
	{
		RoleTalentGridTemplateVo vo = null;
		if (talent_grid != null) talent_grid.TryGetValue(grid.ToString(), out vo);
		return vo;
	}

	public bool IsMale(string gender)
	{
		return gender == "male";
	}

	public float GetValue(int effectId, int value)
	{
		if (percent_effect != null && percent_effect.Contains(effectId))
		{
			return value / 100f;
		}
		return value;
	}

	public float GetChance(int chance)
	{
		return chance / 100f;
	}
}
