using UnityEngine;

[System.Serializable]
public class VipNativeCfgVo
{
	[SerializeField] public int id;
	[SerializeField] public string icon;
	[SerializeField] public LanguageVo name;
	/// <summary>
	/// Formatted with the benefit's param1 as {0} and param2 as {1}.
	/// </summary>
	[SerializeField] public LanguageVo desc;
}
