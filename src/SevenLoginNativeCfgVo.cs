using UnityEngine;

[System.Serializable]
public class SevenLoginNativeCfgVo
{
	[SerializeField] public int day;
	[SerializeField] public LanguageVo name;
	/// <summary>
	/// An enSevenLoginIconType value: 1 Icon, 2 Role.
	/// </summary>
	[SerializeField] public int icon_type;
	[SerializeField] public string icon_name;
}
