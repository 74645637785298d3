using UnityEngine;

/// <summary>
/// id is the key in GuildMissionCfg and must be unique per file.
/// </summary>
[System.Serializable]
public class GuildMissionNativeCfgVo
{
	[SerializeField] public int id;
	[SerializeField] public string icon;
	[SerializeField] public LanguageVo name;
}
