using System.Collections.Generic;

/// <summary>
/// Work by WorkType.
/// </summary>
public class CoolieServCfg
{
	public Dictionary<string, CoolieServVo> list;

	public CoolieServVo GetCoolieCfgInfo(WorkType type)
	{
		CoolieServVo vo = null;
		// The key is the WorkType's integer as text: value 2 looks up "2".
		if (list != null) list.TryGetValue(((int)type).ToString(), out vo);
		return vo;
	}

	public CompanyInfoStruct GetCompanyCfgInfo(WorkType type, int level)
	{
		CoolieServVo vo = GetCoolieCfgInfo(type);
		if (vo == null) return null;
		// Searched by level, not by key; with equal levels the enumeration order decides.
		foreach (var company in vo.company)
		{
			if (company.Value.level == level) return company.Value;
		}
		return null;
	}
}
