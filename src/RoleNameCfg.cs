using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The parts of the random player names: a first part and a second part, each picked from its
/// own column.
/// </summary>
public class RoleNameCfg
{
	public static void Init()
	{
		m_roleNameNativeCfg = MgrHelper.Cfg.LoadCfg2List<RoleNameNativeCfgVo>("role_name");
	}

	public static string GetFirstName()
	{
		return m_roleNameNativeCfg[Random.Range(0, m_roleNameNativeCfg.Count)].first_name;
	}

	public static string GetSecondName()
	{
		return m_roleNameNativeCfg[Random.Range(0, m_roleNameNativeCfg.Count)].second_name;
	}

	static List<RoleNameNativeCfgVo> m_roleNameNativeCfg = new List<RoleNameNativeCfgVo>();
}
