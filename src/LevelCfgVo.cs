using System.Collections.Generic;

/// <summary>
/// Plain data: an exp figure paired with its rewards.
/// </summary>
public class LevelCfgVo
{
	public int exp;
	public List<RewardCfgVo> reward;
}
