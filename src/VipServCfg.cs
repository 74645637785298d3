using System.Collections.Generic;

public class VipServCfg
{
	public Dictionary<string, VipBenfitCfg> benefit;

	public VipBenfitCfg GetBenfit(enVipBenefit type)
	{
		if (benefit == null) return null;
		// Scans by id rather than key; the first match wins, and no match gives null.
		foreach (var item in benefit)
		{
			if (item.Value.id == (int)type)
			{
				return item.Value;
			}
		}
		return null;
	}
}
