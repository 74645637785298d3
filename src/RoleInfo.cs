using System.Collections.Generic;

/// <summary>
/// One role of the catalogue as the user has it (roleInfo). A role the user never had comes with
/// level 0 and endDateline 0; talents holds the talents its levels have unlocked.
/// </summary>
public class RoleInfo
{
    public int typeId;
    public int level;
    /// <summary>
    /// Server time the role runs out; -1 for a permanent role.
    /// </summary>
    public int endDateline;
    public List<TalentInfo> talents = new List<TalentInfo>();

    /// <summary>
    /// True while the user has the role: permanent or not yet run out.
    /// </summary>
    public bool IsExist()
    {
        return endDateline < 0 || endDateline > TJTimeMgr.Instance.GetServerTime();
    }

    /// <summary>
    /// Seconds left; -1 for a permanent role, 0 for one run out or never had.
    /// </summary>
    public int GetRoleRemainTime()
    {
        if (endDateline < 0)
        {
            return -1;
        }
        return System.Math.Max(0, endDateline - TJTimeMgr.Instance.GetServerTime());
    }

    /// <summary>
    /// The unlocked talent of that type; null while it is locked.
    /// </summary>
    public TalentInfo GetTalentInfoByTypeId(int talentTypeId)
    {
        foreach (TalentInfo talent in talents)
        {
            if (talent.talentTypeId == talentTypeId)
            {
                return talent;
            }
        }
        return null;
    }

    public bool IsUnlock(int id)
    {
        foreach (TalentInfo talent in talents)
        {
            if (talent.id == id)
            {
                return true;
            }
        }
        return false;
    }
}
