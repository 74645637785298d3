using UnityEngine;

[System.Serializable]
public class TaskActivityBoxCfgVo
{
	[SerializeField] public int activity;
	[SerializeField] public string icon;
}
