using System.Collections.Generic;

/// <summary>
/// A reward for buying goal_gem gems in total.
/// </summary>
public class StatisticsPurchaseRewardCfgVo
{
	public int id;
	public int goal_gem;
	public List<RewardCfgVo> reward;
}
