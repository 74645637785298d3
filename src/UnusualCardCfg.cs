using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The card rules (enB2Rule values) that play the shared special animation.
/// </summary>
public class UnusualCardCfg
{
	public static void Init()
	{
		m_unusualCard.Clear();
		foreach (var itemVo in MgrHelper.Cfg.LoadCfg2List<UnusualCardNativeCfgVo>("unusual_card"))
		{
			m_unusualCard.Add(itemVo.id);
		}
	}

	public static bool IsExist(int rule)
	{
		return m_unusualCard.Contains(rule);
	}

	static HashSet<int> m_unusualCard = new HashSet<int>();
}
