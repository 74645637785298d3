/// <summary>
/// Plain data: a value and an activity figure.
/// </summary>
public class GuildPublicMissionVo
{
	public int value;
	public int activity;
}
