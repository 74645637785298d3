using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Local texts and icons of the seven-day login rewards, keyed by the day (1 to 7).
/// </summary>
public class SevenLoginCfg
{
	public static void Init()
	{
		m_sevenLoginNativeCfg.Clear();
		foreach (var itemVo in MgrHelper.Cfg.LoadCfg2List<SevenLoginNativeCfgVo>("seven_login"))
		{
			m_sevenLoginNativeCfg.Add(itemVo.day, itemVo);
		}
	}

	public static LanguageVo GetName(int day)
	{
		if (m_sevenLoginNativeCfg.ContainsKey(day))
		{
			return m_sevenLoginNativeCfg[day].name;
		}
		return null;
	}

	public static enSevenLoginIconType GetIconType(int day)
	{
		if (m_sevenLoginNativeCfg.ContainsKey(day))
		{
			return (enSevenLoginIconType)m_sevenLoginNativeCfg[day].icon_type;
		}
		return enSevenLoginIconType.None;
	}

	/// <summary>
	/// An item icon, or a role prefab when the icon type is Role.
	/// </summary>
	public static string GetIconName(int day)
	{
		if (m_sevenLoginNativeCfg.ContainsKey(day))
		{
			return m_sevenLoginNativeCfg[day].icon_name;
		}
		return string.Empty;
	}

	static Dictionary<int, SevenLoginNativeCfgVo> m_sevenLoginNativeCfg = new Dictionary<int, SevenLoginNativeCfgVo>();
}
