using System.Collections.Generic;

/// <summary>
/// Reward of the ranks min to max; min 0 is the consolation prize.
/// </summary>
public class CupRaceRankVo
{
	public int min;
	public int max;
	public List<CupRaceReward> reward;
}
