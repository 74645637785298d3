/// <summary>
/// currency_type is "coin" or "gem".
/// </summary>
public class RolePriceTemplateVo
{
	public string currency_type;
	public int currency_quantity;
}
