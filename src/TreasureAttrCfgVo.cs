using UnityEngine;

[System.Serializable]
public class TreasureAttrCfgVo
{
	[SerializeField] public int id;
	/// <summary>
	/// Formatted with the attribute value as {0}.
	/// </summary>
	[SerializeField] public LanguageVo txt;
}
