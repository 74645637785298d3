using System.Collections.Generic;

/// <summary>
/// Plain data: an activity figure and its rewards.
/// </summary>
public class MissionActivityCfgVo
{
	public int activity;
	public List<RewardCfgVo> reward;
}
