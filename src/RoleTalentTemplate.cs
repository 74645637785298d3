using UnityEngine;

[System.Serializable]
public class RoleTalentTemplate
{
	/// <summary>
	/// The talent's effect_id in the server config.
	/// </summary>
	[SerializeField] public int id;
	[SerializeField] public LanguageVo name;
	/// <summary>
	/// Formatted with the effect value as {0} and the chance as {1}.
	/// </summary>
	[SerializeField] public LanguageVo desc;
	[SerializeField] public LanguageVo tips;
}
