using System.Collections.Generic;

/// <summary>
/// Plain data: a time figure paired with its rewards.
/// </summary>
public class OnlineRewardCfgVo
{
	public int time;
	public List<RewardCfgVo> reward;
}
