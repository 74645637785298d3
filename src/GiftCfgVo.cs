/// <summary>
/// Plain data holding only an id.
/// </summary>
public class GiftCfgVo
{
	public int id;
}
