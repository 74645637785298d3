using System.Collections.Generic;

/// <summary>
/// Plain data: an activity figure and its reward list.
/// </summary>
public class GuildPublicActivityVo
{
	public int activity;
	public List<RewardCfgVo> reward;
}
