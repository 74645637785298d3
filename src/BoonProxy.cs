/*
 * Keeps the reward state behind the boon screen: the login reward info, the online reward level
 * and its last claim time, and the ids of claimed cumulative purchase tiers. Each Send method
 * posts a request through NetHelper and updates that cached state in its callback. The callbacks
 * then refresh user data through UserProxy.SendMeImportantInfo and broadcast AppFacade
 * notifications so views and the hall tip badge update. The Is* checks combine this cached state
 * with ServCfgProxy config to decide whether something is claimable, and CanGetReward joins them.
 * SendLoginReward reads m_loginInfo.nextReward, so SendLoginInfo must have filled m_loginInfo
 * first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BoonProxy : Proxy {
    //签到信息
    private LoginInfoResult m_loginInfo;

    //领取到哪一级奖励
    private int m_onlineRewardLevel;

    //记录时间
    private int m_onlineRewardTime;
    public static string NAME = "BoonProxy";

    /// <summary>
    /// The online countdown starts from server time at construction, so the first online reward is
    /// measured from when this proxy is created.
    /// </summary>
    public BoonProxy() : base(BoonProxy.NAME) {
        m_onlineRewardTime = TJTimeMgr.Instance.GetServerTime();
    }

    public int GetCurOnlineRewardLevel() {
        return m_onlineRewardLevel;
    }

    public int GetLastOnlineRewardTime() {
        return m_onlineRewardTime;
    }

    public LoginInfoResult GetLoginRewardInfo() {
        return m_loginInfo;
    }

    /// <summary>
    /// The request has no body. The callback caches the result and asks the hall to recount its
    /// boon tips.
    /// </summary>
    public void SendLoginInfo() {
        NetHelper.Instance.Send<LoginInfoRes>("loginRewardInfo", null,
            new SocketCallBackOne<LoginInfoRes>(res => {
                m_loginInfo = res.result;
                AppFacade.Instance.SendNotification("VIEW_HALL_BOON_TIPS_NUM");
            }));
    }

    public void SendLoginReward() {
        LoginRewardReq loginRewardReq = new LoginRewardReq();
        // Claims the reward the server last offered as next. If m_loginInfo is still null, this
        // line throws.
        loginRewardReq.id = m_loginInfo.nextReward.id;
        NetHelper.Instance.Send<LoginRewardRes>("loginRewardReward", loginRewardReq,
            new SocketCallBackOne<LoginRewardRes>(res => {
                // Only nextReward is replaced, so other cached fields such as userTimeZoneOffset
                // keep their earlier values.
                m_loginInfo.nextReward = res.result.nextReward;
                UserProxy userPrxoy = (UserProxy) AppFacade.Instance.RetrieveProxy(UserProxy.NAME);
                // The obtained-item popup is passed as the callback of the user info refresh
                // rather than shown directly.
                userPrxoy.SendMeImportantInfo(() => {
                    UIMgr.Instance.Show<ObtainItemView>(res.result.reward);
                });
                AppFacade.Instance.SendNotification("VIEW_BOON_REWARD_LOGIN_RES");
                AppFacade.Instance.SendNotification("VIEW_HALL_BOON_TIPS_NUM");
            }));
    }

    public void SendOnlineInfo() {
        NetHelper.Instance.Send<OnlineInfoRes>("onlineRewardInfo", null,
            new SocketCallBackOne<OnlineInfoRes>((res) => { m_onlineRewardLevel = res.result.level; }));
    }

    public void SendOnlineReward() {
        OnlineRewardReq onlineRewardReq = new OnlineRewardReq();
        // Sends the level being claimed. On success the level goes up by one and the countdown
        // restarts from server time. For example, claiming level 2 moves to 3, and
        // IsRewardableOnline then waits the full time configured for level 3.
        onlineRewardReq.level = m_onlineRewardLevel;
        NetHelper.Instance.Send<OnlineRewardRes>("onlineRewardReward", onlineRewardReq,
            new SocketCallBackOne<OnlineRewardRes>(res => {
                m_onlineRewardLevel++;
                m_onlineRewardTime = TJTimeMgr.Instance.GetServerTime();
                UserProxy userPrxoy = (UserProxy) AppFacade.Instance.RetrieveProxy(UserProxy.NAME);
                userPrxoy.SendMeImportantInfo(() => {
                    UIMgr.Instance.Show<ObtainItemView>(res.result.reward);
                });
                AppFacade.Instance.SendNotification("VIEW_HALL_BOON_TIPS_NUM");
                AppFacade.Instance.SendNotification("VIEW_BOON_REWARD_ONLINE_RES");
            }));
    }

    //领取月卡奖励
    public void SendMonthCardReward() {
        NetHelper.Instance.Send<MonthCardRewardRes>("userCollectMonthCard", null,
            res =>
            {
                var userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
                userProxy.SendMeImportantInfo();
                // The month card collect time is written locally from the server clock, next to
                // the user info refresh.
                userProxy.UserInfo.monthCardCollectDateline = TJTimeMgr.Instance.GetServerTime();
                var txt = I18nCfg.GetI18nWithLang("txt_reward_obtain_tips");
                // The localized template gets the reward summary from ItemUtil as its format
                // argument.
                txt = string.Format(txt, ItemUtil.GetRewardTips(res.result));
                TipsNoticeView.Instance.ShowTipsGreen(txt, 0);
                AppFacade.Instance.SendNotification("ui_VIEW_HALL_UPDATE_INFO");
                AppFacade.Instance.SendNotification("VIEW_HALL_BOON_TIPS_NUM");
                AppFacade.Instance.SendNotification("VIEW_BOON_SET_DATA_MONTH_CARD");
            });
    }

    public void SendCDKeyReward(string cdkey) {
        CDKeyRewardReq req = new CDKeyRewardReq();
        req.code = cdkey;
        NetHelper.Instance.Send<CDKeyRewardRes>("codeRedeem", req, res =>
        {
            var userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            userProxy.SendMeImportantInfo();
            var txt = I18nCfg.GetI18nWithLang("txt_reward_obtain_tips");
            txt = string.Format(txt, ItemUtil.GetRewardTips(res.result));
            TipsNoticeView.Instance.ShowTipsGreen(txt, 0);
            AppFacade.Instance.SendNotification("ui_VIEW_HALL_UPDATE_INFO");
            AppFacade.Instance.SendNotification("VIEW_HALL_BOON_TIPS_NUM");
        });
    }

    //发送请求获知哪些本系列的累计付费礼包已经购买
    public List<int> StatisticsPurchaseRewardInfo = new List<int>();

    /// <summary>
    /// Set once a purchaseRewardInfo response has arrived. Until then IsPurchaseReward reports
    /// nothing claimable.
    /// </summary>
    private bool GetPurchaseRewardInfo;

    public void SendStatisticsPurchaseRewardInfo() {
        NetHelper.Instance.Send<StatisticsPurchaseRewardInfoRes>("purchaseRewardInfo", null,
            new SocketCallBackOne<StatisticsPurchaseRewardInfoRes>((res) => {
                GetPurchaseRewardInfo = true;
                // Replaces the whole list with the ids the server reports as claimed.
                StatisticsPurchaseRewardInfo = res.result.rewardedIds;
            }));
    }

    public void SendStaticsticsPurchaseRewardReward(int id) {
        Debug.Log($"----- SendStaticsticsPurchaseRewardReward id = {id}");
        StatisticspurchaseRewardRewardReq req = new StatisticspurchaseRewardRewardReq();
        req.id = id;
        NetHelper.Instance.Send<StatisticspurchaseRewardRewardRes>("purchaseRewardReward", req,
            (res) => {
                // Adds the claimed id locally, skipping duplicates, so IsPurchaseReward stops
                // flagging it without another info request.
                if (!StatisticsPurchaseRewardInfo.Contains(id)) {
                    StatisticsPurchaseRewardInfo.Add(id);
                }

                var userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
                userProxy.SendMeImportantInfo();
                AppFacade.Instance.SendNotification("VIEW_BOON_STAISTICS_PURCHASE_REWARD_RES");
                TipsNoticeView.Instance.ShowTipsGreen(I18nCfg.GetI18nWithLang("txt_got_reward_succeed"), 0);
            });
    }

    /// <summary>
    /// True if the online reward is ready, the login reward is in its window, SignInUtil.SignIn()
    /// returns false, or a purchase tier is reached. Because || stops at the first true, later
    /// checks may not run.
    /// </summary>
    public bool CanGetReward() {
        bool bOnlineReward = IsRewardableOnline();
        bOnlineReward = bOnlineReward || IsRewardableLogin();
        bOnlineReward = bOnlineReward || !SignInUtil.SignIn();
        bOnlineReward = bOnlineReward || IsPurchaseReward();
        return bOnlineReward;
    }


    /// <summary>
    /// Unlike CanGetReward, this checks only the online and login rewards.
    /// </summary>
    public bool GetRewardableNum() {
        if (this.IsRewardableOnline()) {
            return true;
        }

        if (this.IsRewardableLogin()) {
            return true;
        }

        return false;
    }

    //大厅按钮红点
    public bool IsRewardableOnline() {
        var servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        OnlineRewardServCfg onlineRewardCfgs = servCfgProxy.Cfg.online_reward;
        //最后领取级数
        int level = GetCurOnlineRewardLevel();
        //最后领取时间
        int lastTime = GetLastOnlineRewardTime();
        // At or beyond max_level there is no further reward to count down to.
        if (level >= onlineRewardCfgs.max_level) {
            return false;
        }

        OnlineRewardCfgVo cfg = onlineRewardCfgs.GetLevelVo(level);
        if (cfg == null) {
            Debug.LogFormat("Online Reward Error, invalid reward level = {0}", level);
            return false;
        }


        //离下级奖励还有多久
        int delTime = Mathf.Max(0, cfg.time - (TJTimeMgr.Instance.GetServerTime() - lastTime));
        return delTime <= 0;
    }

    //大厅按钮红点
    public bool IsRewardableLogin() {
        LoginInfoResult loginInfo = GetLoginRewardInfo();
        if (loginInfo == null) {
            return false;
        }

        // Both bounds are the server datelines minus userTimeZoneOffset, converted to local
        // DateTime. The window includes both its start and its end.
        System.DateTime startTime =
            TimeHelper.GetLocalDateTimeFromUtc(loginInfo.nextReward.startDateline - loginInfo.userTimeZoneOffset);
        System.DateTime endTime =
            TimeHelper.GetLocalDateTimeFromUtc(loginInfo.nextReward.endDateline - loginInfo.userTimeZoneOffset);
        System.DateTime now = System.DateTime.Now;
        if (now <= endTime && now >= startTime) {
            return true;
        }

        return false;
    }

    public bool IsPurchaseReward() {
        var servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;

        StatisticsPurchaseRewardCfg StatisticsPurchaseRewardCfg =
            servCfgProxy.Cfg.purchase_reward;

        // Rewarded ids come from the BoonProxy registered in the facade, not from this instance's
        // field.
        var ToyStatisticsPurchaseRewardProxy =
            AppFacade.Instance.RetrieveProxy(BoonProxy.NAME) as BoonProxy;
        List<int> rewardedIds = ToyStatisticsPurchaseRewardProxy.StatisticsPurchaseRewardInfo;
        var userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        var gem = userProxy.UserInfo.totalPurchaseGem;
        var cfgList = StatisticsPurchaseRewardCfg.list.Values.ToList();
        // Any tier whose goal_gem is at or under totalPurchaseGem and whose id is unclaimed
        // counts. For example, goal_gem 100, total 150 and id 3 not in the list gives true. Every
        // tier gives false before the info response.
        foreach (var tmp in cfgList) {
            if (gem >= tmp.goal_gem &&
                !rewardedIds.Contains(tmp.id) &&
                GetPurchaseRewardInfo) {
                return true;
            }
        }

        return false;
    }
}
