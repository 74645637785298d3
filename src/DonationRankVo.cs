using System.Collections.Generic;

/// <summary>
/// The reward of the ranks min to max.
/// </summary>
public class DonationRankVo
{
	public int min;
	public int max;
	public List<RewardCfgVo> reward;

	/// <summary>
	/// The reward of the tier that holds rank; null for none.
	/// </summary>
	public static List<RewardCfgVo> GetReward(List<DonationRankVo> tiers, int rank)
	{
		if (tiers == null) return null;
		foreach (var vo in tiers)
		{
			if (rank >= vo.min && rank <= vo.max) return vo.reward;
		}
		return null;
	}
}
