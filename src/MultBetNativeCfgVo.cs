using UnityEngine;

/// <summary>
/// Serializable so a config loader can fill id and name.
/// </summary>
[System.Serializable]
public class MultBetNativeCfgVo
{
	[SerializeField] public int id;
	[SerializeField] public LanguageVo name;
}
