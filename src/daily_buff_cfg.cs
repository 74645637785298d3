/*
 * Loads the "daily_buff" rows keyed by enDailyBuff and exposes each buff's images and text for
 * display. Each getter checks for the key first, so a buff with no row returns a default value
 * instead of throwing.
 */
using System.Collections.Generic;
using UnityEngine;

public class DailyBuffCfg
{	
	public DailyBuffCfg()
	{
	}

	public static void Init()
	{
		string cfgId = "daily_buff";
		List<DailyBuffNativeCfgVo> infoList = MgrHelper.Cfg.LoadCfg2List<DailyBuffNativeCfgVo>(cfgId);
		InitData(infoList);
	}

	private static void InitData(List<DailyBuffNativeCfgVo> list)
	{
		m_dailyBuffNativeCfg.Clear();
		foreach (var itemVo in list)
		{
			// Ids are numeric strings cast to the enum. A non-numeric id makes int.Parse throw,
			// and a repeated id makes Add throw.
			var dailyBuff = (enDailyBuff)int.Parse(itemVo.id);
			m_dailyBuffNativeCfg.Add(dailyBuff, itemVo);
		}
	}

	public static LanguageVo GetTitleImg(enDailyBuff dailyBuff)
	{
		if (m_dailyBuffNativeCfg.ContainsKey(dailyBuff))
		{
			return m_dailyBuffNativeCfg[dailyBuff].img_title;
		}
		return null;
	}
	
	public static string GetShowGirl(enDailyBuff dailyBuff)
	{
		if (m_dailyBuffNativeCfg.ContainsKey(dailyBuff))
		{
			return m_dailyBuffNativeCfg[dailyBuff].img_show_girl;
		}
		// A miss returns string.Empty here but null from GetBgImg, so callers must check these two
		// image paths differently.
		return string.Empty;
	}
	
	public static LanguageVo GetMiniIcon(enDailyBuff dailyBuff)
	{
		if (m_dailyBuffNativeCfg.ContainsKey(dailyBuff))
		{
			return m_dailyBuffNativeCfg[dailyBuff].mini_icon;
		}
		return null;
	}
	
	public static string GetBgImg(enDailyBuff dailyBuff)
	{
		if (m_dailyBuffNativeCfg.ContainsKey(dailyBuff))
		{
			return m_dailyBuffNativeCfg[dailyBuff].bg_img;
		}
		return null;
	}
	
	public static LanguageVo GetDesc(enDailyBuff dailyBuff)
	{
		if (m_dailyBuffNativeCfg.ContainsKey(dailyBuff))
		{
			// This returns a new LanguageVo built from desc, while the other LanguageVo getters
			// hand back the stored field.
			return new LanguageVo(m_dailyBuffNativeCfg[dailyBuff].desc);
		}
		return null;
	}
	
	
	static	Dictionary<enDailyBuff, DailyBuffNativeCfgVo> m_dailyBuffNativeCfg = new Dictionary<enDailyBuff, DailyBuffNativeCfgVo>();
}
[System.Serializable]
public class DailyBuffNativeCfgVo
{
	[SerializeField] public string id;
	[SerializeField] public string name;
	[SerializeField] public LanguageVo img_title;
	[SerializeField] public string img_show_girl;
	[SerializeField] public LanguageVo mini_icon;
	[SerializeField] public string bg_img;
    [SerializeField] public LanguageVo desc;
}
