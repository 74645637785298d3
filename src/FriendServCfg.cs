/// <summary>
/// Plain data: a single max setting.
/// </summary>
public class FriendServCfg
{
	public int max;
}
