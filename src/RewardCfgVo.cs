/// <summary>
/// A reward as the config writes it: type ("currency", "item", "title", "treasure", "role"...),
/// the id within that type, the count, and for products the show mark of the offer.
/// </summary>
public class RewardCfgVo
{
	public string type;
	public int type_id;
	public int quantity;
	public string show;
}
