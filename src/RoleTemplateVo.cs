using System.Collections.Generic;

/// <summary>
/// A role: how it can be had (template), and its levels from 0 up, each naming the material to
/// reach the next one and the talent it unlocks (0: none).
/// </summary>
public class RoleTemplateVo
{
	public string gender;
	public List<RoleCurrencyTemplateVo> template;
	public List<RoleLevelTemplateVo> level_list;

	public RoleLevelTemplateVo GetRoleLevel(int level)
	{
		foreach (var vo in level_list)
		{
			if (vo.level == level) return vo;
		}
		return null;
	}

	public List<RoleLevelTemplateVo> GetTalentList()
	{
		var list = new List<RoleLevelTemplateVo>();
		foreach (var vo in level_list)
		{
			if (vo.unlock_talent > 0) list.Add(vo);
		}
		return list;
	}
}
