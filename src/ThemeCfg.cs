using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Local texts and images of the table themes.
/// </summary>
public class ThemeCfg
{
	public static void Init()
	{
		// Clearing first lets Init run again without throwing on ids already held.
		m_themeNativeCfg.Clear();
		foreach (var itemVo in MgrHelper.Cfg.LoadCfg2List<ThemeNativeCfgVo>("theme"))
		{
			// Add throws on a repeated id, so ids in the theme list must be unique.
			m_themeNativeCfg.Add(itemVo.id, itemVo);
		}
	}

	public static string GetIcon(int id)
	{
		// Each getter gives an empty string for an unknown id, including before Init has run.
		if (m_themeNativeCfg.ContainsKey(id))
		{
			return m_themeNativeCfg[id].icon;
		}
		return string.Empty;
	}

	/// <summary>
	/// The table image's name under Resources/Poker/Table.
	/// </summary>
	public static string GetThemeTableImg(int id)
	{
		if (m_themeNativeCfg.ContainsKey(id))
		{
			return m_themeNativeCfg[id].table_img;
		}
		return string.Empty;
	}

	public static string GetName(int id)
	{
		if (m_themeNativeCfg.ContainsKey(id))
		{
			return MultLanguageUtil.Get(m_themeNativeCfg[id].name);
		}
		return string.Empty;
	}

	public static string GetThemeLockMsg(int id)
	{
		if (m_themeNativeCfg.ContainsKey(id))
		{
			return MultLanguageUtil.Get(m_themeNativeCfg[id].lock_msg);
		}
		return string.Empty;
	}

	static Dictionary<int, ThemeNativeCfgVo> m_themeNativeCfg = new Dictionary<int, ThemeNativeCfgVo>();
}
