using UnityEngine;

[System.Serializable]
public class StickerNativeCfgVo
{
	[SerializeField] public int id;
	[SerializeField] public int type;
	[SerializeField] public string game_icon;
}
