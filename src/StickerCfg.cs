using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Local icons of the stickers shown at the table; a sticker has one icon per type.
/// </summary>
public class StickerCfg
{
	public static void Init()
	{
		m_stickerNativeCfg = MgrHelper.Cfg.LoadCfg2List<StickerNativeCfgVo>("sticker");
	}

	public static string GetStickerGameIcon(int id, int type)
	{
		foreach (var node in m_stickerNativeCfg)
		{
			if (node.id == id && node.type == type)
			{
				return node.game_icon;
			}
		}
		return string.Empty;
	}

	static List<StickerNativeCfgVo> m_stickerNativeCfg = new List<StickerNativeCfgVo>();
}
