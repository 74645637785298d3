/// <summary>
/// Holds a summed coin total; DonateInfoRes wraps it as result.
/// </summary>
public class DonateInfoResult
{
    public long sumCoin { get; set; }
}

public class DonateInfoRes
{
    public DonateInfoResult result { get; set; }
}
