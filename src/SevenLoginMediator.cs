/*
 * Connects the seven-day login reward panel to the login and config data. While the panel is
 * active, it turns four notifications into panel redraws or a reward claim. Initialising and
 * picking a day both read the login state from SevenLoginProxy and the per-day reward config from
 * ServCfgProxy, using keys of the form "day_N". A claim goes through the proxy. When the reward
 * response notification comes back, a success tip is shown and the panel is redrawn. After a 0.1 s
 * tween, the highest login day not yet claimed is then selected.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using DG.Tweening;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using Hall;

public class SevenLoginMediator : Mediator
{
	public new const string NAME = "SevenLoginMediator";

    public SevenLoginMediator(SevenLoginView view) : base(NAME, view)
    { 
		
    }

    SevenLoginView View { get { return (SevenLoginView)ViewComponent; } }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    /// <summary>
    /// 声明自己感兴趣的所有通知名称，
    /// </summary>
    /// <returns></returns>
    public override IList<string> ListNotificationInterests()
    {
        IList<string> lists = new List<string>();

        lists.Add(NotiConst.VIEW_SEVEN_LOGIN_INIT_VIEW);
		lists.Add(NotiConst.VIEW_SEVEN_LOGIN_INDEX);
		lists.Add(NotiConst.VIEW_SEVEN_LOGIN_GET_REWARD_REQ);
		lists.Add(NotiConst.VIEW_SEVEN_LOGIN_GET_REWARD_RES);

        return lists;
    }
    /// <summary>
    /// 接收到叫做XXX的通知时,所执行的内容
    /// </summary>
    /// <param name="noti"></param>
    public override void HandleNotification(INotification noti)
    {
        // Notifications that arrive while the panel is hidden are dropped, so a closed view is
        // never redrawn.
        if (!View.isActive()) return;

        switch (noti.Name)
        {
            case NotiConst.VIEW_SEVEN_LOGIN_INIT_VIEW:
				OnInitView();
                break;
			case NotiConst.VIEW_SEVEN_LOGIN_INDEX:
				// The body is cast to enSevenLoginDay, and its int value is used as the day number
				// in the config key.
				OnSelectIndex((enSevenLoginDay)noti.Body);
				break;
			case NotiConst.VIEW_SEVEN_LOGIN_GET_REWARD_REQ:
				// The body here is the selected day as an int, which the view's claim button sends
				// from m_selectDay.
				SendGetRaward((int)noti.Body);
				break;
			case NotiConst.VIEW_SEVEN_LOGIN_GET_REWARD_RES:
				OnGetRaward(noti.Body as List<RewardVo>);
				break;
			default:
                break;
        }
    }

	void OnInitView()
    {
        SevenLoginProxy proxy = AppFacade.Instance.RetrieveProxy(SevenLoginProxy.NAME) as SevenLoginProxy;
		SevenLoginInfoResult dataInfo = proxy.SevenLoginData;

        ServCfgProxy servCfg = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        SevenDayRewardCfg cfg = servCfg.Cfg.seven_day_reward;

        View.InitView(cfg, dataInfo);
    }

    void OnSelectIndex( enSevenLoginDay day)
    {
        SevenLoginProxy proxy = AppFacade.Instance.RetrieveProxy(SevenLoginProxy.NAME) as SevenLoginProxy;
        SevenLoginInfoResult data = proxy.SevenLoginData;

        ServCfgProxy servCfg = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        SevenDayRewardCfg cfg = servCfg.Cfg.seven_day_reward;

        // For example, day value 3 builds the key "day_3". The key must exist in cfg.list for the
        // lookup to give a reward entry.
        string keyDay = string.Format("day_{0}", (int)day);
        SevenDayRewardCfgVo vo = cfg.list[keyDay];

        View.SelectIndex((int)day, vo, data);
    }

	public bool IsActive()
	{
		return View.isActive();
	}

    /// <summary>
    /// 请求领取七天登录福利
    /// </summary>
    /// <param name="day"></param>
    public void SendGetRaward(int day)
    {
        SevenLoginProxy proxy = AppFacade.Instance.RetrieveProxy(SevenLoginProxy.NAME) as SevenLoginProxy;
        proxy.SendSevenLogin(day);
    }
    /// <summary>
    /// 收到领取七天登录福利返回值
    /// </summary>
    /// <param name="rewards"></param>
    public void OnGetRaward(List<RewardVo> rewards)
    {
        TipsNoticeView.Instance.ShowTipsGreen(I18nCfg.GetI18nWithLang("txt_got_reward_succeed"));
		// The redraw moves the toggle back to the day after the number of claimed days, and
		// AutoGotoNext later replaces that choice.
		OnInitView ();

        // AutoGotoNext runs 0.1 s after the redraw, so its selection replaces the one InitView
        // just made.
        Sequence sysSeq = DOTween.Sequence();
        sysSeq.AppendInterval(0.1f);
        sysSeq.OnComplete(delegate() {
            this.AutoGotoNext();
        });
    }
    private void AutoGotoNext()
    {
        SevenLoginProxy proxy = AppFacade.Instance.RetrieveProxy(SevenLoginProxy.NAME) as SevenLoginProxy;
        SevenLoginInfoResult data = proxy.SevenLoginData;
        // Walks down from the login day, capped at 7, and selects the highest day that is not in
        // rewardedDays. For example, loginDay 5 with rewardedDays {1,2,5} selects day 4. If every
        // day up to loginDay is claimed, the selection is left as it is.
        int loginDay = Mathf.Min(data.loginDay, 7);
        for(int i = loginDay; i > 0; i--)
        {
            Debug.Log("i = " + i);
            if (!data.rewardedDays.Contains(i))
            {
                ServCfgProxy servCfg = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
                SevenDayRewardCfg cfg = servCfg.Cfg.seven_day_reward;

                string keyDay = string.Format("day_{0}", (int)i);
                SevenDayRewardCfgVo vo = cfg.list[keyDay];

                this.View.OnSelectToggle(i, vo, data);
                break;
            }
        }
    }
}
