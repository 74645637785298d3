using UnityEngine;

[System.Serializable]
public class RoleNameNativeCfgVo
{
	[SerializeField] public string first_name;
	[SerializeField] public string second_name;
}
