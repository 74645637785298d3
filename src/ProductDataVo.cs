/// <summary>
/// Plain data holding only a discount figure.
/// </summary>
public class ProductDataVo
{
	public int discount;
}
