using UnityEngine;

[System.Serializable]
public class ItemNativeCfgVo
{
	[SerializeField] public string id;
	[SerializeField] public LanguageVo name;
	[SerializeField] public LanguageVo desc;
	[SerializeField] public string icon;
	/// <summary>
	/// Icon of an opened box; empty for other items.
	/// </summary>
	[SerializeField] public string icon_open;
	[SerializeField] public string box_effect_item;
	[SerializeField] public string box_preview_value;
}
