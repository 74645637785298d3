/// <summary>
/// Private room settings: the coin room costs create_coin, the score room create_gem.
/// </summary>
public class CustomZoneCfgVo
{
	public int create_coin;
	public int create_gem;
	public int max_round;
}
