/// <summary>
/// type "store": sold in the role store under roleStoreId at price.
/// </summary>
public class RoleSourceTemplateVo
{
	public string type;
	public int roleStoreId;
	public RolePriceTemplateVo price;
}
