/*
 * Declares nine string keys for login, task, gift and reward bubbles. It also declares
 * BubbleContent, which pairs one such key with its localized description as a LanguageVo.
 */
using UnityEngine;

public class BubbleConst
{
    public const string FirstLogin = "first_login";
    public const string MooningLogin = "morning_login";
    public const string NooningLogin = "nooning_login";
    public const string AfternoonLogin = "afternoon_login";
    public const string NightLogin = "night_login";
    public const string Task = "task";
    public const string DailyGift = "daily_gift";
    public const string OnlineReward = "online_reward";
    public const string LoginReward = "login_reward";
}

public class BubbleContent
{
    public string Key;
    public LanguageVo Desc;
}
