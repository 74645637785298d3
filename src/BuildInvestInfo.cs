/// <summary>
/// Holds a BuildInfo, created empty by the constructor, together with a long leftCost value.
/// </summary>
public class BuildInvestInfo
{
    public BuildInfo info;
    public long leftCost;

    public BuildInvestInfo()
    {
        info = new BuildInfo();
    }
}
