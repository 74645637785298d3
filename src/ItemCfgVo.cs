/// <summary>
/// type is the bag tab ("box", "function"...); rarity counts as enQuality; coin is the sell price,
/// price_gem the gem price of one unit; key is the item that opens a box (0: none).
/// </summary>
public class ItemCfgVo
{
	public string type;
	public int rarity;
	public bool stackable;
	public bool can_sell;
	public int coin;
	public int price_gem;
	public int key;

	public int GetBoxKey()
	{
		return key;
	}
}
