using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Local texts and resources of the roles and of the talent effects.
/// </summary>
public class RoleCfg
{
	public static void Init()
	{
		m_roleNativeCfg.Clear();
		foreach (var itemVo in MgrHelper.Cfg.LoadCfg2List<RoleTemplate>("role"))
		{
			m_roleNativeCfg.Add(itemVo.id, itemVo);
		}
		m_talentNativeCfg.Clear();
		foreach (var itemVo in MgrHelper.Cfg.LoadCfg2List<RoleTalentTemplate>("role_talent"))
		{
			m_talentNativeCfg.Add(itemVo.id, itemVo);
		}
	}

	public static RoleTemplate GetRole(int roleId)
	{
		if (m_roleNativeCfg.ContainsKey(roleId))
		{
			return m_roleNativeCfg[roleId];
		}
		return null;
	}

	public static LanguageVo GetName(int roleId)
	{
		RoleTemplate role = GetRole(roleId);
		return role == null ? null : role.name;
	}

	public static LanguageVo GetDesc(int roleId)
	{
		RoleTemplate role = GetRole(roleId);
		return role == null ? null : role.desc;
	}

	/// <summary>
	/// 0 is female, 1 is male; an unknown role counts as 0.
	/// </summary>
	public static int GetSex(int roleId)
	{
		RoleTemplate role = GetRole(roleId);
		return role == null ? 0 : int.Parse(role.sex);
	}

	public static RoleTalentTemplate GetRoleTalent(int effectId)
	{
		if (m_talentNativeCfg.ContainsKey(effectId))
		{
			return m_talentNativeCfg[effectId];
		}
		return null;
	}

	public static LanguageVo GetTalentName(int effectId)
	{
		RoleTalentTemplate talent = GetRoleTalent(effectId);
		return talent == null ? new LanguageVo() : talent.name;
	}

	/// <summary>
	/// Returns a copy, since callers format it with the effect value and chance.
	/// </summary>
	public static LanguageVo GetTalentDesc(int effectId)
	{
		RoleTalentTemplate talent = GetRoleTalent(effectId);
		return talent == null ? new LanguageVo() : new LanguageVo(talent.desc);
	}

	public static LanguageVo GetTalentTips(int effectId)
	{
		RoleTalentTemplate talent = GetRoleTalent(effectId);
		return talent == null ? new LanguageVo() : talent.tips;
	}

	static Dictionary<int, RoleTemplate> m_roleNativeCfg = new Dictionary<int, RoleTemplate>();
	static Dictionary<int, RoleTalentTemplate> m_talentNativeCfg = new Dictionary<int, RoleTalentTemplate>();
}
