/// <summary>
/// Plain data: a gem amount and a score.
/// </summary>
public class CupRaceSponsor
{
	public int gem;
	public int score;
}
