using UnityEngine;

[System.Serializable]
public class UnusualCardNativeCfgVo
{
	[SerializeField] public int id;
}
