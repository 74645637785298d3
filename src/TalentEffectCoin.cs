/// <summary>
/// A seat's coins after a talent changed them at the table.
/// </summary>
public class TalentEffectCoin
{
    public int player;
    public int coin;
}
