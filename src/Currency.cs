/// <summary>
/// Type ids of the currencies in "currency" rewards.
/// </summary>
public class Currency
{
    public const int IGem = 2;
}
