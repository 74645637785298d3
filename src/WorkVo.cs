/*
 * Plain data classes mirror the requests and responses of the "coolie" endpoints used by
 * WorkProxy, grouped by the endpoint named in each comment.
 */
using System.Collections.Generic;

//coolieInfo
public class WorkEvent
{
    public int eventId;
    public int coin;
    public int dateline;
}

public class CoolieInfo
{
    public int coin;
    /// <summary>
    /// startDateline, expires and lastUpdateDateline are in seconds. WorkProxy treats a task as
    /// running while startDateline plus expires is later than lastUpdateDateline.
    /// </summary>
    public int startDateline;
    public int expires;
    public int lastUpdateDateline;

    public List<WorkEvent> events;
}

public class CompanyInfo
{
    public int level;
    public long coinPool;
    public int levelLimit;
}

public class WorkInfo
{
    public int typeId;
    /// <summary>
    /// Null when the type has no task or its reward has been collected locally.
    /// </summary>
    public CoolieInfo coolieInfo;
    public CompanyInfo company;
}

//coolieInfo
public class WorkInfoReq
{
}

public class WorkInfos
{
    public List<WorkInfo> workinfos;
    public int dateline;
}

public class WorkInfoRes
{
    public WorkInfos result;
}

//coolieWork
public class WorkReq
{
    public int typeId;
    public int duration;
}

public class WorkRes
{
}

//coolieReward
public class WorkRewardReq
{
    public int typeId;
}

public class WorkRewardInfo
{
    public int coin;
}

public class WorkRewardRes
{
    public WorkRewardInfo result;
}

//coolieCompanyUpgrade
public class CompanyUpgradeReq
{
    public int typeId;
}

public class CompanyUpgradeRes
{
    public class CompanyUpgradeInfo
    {
        public int level;
        /// <summary>
        /// The response pool is an int, which WorkProxy widens to the long field in CompanyInfo.
        /// </summary>
        public int coinPool;
    }
    public CompanyUpgradeInfo result;
}

//coolieCompanyReward
public class CompanyRewardReq
{
    public int typeId;
}

public class CompanyRewardRes
{
    public int result;
}
