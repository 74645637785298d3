/// <summary>
/// Plain data: a times limit and the top bet bounds.
/// </summary>
public class CupRaceFinalVo
{
	public int timesLimit;
	public CupRaceTopBetVo topBet;
}
