/*
 * Loads the "color" rows and converts each hex string to a Unity Color once at load time. The rows
 * are indexed by enColor, so GetColor is a single dictionary lookup.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorCfg
{	
	public ColorCfg()
	{
	}

	public static void Init()
	{
		string cfgId = "color";
		List<ColorCfgVo> infoList = MgrHelper.Cfg.LoadCfg2List<ColorCfgVo>(cfgId);
		InitData(infoList);
	}

	private static void InitData(List<ColorCfgVo> list)
	{
		m_colorNativeCfg.Clear();
		foreach (var itemVo in list)
		{
			itemVo.color = ColorHelper.HexToColor(itemVo.hex);
			// The string id is parsed and cast to enColor, and an id with no named enum member
			// still loads as that numeric value.
			m_colorNativeCfg.Add((enColor)int.Parse(itemVo.id), itemVo);
		}
	}
	
	public static Color GetColor(enColor color)
	{
		if (m_colorNativeCfg.ContainsKey(color))
		{
			return m_colorNativeCfg[color].color;
		}
		// A missing entry falls back to white instead of failing.
		return Color.white;
	}
	
	static	Dictionary<enColor, ColorCfgVo> m_colorNativeCfg = new Dictionary<enColor, ColorCfgVo>();
}
[System.Serializable]
public class ColorCfgVo
{
	[SerializeField] public string id;
	[SerializeField] public string desc;
	[SerializeField] public string hex;
	[SerializeField] public Color color;
}
