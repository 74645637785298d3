using System.Collections.Generic;

/// <summary>
/// The day's buffs from the server ("dailyBuffInfo", in the login batch). A buff counts while the
/// server time is inside its start and end datelines.
/// </summary>
public class DailyBuffProxy : Proxy
{
    public new const string NAME = "DailyBuffProxy";

    private List<DailyBuffVo> m_buffs = new List<DailyBuffVo>();

    public DailyBuffProxy() : base(NAME)
    {
    }

    public void OnRecv(DailyBuffRes res)
    {
        m_buffs = res.result.buffs;
    }

    /// <summary>
    /// The first buff running now, null when none runs.
    /// </summary>
    public DailyBuffVo GetDailyBuff()
    {
        int now = TJTimeMgr.Instance.GetServerTime();
        foreach (DailyBuffVo vo in m_buffs)
        {
            if (vo.startDateline <= now && now < vo.endDateline)
            {
                return vo;
            }
        }
        return null;
    }

    /// <summary>
    /// The buff of the type running now, null when none runs.
    /// </summary>
    public DailyBuffVo GetDailyBuff(enDailyBuff type)
    {
        int now = TJTimeMgr.Instance.GetServerTime();
        foreach (DailyBuffVo vo in m_buffs)
        {
            if (vo.GetDailyBuffType() == type && vo.startDateline <= now && now < vo.endDateline)
            {
                return vo;
            }
        }
        return null;
    }
}
