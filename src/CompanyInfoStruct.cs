/// <summary>
/// A company level: its pay, how many coins it holds, and what it takes to reach it.
/// </summary>
public class CompanyInfoStruct
{
	public int level;
	public int coin_per_minute;
	public int coin_limit;
	public CompanyUpgradeStruct upgrade;
}
