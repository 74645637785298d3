using System.Collections.Generic;

/// <summary>
/// Plain data; vip_only is a flag beside value, activity and rewards.
/// </summary>
public class MissionCfgVo
{
	public int value;
	public bool vip_only;
	public int activity;
	public List<RewardCfgVo> reward;
}
