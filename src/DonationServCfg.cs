using System.Collections.Generic;

public class DonationServCfg
{
	public List<DonationRankVo> reward_rank;

	/// <summary>
	/// The lookup itself is DonationRankVo's, run over reward_rank.
	/// </summary>
	public List<RewardCfgVo> GetReward(int rank)
	{
		return DonationRankVo.GetReward(reward_rank, rank);
	}
}
