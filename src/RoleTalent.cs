using System.Collections.Generic;

/// <summary>
/// A role and the type ids of some of its talents.
/// </summary>
public class RoleTalent
{
    public int roleId;
    public List<int> talentIds = new List<int>();
}
