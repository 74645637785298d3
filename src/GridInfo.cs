/// <summary>
/// One talent grid of the user (id 1 to 3): closed while lock is set, empty while talent is null.
/// </summary>
public class GridInfo
{
    public int id;
    public bool @lock;
    public TalentInfo talent;
}
