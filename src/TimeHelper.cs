using System;

/// <summary>
/// Converts server times (Unix seconds) and second counts into dates and display texts.
/// </summary>
public class TimeHelper
{
    public static DateTime GetLocalDateTimeFromUtc(int timestamp)
    {
        return DateTimeOffset.FromUnixTimeSeconds(timestamp).LocalDateTime;
    }

    /// <summary>
    /// Seconds the local time zone is ahead of UTC.
    /// </summary>
    public static int GetTimeZoneOffset()
    {
        return (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalSeconds;
    }

    /// <summary>
    /// Hours, minutes and seconds as "hh:mm:ss"; hours go past 24.
    /// </summary>
    public static string TimeSpan2Hms(int seconds)
    {
        seconds = Math.Max(0, seconds);
        return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds % 3600 / 60, seconds % 60);
    }

    /// <summary>
    /// Days, hours and minutes as "dd:hh:mm".
    /// </summary>
    public static string TimeSpan2Dhm(int seconds)
    {
        seconds = Math.Max(0, seconds);
        return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 86400, seconds % 86400 / 3600, seconds % 3600 / 60);
    }

    /// <summary>
    /// A time left: a negative count is a permanent one, a day or more is counted in days
    /// (rounded up), less is "hh:mm:ss". The prefix, when given, holds it as {0} ("{0} left").
    /// </summary>
    public static LanguageVo GetTimeStr(int seconds, LanguageVo prefix = null)
    {
        LanguageVo str;
        if (seconds < 0)
        {
            str = new LanguageVo(I18nCfg.GetI18n("txt_time_forever"));
        }
        else if (seconds >= 86400)
        {
            str = MultLanguageUtil.Format(new LanguageVo(I18nCfg.GetI18n("txt_user_vip_day")), (seconds + 86399) / 86400);
        }
        else
        {
            string hms = TimeSpan2Hms(seconds);
            str = new LanguageVo(hms, hms, hms, hms);
        }
        return prefix == null ? str : MultLanguageUtil.Format(new LanguageVo(prefix), str);
    }

    /// <summary>
    /// Calendar days, in local time, from the day of t2 to the day of t1; 0 on the same day.
    /// </summary>
    public static int GetCalendarDay(int t1, int t2)
    {
        return (GetLocalDateTimeFromUtc(t1).Date - GetLocalDateTimeFromUtc(t2).Date).Days;
    }

    /// <summary>
    /// Whole days from now until the server time dateline.
    /// </summary>
    public static int TimeStamp2Day(int dateline)
    {
        return Math.Max(0, dateline - TJTimeMgr.Instance.GetServerTime()) / 86400;
    }

    /// <summary>
    /// Seconds from now until the next 18:00 local time, when the daily reminder goes out.
    /// </summary>
    public static int Get18NotificationTime()
    {
        DateTime now = DateTime.Now;
        DateTime next = now.Date.AddHours(18);
        if (next <= now)
        {
            next = next.AddDays(1);
        }
        return (int)(next - now).TotalSeconds;
    }

    /// <summary>
    /// The local date and time of a mail or a last visit, "yyyy-MM-dd HH:mm", the same in every
    /// language.
    /// </summary>
    public static LanguageVo Timestamp2MialTime(int timestamp)
    {
        string str = GetLocalDateTimeFromUtc(timestamp).ToString("yyyy-MM-dd HH:mm");
        return new LanguageVo(str, str, str, str);
    }

    /// <summary>
    /// "HH:mm" for a message sent today, "MM-dd HH:mm" for an older one.
    /// </summary>
    public static string Timestamp2ChatTime(int timestamp)
    {
        DateTime time = GetLocalDateTimeFromUtc(timestamp);
        return time.ToString(time.Date == DateTime.Now.Date ? "HH:mm" : "MM-dd HH:mm");
    }
}
