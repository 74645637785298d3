using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Local texts and icons of the VIP benefits.
/// </summary>
public class VipCfg
{
	public static void Init()
	{
		m_vipNativeCfg.Clear();
		foreach (var itemVo in MgrHelper.Cfg.LoadCfg2List<VipNativeCfgVo>("vip"))
		{
			m_vipNativeCfg.Add((enVipBenefit)itemVo.id, itemVo);
		}
	}

	public static LanguageVo GetName(enVipBenefit benefit)
	{
		if (m_vipNativeCfg.ContainsKey(benefit))
		{
			return m_vipNativeCfg[benefit].name;
		}
		return null;
	}

	public static string GetIcon(enVipBenefit benefit)
	{
		if (m_vipNativeCfg.ContainsKey(benefit))
		{
			return m_vipNativeCfg[benefit].icon;
		}
		return string.Empty;
	}

	/// <summary>
	/// Returns a copy, since callers format it with the benefit's params.
	/// </summary>
	public static LanguageVo GetDesc(enVipBenefit benefit)
	{
		if (m_vipNativeCfg.ContainsKey(benefit))
		{
			return new LanguageVo(m_vipNativeCfg[benefit].desc);
		}
		return new LanguageVo();
	}

	static Dictionary<enVipBenefit, VipNativeCfgVo> m_vipNativeCfg = new Dictionary<enVipBenefit, VipNativeCfgVo>();
}
