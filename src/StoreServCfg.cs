using System.Collections.Generic;

/// <summary>
/// list holds the goods bought with coins or gems, race the goods bought with race points.
/// </summary>
public class StoreServCfg
{
	public int gem2coin;
	public Dictionary<string, StoreCfgVo> list;
	public Dictionary<string, RaceStoreCfgVo> race;

	public StoreCfgVo GetStore(int id)
	{
		StoreCfgVo vo = null;
		if (list != null) list.TryGetValue(id.ToString(), out vo);
		return vo;
	}
}
