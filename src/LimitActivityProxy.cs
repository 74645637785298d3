/*
 * Caches the server's limit activity list and the money tree details. OnRecv supplies the list
 * that every lookup and update here iterates, so it must run first. SendLimitActivityDetail
 * fetches the money tree activity's details, stores MoneyTreeInfo and copies the returned times
 * onto the cached entry; pushed new_limit_activity_s messages add entries and refresh those
 * details. GetMoneytreeAwardTips decides the red-dot state from MoneyTreeInfo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LimitActivityProxy : Proxy
{
	public static string NAME = "LimitActivityProxy";

	public MoneyTreeInfo MoneyTreeInfo { get; set; }
	private List<LimitActivityVo> limitActivitys;
	public LimitActivityProxy() : base(NAME)
	{ RegisterMessage(); }

	~LimitActivityProxy()
	{ RemoveMessage(); }

	public override void OnRegister()
	{
		base.OnRegister();
	}

	public override void OnRemove()
	{
		base.OnRemove();
	}

	private void RegisterMessage()
	{
		NetHelper.Instance.Register("new_limit_activity_s", OnNewLimitaAtivity);
	}

	private void RemoveMessage()
	{ }

	public void OnRecv(List<LimitActivityVo> activitys)
	{
		limitActivitys = activitys;
	}

	/**
	* 获取限时活动id
	*/
	public int GetLimitActivityId(string type)
	{
		// The first entry of the given type wins; -1 means no cached activity has that type.
		foreach (LimitActivityVo vo in limitActivitys)
		{
			if (vo.type == type)
			{
				return vo.id;
			}
		}
		return -1;
	}

	/**
	* 通过类型，获取限时活动
	*/
	public LimitActivityVo GetLimitActivityVo(string type)
	{
		foreach (LimitActivityVo vo in limitActivitys)
		{
			if (vo.type == type)
			{
				return vo;
			}
		}
		return null;
	}

	/**
	* 活动详情
	*/
	public void SendLimitActivityDetail(Action<LimitActivityDetailResult> callBack)
	{
		LimitActivityDetailReq req = new LimitActivityDetailReq();
		// If no moneytree entry is cached, the request goes out with id -1.
		req.id = GetLimitActivityId(LimitActivityConst.MoneyTree);
		NetHelper.Instance.Send<LimitActivityDetailRes>("limitActivityDetail", req, (res) => {
			// MoneyTreeInfo is set before the callback and the notification run, so both see the
			// new data.
			MoneyTreeInfo = res.result.moneyTree;
			foreach (LimitActivityVo vo in limitActivitys)
			{
				if (vo.id == req.id)
				{
					vo.startDateline = res.result.startDateline;
					vo.endDateline = res.result.endDateline;
				}
			}
			callBack(res.result);
			AppFacade.Instance.SendNotification("VIEW_HALL_MONEY_TREE_TIPS_NUM");
		});
	}

	/**
	* 接收新的限时活动信息
	* @param msg
	*/
	public void OnNewLimitaAtivity(NetMsg msg)
	{
		LimitActivityVo limitActivityVo = JsonUtil.DeserializeJsonToObject<LimitActivityVo>(msg.res.payload);
		// Only activities starting at or after the current server time are handled; an id already
		// cached is not inserted again but still triggers the detail refresh below.
		if (limitActivityVo.startDateline >= TJTimeMgr.Instance.GetServerTime())
		{
			if (!limitActivitys.Exists(vo => vo.id == limitActivityVo.id))
			{
				limitActivitys.Insert(0, limitActivityVo);
			}
			switch (limitActivityVo.type)
			{
				case LimitActivityConst.MoneyTree:
					// Empty callback: the call is made for its effects on MoneyTreeInfo, the
					// cached times and the tips notification.
					SendLimitActivityDetail((LimitActivityDetailResult res) => { });
					break;
			}
		}
	}

	/*
	*  摇钱树领取奖励
	*/
	public void SendGetMoneytreeAward(string type, int id, Action<MoneyTreeInfoGetAwardRes> callBack)
	{
		MoneyTreeInfoGetAwardReq req = new MoneyTreeInfoGetAwardReq();
		req.type = type;
		req.id = id;
		NetHelper.Instance.Send<MoneyTreeInfoGetAwardRes>("getMoneytreeAward", req, res => {
			callBack(res);
		});
	}

	public bool GetMoneytreeAwardTips()
	{
		//获取领取奖励消息红点
		if (MoneyTreeInfo.status != "open") { return false; }

		var moneyTreeInfo = MoneyTreeInfo.awardCoin;
		// No red dot below level 1; otherwise any reached, unclaimed gift returns true before the
		// cooldown is checked.
		if (moneyTreeInfo.treeLevel <= 0) { return false; }
		var giftInfo = MoneyTreeInfo.awardGift;

		foreach (var item in giftInfo.giftList)
		{
			if (giftInfo.curValue >= item.value && !item.rewarded)
			{
				return true;
			}
		}

		//距离现在的时长
		int time = TJTimeMgr.Instance.GetServerTime() - moneyTreeInfo.collectDateline;
		//冷却时间
		int coolDown = moneyTreeInfo.levelList[moneyTreeInfo.treeLevel - 1].coolDownTime;
		//剩余
		int timeCoolDown = coolDown - time;
		Debug.Log($"timeCoolDown ： {timeCoolDown}");
		// Example: collectDateline 1000, server time 1600, level 2 with coolDownTime 500 in
		// levelList[1]: elapsed 600, remaining -100, so true.
		return timeCoolDown <= 0;
	}


}
