/// <summary>
/// startDayOfWeek counts as DayOfWeek (0 Sunday).
/// </summary>
public class CupRaceTimeVo
{
	public int startDayOfWeek;
}
