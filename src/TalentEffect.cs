/// <summary>
/// What the equipped talents add up to: extra free bankruptcy aids, coins off a coin room, and
/// the sign-in coin bonus and skill coin discount in ten-thousandths.
/// </summary>
public class TalentEffect
{
    public int bankruptAid;
    public int createCoinRoom;
    public int signInCoin;
    public int skillCoin;
}
