using UnityEngine;

[System.Serializable]
public class TreasureMaxMin
{
	[SerializeField] public int level;
	[SerializeField] public int min;
	[SerializeField] public int max;
}
