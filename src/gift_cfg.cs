/*
 * Loads the "gift" rows keyed by integer id and serves each gift's icon, animation and localized
 * name. Unknown ids return string.Empty for the two asset fields and null for the name. The I18N
 * type pairs a string id with localized text.
 */
using System.Collections.Generic;
using UnityEngine;

public class GiftCfg
{	
	public GiftCfg()
	{
	}

	public static void Init()
	{
		string cfgId = "gift";
		List<GiftNativeCfgVo> infoList = MgrHelper.Cfg.LoadCfg2List<GiftNativeCfgVo>(cfgId);
		InitData(infoList);
	}

	private static void InitData(List<GiftNativeCfgVo> list)
	{
		m_GiftNativeCfg.Clear();
		foreach (var giftCfg in list)
		{
			// Gift ids are already ints, so no parsing is needed, but a repeated id makes Add
			// throw.
			m_GiftNativeCfg.Add(giftCfg.id, giftCfg);
		}
	}

	public static string GetGiftIcon(int id)
	{
		if(!m_GiftNativeCfg.ContainsKey(id))
		{
			return string.Empty;
		}

		return m_GiftNativeCfg[id].icon;
	}

	public static string GetGiftAnimation(int id)
	{
		if(!m_GiftNativeCfg.ContainsKey(id))
		{
			return string.Empty;
		}
		
		return m_GiftNativeCfg[id].animation;
	}

	public static LanguageVo GetGiftName(int id)
	{
		if(!m_GiftNativeCfg.ContainsKey(id))
		{
			return null;
		}
		
		return m_GiftNativeCfg[id].name;
	}

	static Dictionary<int, GiftNativeCfgVo> m_GiftNativeCfg = new Dictionary<int, GiftNativeCfgVo>();
}

[System.Serializable]
public class GiftNativeCfgVo
{
	[SerializeField]
	public int id;

	[SerializeField]
	public string icon;

	[SerializeField]
	public string animation;

	[SerializeField]
	public LanguageVo name;
}
[System.Serializable]
public class I18N
{
	[SerializeField]
	public string id;
	[SerializeField]
	public LanguageVo txt;
}
