/// <summary>
/// Carries a coin cost, an optional remaining-coin balance and a callback to run once the cost is
/// covered. The two-argument constructor leaves remainCoin at zero.
/// </summary>
public class CoinFill
{
    public long coinCost;  //消耗金币总量
    public long remainCoin;   //剩余金币
    public System.Action action;
    public CoinFill(long coin, System.Action act)
    {
        action = act;
        coinCost = coin;
        remainCoin = 0;
    }

    public CoinFill(long costCoin, long remainCoin, System.Action act)
    {
        action = act;
        coinCost = costCoin;
        this.remainCoin = remainCoin;
    }
}
