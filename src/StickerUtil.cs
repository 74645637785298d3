/*
 * Maps sticker ids to their asset names and looks up game icon sprites by config name.
 */
using UnityEngine;

public class StickerUtil
{
	public StickerUtil ()
	{
	}
	public static string GetStickerAsset(int emojId)
	{
		// Ids 13 and 14 use Sticker_02, and every other id uses Sticker_01.
		if (emojId == 13 ||
			emojId == 14)
			return "Sticker_02";
		return "Sticker_01";
	}
	public static Sprite GetGameIconSprite(int id, int type)
	{
		string name = StickerCfg.GetStickerGameIcon (id, type);
		return AtlasUtil.GetStickerIcon (name);
	}
}
