using System.Collections.Generic;

/// <summary>
/// The reward tiers of each ranking, keyed by its id (enRankTab).
/// </summary>
public class RankServCfg
{
	public Dictionary<string, List<DonationRankVo>> reward;

	public List<RewardCfgVo> GetReward(enRankTab tab, int rank)
	{
		List<DonationRankVo> tiers = null;
		if (reward != null) reward.TryGetValue(((int)tab).ToString(), out tiers);
		return DonationRankVo.GetReward(tiers, rank);
	}
}
