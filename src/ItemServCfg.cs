using System.Collections.Generic;

/// <summary>
/// list holds the items by type id; role maps the type id of a role reward to its role.
/// </summary>
public class ItemServCfg
{
	public Dictionary<string, ItemCfgVo> list;
	public Dictionary<string, RoleCfgVo> role;

	public ItemCfgVo GetItem(string typeId)
	{
		ItemCfgVo vo = null;
		if (list != null && typeId != null) list.TryGetValue(typeId, out vo);
		return vo;
	}

	public RoleCfgVo GetRole(int typeId)
	{
		RoleCfgVo vo = null;
		if (role != null) role.TryGetValue(typeId.ToString(), out vo);
		return vo;
	}
}
