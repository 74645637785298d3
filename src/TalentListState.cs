using System.Collections.Generic;

/// <summary>
/// The talents of the listed roles, split into unlocked and locked ones, role by role.
/// </summary>
public class TalentListState
{
    public List<RoleTalent> activeList = new List<RoleTalent>();
    public List<RoleTalent> unActiveList = new List<RoleTalent>();
}
