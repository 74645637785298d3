using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The cup races by type id, and the rank rewards in display order.
/// </summary>
public class CupRaceServCfg
{
	public Dictionary<string, CupRaceServVo> race;
	public Dictionary<string, CupRaceRankVo> reward;

	public CupRaceServVo GetCupRace(int typeId)
	{
		CupRaceServVo vo = null;
		if (race != null) race.TryGetValue(typeId.ToString(), out vo);
		return vo;
	}

	/// <summary>
	/// The sponsorship of the given number (1 for the first); null past the last.
	/// </summary>
	public CupRaceSponsor GetCupRaceSponsor(Dictionary<string, CupRaceSponsor> aid, int num)
	{
		CupRaceSponsor vo = null;
		if (aid != null) aid.TryGetValue(num.ToString(), out vo);
		return vo;
	}

	public CupRaceRankVo GetCupRank(int index)
	{
		return reward.Values.ElementAtOrDefault(index);
	}
}
