/// <summary>
/// One treasure. Chances are in ten-thousandths; success_mask is the success mark of a quality
/// refresh on a scale of 40.
/// </summary>
public class TreasureItemCfgVo
{
	public int id;
	public int type_id;
	public int rarity;
	public int sub_rarity;
	public int effect_chance;
	public int sell_coin;
	public int success_mask;
	public int refresh_gem;
	public int protect_gem;
	public TreasureEvolveVo evolve;
}
