using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Local texts and icons of the guild missions: the personal ones and the public ones.
/// </summary>
public class GuildMissionCfg
{
	/// <summary>
	/// Clear first so a second Init reloads; Dictionary.Add throws on an id repeated within one
	/// file.
	/// </summary>
	public static void Init()
	{
		m_personalNativeCfg.Clear();
		foreach (var itemVo in MgrHelper.Cfg.LoadCfg2List<GuildMissionNativeCfgVo>("guild_mission_personal"))
		{
			m_personalNativeCfg.Add(itemVo.id, itemVo);
		}
		m_publicNativeCfg.Clear();
		foreach (var itemVo in MgrHelper.Cfg.LoadCfg2List<GuildMissionNativeCfgVo>("guild_mission_public"))
		{
			m_publicNativeCfg.Add(itemVo.id, itemVo);
		}
	}

	/// <summary>
	/// Before Init, or for an unknown id, icons come back empty and names null.
	/// </summary>
	public static string GetPersonalTaskIcon(int missionId)
	{
		if (m_personalNativeCfg.ContainsKey(missionId))
		{
			return m_personalNativeCfg[missionId].icon;
		}
		return string.Empty;
	}

	public static LanguageVo GetPersonalTaskName(int missionId)
	{
		if (m_personalNativeCfg.ContainsKey(missionId))
		{
			return m_personalNativeCfg[missionId].name;
		}
		return null;
	}

	public static LanguageVo GetPublicTaskName(int missionId)
	{
		if (m_publicNativeCfg.ContainsKey(missionId))
		{
			return m_publicNativeCfg[missionId].name;
		}
		return null;
	}

	static Dictionary<int, GuildMissionNativeCfgVo> m_personalNativeCfg = new Dictionary<int, GuildMissionNativeCfgVo>();
	static Dictionary<int, GuildMissionNativeCfgVo> m_publicNativeCfg = new Dictionary<int, GuildMissionNativeCfgVo>();
}
