/// <summary>
/// Holds the type string that marks the money tree limit activity.
/// </summary>
public class LimitActivityConst
{
    public const string MoneyTree = "moneytree";

	public LimitActivityConst ()
	{
		
	}
}
