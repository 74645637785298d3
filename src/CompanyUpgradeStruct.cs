/// <summary>
/// Plain data: a skill type and level with a coin figure.
/// </summary>
public class CompanyUpgradeStruct
{
	public int skillType;
	public int skillLevel;
	public int coin;
}
