/// <summary>
/// An unlocked talent: id is the user's own talent id, talentTypeId its row in the role
/// config's talent table.
/// </summary>
public class TalentInfo
{
    public int id;
    public int talentTypeId;
}
