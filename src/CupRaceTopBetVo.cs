/// <summary>
/// Plain data: minCoin and maxCoin for the top bet.
/// </summary>
public class CupRaceTopBetVo
{
	public int minCoin;
	public int maxCoin;
}
