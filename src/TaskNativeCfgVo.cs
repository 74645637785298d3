using UnityEngine;

[System.Serializable]
public class TaskNativeCfgVo
{
	[SerializeField] public int id;
	[SerializeField] public string icon;
	[SerializeField] public LanguageVo name;
}
