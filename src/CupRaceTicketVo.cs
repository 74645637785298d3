/// <summary>
/// Plain data: a coin amount and its time settings.
/// </summary>
public class CupRaceTicketVo
{
	public int coin;
	public CupRaceTimeVo time;
}
