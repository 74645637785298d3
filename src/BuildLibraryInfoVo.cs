/// <summary>
/// Plain data: coin and exp_add figures; no logic of its own.
/// </summary>
public class BuildLibraryInfoVo
{
	public int coin;
	public int exp_add;
}
