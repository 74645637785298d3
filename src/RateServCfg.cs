/// <summary>
/// From this level on the player is asked to rate the game.
/// </summary>
public class RateServCfg
{
	public int level;
}
