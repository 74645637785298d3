/// <summary>
/// Plain data holding min_coin and free_aid_count; no logic of its own.
/// </summary>
public class BankruptcyCfgVo
{
	public int min_coin;
	public int free_aid_count;
}
