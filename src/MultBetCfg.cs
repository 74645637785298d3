using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Local names of the random bet multiples of a table round.
/// </summary>
public class MultBetCfg
{
	public static void Init()
	{
		m_multBetNativeCfg.Clear();
		foreach (var itemVo in MgrHelper.Cfg.LoadCfg2List<MultBetNativeCfgVo>("mult_bet"))
		{
			m_multBetNativeCfg.Add(itemVo.id, itemVo);
		}
	}

	public static LanguageVo GetName(int id)
	{
		if (m_multBetNativeCfg.ContainsKey(id))
		{
			return m_multBetNativeCfg[id].name;
		}
		return null;
	}

	static Dictionary<int, MultBetNativeCfgVo> m_multBetNativeCfg = new Dictionary<int, MultBetNativeCfgVo>();
}
