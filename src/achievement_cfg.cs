/*
 * Loads the "achievement" config rows once through MgrHelper.Cfg and keeps them in a static
 * dictionary keyed by numeric id. The getters return null for unknown ids and before Init has run.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementCfg
{	
	public AchievementCfg()
	{
	}

	public static void Init()
	{
		string cfgId = "achievement";
		List<AchievementNativeCfg> infoList = MgrHelper.Cfg.LoadCfg2List<AchievementNativeCfg>(cfgId);
		InitData(infoList);
	}

	private static void InitData(List<AchievementNativeCfg> list)
	{
		// Clearing first lets Init run again without leftover rows. A repeated id within one list
		// still makes Add throw.
		m_achievementLocal.Clear();
		foreach (var itemVo in list)
		{
			// Ids are stored as strings in each row, so a non-numeric id makes int.Parse throw and
			// stops the load.
			var achievementId = int.Parse(itemVo.id);
			m_achievementLocal.Add(achievementId, itemVo);
		}
	}

	public static LanguageVo GetName(int achievementId)
	{
		if (m_achievementLocal.ContainsKey(achievementId))
		{
			return m_achievementLocal[achievementId].name;
		}
		return null;
	}

	public static LanguageVo GetContent(int achievementId)
	{
		if (m_achievementLocal.ContainsKey(achievementId))
		{
			// Unlike GetName, this builds a new LanguageVo from desc instead of returning the
			// stored field.
			return new LanguageVo(m_achievementLocal[achievementId].desc);
		}
		return null;
	}

	static Dictionary<int, AchievementNativeCfg> m_achievementLocal = new Dictionary<int, AchievementNativeCfg>();
}
[System.Serializable]
public class AchievementNativeCfg
{
    [SerializeField]
    public string id;

    [SerializeField]
    public string icon;

    [SerializeField]
    public LanguageVo name;

    [SerializeField]
    public LanguageVo desc;
}
[System.Serializable]
public class InfoList
{
    public List<AchievementNativeCfg> infoList;
}
