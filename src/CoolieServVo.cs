using System.Collections.Generic;

/// <summary>
/// company is keyed, but CoolieServCfg looks entries up by level.
/// </summary>
public class CoolieServVo
{
	public int coin_per_minute;
	public Dictionary<string, CompanyInfoStruct> company;
}
