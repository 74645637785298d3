/// <summary>
/// Plain data: coin, max_member and leave_coin; no logic of its own.
/// </summary>
public class BuildTotalInfoVo
{
	public int coin;
	public int max_member;
	public int leave_coin;
}
