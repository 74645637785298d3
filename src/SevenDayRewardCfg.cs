using System.Collections.Generic;

/// <summary>
/// Keys "day_1" to "day_7".
/// </summary>
public class SevenDayRewardCfg
{
	public Dictionary<string, SevenDayRewardCfgVo> list;
}
