using System.Collections.Generic;

public class SevenDayRewardCfgVo
{
	public List<RewardCfgVo> reward;
}
