using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Local texts and images of the titles.
/// </summary>
public class TitleCfg
{
	public static void Init()
	{
		m_titleNativeCfg.Clear();
		foreach (var itemVo in MgrHelper.Cfg.LoadCfg2List<TitleNativeCfgVo>("title"))
		{
			m_titleNativeCfg.Add(itemVo.id, itemVo);
		}
	}

	/// <summary>
	/// The name of the title's prefab and sprite; an unknown title gives an empty string.
	/// </summary>
	public static string GetImgName(int titleId)
	{
		if (m_titleNativeCfg.ContainsKey(titleId))
		{
			return m_titleNativeCfg[titleId].img;
		}
		return string.Empty;
	}

	public static LanguageVo GetName(int titleId)
	{
		if (m_titleNativeCfg.ContainsKey(titleId))
		{
			return m_titleNativeCfg[titleId].name;
		}
		return null;
	}

	public static LanguageVo GetDesc(int titleId)
	{
		if (m_titleNativeCfg.ContainsKey(titleId))
		{
			return m_titleNativeCfg[titleId].desc;
		}
		return null;
	}

	/// <summary>
	/// The remaining-time text, formatted with the days left as {0}.
	/// </summary>
	public static LanguageVo GetTime(int titleId)
	{
		if (m_titleNativeCfg.ContainsKey(titleId))
		{
			return m_titleNativeCfg[titleId].time;
		}
		return null;
	}

	static Dictionary<int, TitleNativeCfgVo> m_titleNativeCfg = new Dictionary<int, TitleNativeCfgVo>();
}
