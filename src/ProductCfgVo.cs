using System.Collections.Generic;

/// <summary>
/// A product paid through the store of the platform. quantity is the purchase limit, -1 for none.
/// </summary>
public class ProductCfgVo
{
	public int id;
	public string type;
	public string price;
	public int gem;
	public int quantity;
	public ProductDataVo data;
	public List<RewardCfgVo> reward;
}
