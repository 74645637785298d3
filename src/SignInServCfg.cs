using System.Collections.Generic;

/// <summary>
/// The reward of each day signed in this month, and the extra rewards for days in a row.
/// </summary>
public class SignInServCfg
{
	public List<RewardCfgVo> day_reward;
	public Dictionary<string, SignInCfgVo> consecutive_reward;
}
