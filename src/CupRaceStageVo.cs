using System.Collections.Generic;

/// <summary>
/// A stage before the final: its sponsorships by number, and how many go on to the next stage.
/// </summary>
public class CupRaceStageVo
{
	public Dictionary<string, CupRaceSponsor> aid;
	public int riseInRank;
}
