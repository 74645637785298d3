using System.Collections.Generic;

/// <summary>
/// quantity is the purchase limit, -1 for none.
/// </summary>
public class RaceStoreCfgVo
{
	public int id;
	public int quantity;
	public int racePoint;
	public List<RewardCfgVo> store_product;
}
