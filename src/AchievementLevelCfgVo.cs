using System.Collections.Generic;

/// <summary>
/// Pairs a value with a list of RewardCfgVo; no logic of its own.
/// </summary>
public class AchievementLevelCfgVo
{
	public int value;
	public List<RewardCfgVo> reward;
}
