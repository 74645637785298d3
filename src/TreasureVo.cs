using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TreasureVo
{
	[SerializeField] public int type_id;
	[SerializeField] public string icon;
	[SerializeField] public LanguageVo name;
	[SerializeField] public LanguageVo desc;
	[SerializeField] public LanguageVo preview_desc;
	/// <summary>
	/// Item value ranges by treasure level, read by TreasureCfg.GetMaxMin.
	/// </summary>
	[SerializeField] public List<TreasureMaxMin> max_min = new List<TreasureMaxMin>();
}
