using UnityEngine;

[System.Serializable]
public class TitleNativeCfgVo
{
	[SerializeField] public int id;
	[SerializeField] public string img;
	[SerializeField] public LanguageVo name;
	[SerializeField] public LanguageVo desc;
	[SerializeField] public LanguageVo time;
}
