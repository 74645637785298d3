/*
 * Static helpers that turn daily buff data into display values and apply the bet buff. Most
 * lookups pass straight to DailyBuffCfg by buff type. GetBet reads the bet buff from
 * DailyBuffProxy. GetTextContent combines the config text, the time window and param1.
 */
using System;

public class DailyBuffUtil
{
    /// <summary>
    /// Returns DailyBuffCfg's title image value for the type.
    /// </summary>
    public static LanguageVo GetTitleTitle(enDailyBuff dailyBuff)
    {
        return DailyBuffCfg.GetTitleImg(dailyBuff);
    }

    public static string GetShowGirl(enDailyBuff dailyBuff)
    {
        return DailyBuffCfg.GetShowGirl(dailyBuff);
    }

    public static LanguageVo GetMiniIcon(enDailyBuff dailyBuff)
    {
        return DailyBuffCfg.GetMiniIcon(dailyBuff);
    }

    public static string GetBgImg(enDailyBuff dailyBuff)
    {
        return DailyBuffCfg.GetBgImg(dailyBuff);
    }
    public static LanguageVo GetDesc(enDailyBuff dailyBuff)
    {
        return DailyBuffCfg.GetDesc(dailyBuff);
    }
    public static int GetBet(int cfgBet)
    {
        int realBet = cfgBet;

        DailyBuffProxy proxy = AppFacade.Instance.RetrieveProxy(DailyBuffProxy.NAME)
            as DailyBuffProxy;
        // With no proxy, or no active bet buff, the configured bet comes back unchanged.
        if(proxy == null)
        {
            return realBet;
        }

        DailyBuffVo vo = proxy.GetDailyBuff(enDailyBuff.enBet);
        if(vo == null)
        {
            return realBet;
        }

        // param1 acts as a percentage. Bet 1000 with param1 20 gives 1000 + (int)(1000*20/100.0f)
        // = 1200, and any fraction of the bonus is dropped.
        realBet = realBet + (int)( realBet * vo.param1/ 100.0f);

        return realBet; 
    }

    public static LanguageVo GetTextContent(DailyBuffVo vo)
    {
        enDailyBuff dailyBuff = vo.GetDailyBuffType();

        LanguageVo descVo = GetDesc(dailyBuff);

        string timeDesc = GetTimeDesc(vo);

        // Only these four types get the time range and param1 formatted in; every other type
        // returns the raw description.
        switch (dailyBuff)
        {
            case enDailyBuff.enBet:
            case enDailyBuff.enExp:
            case enDailyBuff.enRecharge:
            case enDailyBuff.enOnSale:
                descVo = MultLanguageUtil.Format(descVo, timeDesc, vo.param1);
                break;
        } 

        return descVo;
    }

    public static  string GetTimeDesc(DailyBuffVo vo)
    {
        int startTime = vo.startDateline;
        int endTime = vo.endDateline;

        DateTime startDate = TimeHelper.GetLocalDateTimeFromUtc(startTime);
        DateTime endDate = TimeHelper.GetLocalDateTimeFromUtc(endTime);

        // Both ends use the same month, day, hour and minute pattern in local time, joined by a
        // dash.
        return startDate.ToString("M月d日H:mm") + "-" + endDate.ToString("M月d日H:mm");
    }
}
