using UnityEngine;

[System.Serializable]
public class RoleTemplate
{
	[SerializeField] public int id;
	[SerializeField] public LanguageVo name;
	[SerializeField] public LanguageVo desc;
	[SerializeField] public LanguageVo mantra;
	/// <summary>
	/// "0" female, "1" male.
	/// </summary>
	[SerializeField] public string sex;
	/// <summary>
	/// The role's prefab, loaded by PathUtil.GetRole.
	/// </summary>
	[SerializeField] public string animator;
	[SerializeField] public string avatar;
}
