using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Local texts and icons of the items, keyed by the item type id.
/// </summary>
public class ItemCfg
{
	/// <summary>
	/// Clear first so a second Init reloads; Dictionary.Add throws if a type id repeats.
	/// </summary>
	public static void Init()
	{
		m_itemNativeCfg.Clear();
		foreach (var itemVo in MgrHelper.Cfg.LoadCfg2List<ItemNativeCfgVo>("item"))
		{
			m_itemNativeCfg.Add(itemVo.id, itemVo);
		}
	}

	/// <summary>
	/// Before Init, or for an unknown type id, names and descriptions are null.
	/// </summary>
	public static LanguageVo GetItemName(string typeId)
	{
		if (m_itemNativeCfg.ContainsKey(typeId))
		{
			return m_itemNativeCfg[typeId].name;
		}
		return null;
	}

	public static LanguageVo GetItemDesc(string typeId)
	{
		if (m_itemNativeCfg.ContainsKey(typeId))
		{
			return m_itemNativeCfg[typeId].desc;
		}
		return null;
	}

	/// <summary>
	/// The string getters give string.Empty when the type id is unknown.
	/// </summary>
	public static string GetItemIcon(string typeId)
	{
		if (m_itemNativeCfg.ContainsKey(typeId))
		{
			return m_itemNativeCfg[typeId].icon;
		}
		return string.Empty;
	}

	public static string GetItemIconOpen(string typeId)
	{
		if (m_itemNativeCfg.ContainsKey(typeId))
		{
			return m_itemNativeCfg[typeId].icon_open;
		}
		return string.Empty;
	}

	public static string GetBoxEffectItem(string typeId)
	{
		if (m_itemNativeCfg.ContainsKey(typeId))
		{
			return m_itemNativeCfg[typeId].box_effect_item;
		}
		return string.Empty;
	}

	public static string GetBoxPreviewValue(string typeId)
	{
		if (m_itemNativeCfg.ContainsKey(typeId))
		{
			return m_itemNativeCfg[typeId].box_preview_value;
		}
		return string.Empty;
	}

	static Dictionary<string, ItemNativeCfgVo> m_itemNativeCfg = new Dictionary<string, ItemNativeCfgVo>();
}
