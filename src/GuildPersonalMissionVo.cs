using System.Collections.Generic;

/// <summary>
/// Plain data: value, assistPlayerNum and a reward list.
/// </summary>
public class GuildPersonalMissionVo
{
	public int value;
	public int assistPlayerNum;
	public List<RewardCfgVo> reward;
}
