/*
 * Request and response shapes for the sign-in calls: SignInInfoRes wraps the month's sign-in state
 * that SignInProxy stores and SignInView draws, and SignInSignInReq/Res carry the day signed and
 * the returned rewards and streak.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SignInInfoResult
{
    // 已签到的天数
    [SerializeField]
    public List<int> signedDays;

    // 今天是否已经签到
    [SerializeField]
    public bool signed;

    // 连续签到天数
    [SerializeField]
    public int signedConsecutiveDay;

    // 领取的连续签到ID
    [SerializeField]
    public List<int> rewardedConsecutiveIds;

    /// <summary>
    /// Server's current date; SignInView builds the calendar from year and month and treats day as
    /// today.
    /// </summary>
    [SerializeField]
    public int day;

    [SerializeField]
    public int month;

    [SerializeField]
    public int year;

    [SerializeField]
    public int maxDay;
}

[System.Serializable]
public class SignInInfoRes
{
    [SerializeField]
    public SignInInfoResult result;
}

[Serializable]
public class SignInSignInReq
{
    // 签到的日期
    public int day { get; set; }
}

[Serializable]
public class SignInSignInRes
{
    public SignInSignInResult result { get; set; }
}

public class SignInSignInResult
{
    /// 签到的日期
    public int day { get; set; }

    /// 签到奖励
    public List<RewardVo> reward { get; set; }

    /// 当前签到的连续天数
    public int signedConsecutiveDay { get; set; }
}
