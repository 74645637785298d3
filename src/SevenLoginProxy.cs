/*
 * Holds the player's seven-day login state and sends the two server requests for it. SendInfo
 * fetches the state, stores it in SevenLoginData and asks the panel to redraw. SendSevenLogin
 * claims one day, records it locally, refreshes user info, broadcasts the reward list, hides the
 * hall button and passes the rewards to the guide manager. HasReward reports whether the current
 * day, capped at 7, is still unclaimed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using Hall;
public class SevenLoginInfoRes 
{
	public SevenLoginInfoResult result{get;set;}
}

public class SevenLoginInfoResult 
{
	public int loginDay{get;set;}
	public List<int> rewardedDays{get;set;}
}


public class SevenLoginRewardReq
{
	public int day{get;set;}
}

public class SevenLoginRewardRes
{
	public List<RewardVo> result{get;set;}
}


public class SevenLoginProxy : Proxy
{
	public new static string NAME = "SevenLoginProxy";
    public SevenLoginProxy() : base(NAME)
    {
        
    }

	/// <summary>
	/// This is null until a sevenLoginInfo response arrives, and the readers here dereference it
	/// without checks, so SendInfo or OnRecv must run first.
	/// </summary>
	public SevenLoginInfoResult SevenLoginData{get;set;}

	/// <summary>
	/// 接收七天登录协议默认接口
	/// </summary>
	/// <param name="info">Info.</param>
	public void OnRecv(SevenLoginInfoRes info)
	{
		this.SevenLoginData = info.result;
	}

	/// <summary>
	/// 发送七天登录信息
	/// </summary>
	public void SendInfo()
	{
		NetHelper.Instance.Send("sevenLoginInfo", null, (SevenLoginInfoRes res)=>{
            this.OnRecv(res);
            AppFacade.Instance.SendNotification(NotiConst.VIEW_SEVEN_LOGIN_INIT_VIEW);
        });
	}

    /// <summary>
    /// 领取七天登录
    /// </summary>
    public void SendSevenLogin(int day)
    {
        Debug.Log("SendSevenLogin day = " + day);
        SevenLoginRewardReq req = new SevenLoginRewardReq();
        req.day = day;
        NetHelper.Instance.Send("sevenLoginReward", req, (SevenLoginRewardRes rewards)=>{
            // The day is added only if it is absent, which keeps rewardedDays free of duplicates;
            // InitView relies on this because it counts the entries to pick the default day.
            if (!this.SevenLoginData.rewardedDays.Contains(day))
            {
                this.SevenLoginData.rewardedDays.Add(day);
            }

            UserProxy hall = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        	hall.SendMeImportantInfo();

            // The reward list becomes the notification body, and the mediator uses it to show the
            // success tip and redraw the panel.
            AppFacade.Instance.SendNotification(NotiConst.VIEW_SEVEN_LOGIN_GET_REWARD_RES, rewards.result);

            AppFacade.Instance.SendNotification(NotiConst.VIEW_HALL_HIDE_SEVEN_LOGIN_BTN);

            //新手引导
            GuideMgr.Instance.ShowRoleGuide(rewards.result);
            GuideMgr.Instance.ShowTreasureGuide(rewards.result);
        });
    }

    /// <summary>
    /// 是否有奖励制动弹出
    /// </summary>
    /// <returns></returns>
    public bool HasReward()
    {
        bool isHaveReward = true;
        SevenLoginInfoResult data = this.SevenLoginData;
        // For example, loginDay 9 gives currentDay 7, and the result is true unless 7 is in
        // rewardedDays. An empty rewardedDays list also gives true.
        int currentDay = Mathf.Min(data.loginDay, 7);
        foreach(int v in data.rewardedDays)
        {
            if (v == currentDay)
            {
                isHaveReward = false;
                break;
            }
        }
        return isHaveReward;
    }
}
