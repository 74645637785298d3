/// <summary>
/// A zone of the table game: the coin range a player must be in (max_coin 0 or less: no upper
/// bound) and the base bet.
/// </summary>
public class ZoneCfgVo
{
	public int min_coin;
	public int max_coin;
	public int bet;
}
