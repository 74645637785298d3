using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Local texts and icons of the treasure slot types (1 coin, 2 item, 3 exp) and of the
/// treasure attributes.
/// </summary>
public class TreasureCfg
{
	public static void Init()
	{
		m_treasureNativeCfg.Clear();
		foreach (var itemVo in MgrHelper.Cfg.LoadCfg2List<TreasureVo>("treasure"))
		{
			m_treasureNativeCfg.Add(itemVo.type_id, itemVo);
		}
		m_attrNativeCfg.Clear();
		foreach (var itemVo in MgrHelper.Cfg.LoadCfg2List<TreasureAttrCfgVo>("treasure_attr"))
		{
			m_attrNativeCfg.Add(itemVo.id, itemVo);
		}
	}

	public static TreasureVo GetTreasureByType(int type)
	{
		if (m_treasureNativeCfg.ContainsKey(type))
		{
			return m_treasureNativeCfg[type];
		}
		return null;
	}

	public static LanguageVo GetName(TreasureVo vo)
	{
		return vo == null ? null : vo.name;
	}

	public static LanguageVo GetName(int type)
	{
		return GetName(GetTreasureByType(type));
	}

	public static LanguageVo GetDesc(TreasureVo vo)
	{
		return vo == null ? null : vo.desc;
	}

	public static LanguageVo GetPreViewDesc(int type)
	{
		TreasureVo vo = GetTreasureByType(type);
		return vo == null ? null : vo.preview_desc;
	}

	/// <summary>
	/// The icon name is the type's icon and the rarity, e.g. "icon_treasure_1_3".
	/// </summary>
	public static string GetTreasureSpriteName(int type, int rarity)
	{
		TreasureVo vo = GetTreasureByType(type);
		return vo == null ? string.Empty : vo.icon + "_" + rarity;
	}

	public static Sprite GetTreasureSprite(int type, int rarity)
	{
		return AtlasUtil.GetTreasureIcon(GetTreasureSpriteName(type, rarity));
	}

	/// <summary>
	/// The item value range of the highest row whose level is not above the given level.
	/// </summary>
	public static TreasureMaxMin GetMaxMin(TreasureVo vo, int level)
	{
		TreasureMaxMin maxMin = new TreasureMaxMin();
		foreach (var row in vo.max_min)
		{
			if (row.level <= level && row.level >= maxMin.level)
			{
				maxMin = row;
			}
		}
		return maxMin;
	}

	/// <summary>
	/// Returns a copy, since callers format it with the attribute value.
	/// </summary>
	public static LanguageVo GetAttr(int attrType)
	{
		if (m_attrNativeCfg.ContainsKey(attrType))
		{
			return new LanguageVo(m_attrNativeCfg[attrType].txt);
		}
		return new LanguageVo();
	}

	static Dictionary<int, TreasureVo> m_treasureNativeCfg = new Dictionary<int, TreasureVo>();
	static Dictionary<int, TreasureAttrCfgVo> m_attrNativeCfg = new Dictionary<int, TreasureAttrCfgVo>();
}
