/// <summary>
/// Ticket plus the seed, knockout and final stage settings.
/// </summary>
public class CupRaceServVo
{
	public CupRaceTicketVo ticket;
	public CupRaceStageVo seedRace;
	public CupRaceStageVo knockoutRace;
	public CupRaceFinalVo finalRace;
}
