using System.Collections.Generic;

/// <summary>
/// Plain data holding only the reward list.
/// </summary>
public class MonthCardCfgVo
{
	public List<RewardCfgVo> reward;
}
