using UnityEngine;

[System.Serializable]
public class ThemeNativeCfgVo
{
	[SerializeField] public int id;
	[SerializeField] public string icon;
	[SerializeField] public string table_img;
	[SerializeField] public LanguageVo name;
	[SerializeField] public LanguageVo lock_msg;
}
