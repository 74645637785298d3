using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the local config tables. Each table is a JSON array of rows in
/// Resources/Config/&lt;cfgId&gt;.json.
/// </summary>
public class CfgMgr
{
	public const string CfgPath = "Config/";

	/// <summary>
	/// Fills every local table, then calls back. It runs on the calling thread; the caller still
	/// queues its work for the main thread.
	/// </summary>
	public void LoadCfg(LoadCfgCallBack callback)
	{
		AchievementCfg.Init();
		AnnounceCfg.Init();
		BubbleCfg.Init();
		ColorCfg.Init();
		DailyBuffCfg.Init();
		ErrorCodeCfg.Init();
		GiftCfg.Init();
		MessageEmojiCfg.Init();
		MessageTextCfg.Init();
		TreasureCfg.Init();
		RoleCfg.Init();
		TitleCfg.Init();
		ItemCfg.Init();
		TaskCfg.Init();
		VipCfg.Init();
		SevenLoginCfg.Init();
		ThemeCfg.Init();
		StickerCfg.Init();
		UnusualCardCfg.Init();
		MultBetCfg.Init();
		RoleNameCfg.Init();
		GuildMissionCfg.Init();

		if (callback != null)
		{
			callback();
		}
	}

	/// <summary>
	/// Reads the rows of one table; a missing file gives an empty list.
	/// </summary>
	public List<T> LoadCfg2List<T>(string cfgId)
	{
		TextAsset asset = Resources.Load<TextAsset>(CfgPath + cfgId);
		if (asset == null)
		{
			Debug.LogError("config not found: " + cfgId);
			return new List<T>();
		}
		return JsonUtil.DeserializeObject<List<T>>(asset.text);
	}
}
