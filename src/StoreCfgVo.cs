using System.Collections.Generic;

/// <summary>
/// type is "normal", "once" or "time_refresh"; currency_type 1 is coins, 2 gems. A good of more
/// than one product shows icon_id as its icon.
/// </summary>
public class StoreCfgVo
{
	public int id;
	public string type;
	public int currency_type;
	public int currency_quantity;
	public int icon_id;
	public List<RewardCfgVo> store_product;
}
