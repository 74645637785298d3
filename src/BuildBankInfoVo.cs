/// <summary>
/// Plain data: coin and tax figures; no logic of its own.
/// </summary>
public class BuildBankInfoVo
{
	public int coin;
	public int tax;
}
