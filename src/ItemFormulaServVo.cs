using System.Collections.Generic;

/// <summary>
/// Plain data: id, materials, rewards and a chance figure.
/// </summary>
public class ItemFormulaServVo
{
	public int id;
	public List<int> materials;
	public List<RewardCfgVo> reward;
	public int chance;
}
