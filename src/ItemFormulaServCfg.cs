using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Item formulas: a set of material items gives the reward with chance in ten-thousandths.
/// </summary>
public class ItemFormulaServCfg
{
	public Dictionary<string, ItemFormulaServVo> list;

	/// <summary>
	/// The formula whose materials are exactly the given items, in any order; null for none.
	/// </summary>
	public ItemFormulaServVo GetItemFormula(List<int> items)
	{
		var wanted = new List<int>(items);
		wanted.Sort();
		foreach (var vo in list.Values)
		{
			var materials = new List<int>(vo.materials);
			materials.Sort();
			if (materials.SequenceEqual(wanted)) return vo;
		}
		return null;
	}
}
