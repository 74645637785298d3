/*
 * Tabbed screen with five panels: online, login, donate, sign-in and cumulative purchase. On Awake
 * it sends COMMAND_BOON with itself, which registers a BoonMediator for this view. It then
 * attaches or reuses each panel's component, initializes and hides it, and wires the tab toggles.
 * A toggle turning on plays a click and broadcasts that tab's notification. The Set*View methods
 * copy incoming data onto a child panel and call its draw methods. The Set*Tips methods show or
 * hide each tab's red dot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BoonView : UIView {
    /// <summary>
    /// 捐献金币
    /// </summary>
    public DonateCoinView m_donateCoinView;

    /// <summary>
    /// 每日登陆奖励
    /// </summary>
    public LoginRewardView m_loginRewardView;

    /// <summary>
    /// 在线奖励
    /// </summary>
    public OnlineRewardView m_onlineBoonView;

    /// <summary>
    /// 每日签到
    /// </summary>
    public SignInView m_signInView;

    //累计付费奖励
    public StatisticsPurchaseRewardView m_statisticsPurchaseRewardView;
    /// <summary>
    /// Tab toggles and their red dot images. Each image is a child named img_tips of its toggle and
    /// starts hidden.
    /// </summary>
    private Toggle m_onlineReward;
    private Toggle m_signIn;
    private Toggle m_loginReward;
    private Toggle m_donateCoin;
    private Toggle m_statisticsPurchaseReward;
    private Image m_onlineTips;
    private Image m_signTips;
    private Image m_loginTips;
    private Image m_donateTips;
    private Image m_purchaseTips;

    /// <summary>
    /// Registers the command here so the COMMAND_BOON notification sent from Awake has a handler.
    /// </summary>
    public BoonView() : base(UIType.Normal, UIMode.HideOther, UICollider.None) {
        UIName = "UI_Boon";
        UIPath = PathUtil.GetUIPath(UIName);
        AppFacade.Instance.RegisterCommand("COMMAND_BOON", typeof(BoonViewCommand));
    }


    /// <summary>
    /// The selected tab, taken from Data when the view is shown with it and OnlineReward otherwise.
    /// </summary>
    public enBoonTab Tab { get; set; }

    public override void Awake(GameObject go) {
        base.Awake(go);
        go.AddComponent<ScreenSafeAreaAdapter>();
        // The mediator is registered before the toggles are wired, so it already exists when
        // InitTab's toggle changes send tab notifications.
        AppFacade.Instance.SendNotification("COMMAND_BOON", this);
        InitAwakeNode();
        InitAwakeToggle();
    }

    /// <summary>
    /// Each panel node reuses its existing component or adds one, runs Initwidget and ends hidden;
    /// only the online node is switched on first. The login node is fetched with Get directly under
    /// this transform, the others with Find under node_content.
    /// </summary>
    private void InitAwakeNode() {
        Transform node = GoHelper.Find<Transform>(transform, "node_content/node_online");
        node.gameObject.SetActive(true);
        m_onlineBoonView = node.GetComponent<OnlineRewardView>();
        if (m_onlineBoonView == null) {
            m_onlineBoonView = GoHelper.Add<OnlineRewardView>(node);
        }

        m_onlineBoonView.Initwidget();
        node.gameObject.SetActive(false);
        Transform node2 = GoHelper.Get<Transform>(transform, "node_login");
        m_loginRewardView = node2.GetComponent<LoginRewardView>();
        if (m_loginRewardView == null) {
            m_loginRewardView = GoHelper.Add<LoginRewardView>(node2);
        }

        m_loginRewardView.Initwidget();
        node2.gameObject.SetActive(false);
        Transform donateCoin = GoHelper.Find<Transform>(transform, "node_content/node_donate");
        m_donateCoinView = donateCoin.GetComponent<DonateCoinView>();
        if (m_donateCoinView == null) {
            m_donateCoinView = GoHelper.Add<DonateCoinView>(donateCoin);
        }

        m_donateCoinView.Initwidget();
        donateCoin.gameObject.SetActive(false);
        Transform sign = GoHelper.Find<Transform>(transform, "node_content/node_sign");
        m_signInView = sign.GetComponent<SignInView>();
        if (m_signInView == null) {
            m_signInView = GoHelper.Add<SignInView>(sign);
        }

        m_signInView.Initwidget();
        sign.gameObject.SetActive(false);
        Transform purchase = GoHelper.Find<Transform>(transform, "node_content/node_grand_total");
        m_statisticsPurchaseRewardView = purchase.GetComponent<StatisticsPurchaseRewardView>();
        if (m_statisticsPurchaseRewardView == null) {
            m_statisticsPurchaseRewardView = GoHelper.Add<StatisticsPurchaseRewardView>(purchase);
        }

        m_statisticsPurchaseRewardView.Initwidget();
        purchase.gameObject.SetActive(false);
    }

    public void InitAwakeToggle() {
        ToggleGroup group = GoHelper.Get<ToggleGroup>(transform, "tog_boon");
        // Keeps at least one tab on within the group.
        group.allowSwitchOff = false;
        m_signIn = GoHelper.Get<Toggle>(transform, "tog_sign");
        m_signTips = GoHelper.Get<Image>(m_signIn, "img_tips");
        m_signTips.gameObject.SetActive(false);
        // The listener acts only when the toggle turns on, so the toggle that turns off during a
        // tab switch adds no sound or notification.
        m_signIn.onValueChanged.AddListener((bool bOn) => {
            if (bOn) {
                MgrHelper.Sound.PlayOnClick();
                AppFacade.Instance.SendNotification("VIEW_BOON_TAB_SING_IN");
            }
        });
        m_loginReward = GoHelper.Get<Toggle>(transform, "tog_login");
        m_loginTips = GoHelper.Get<Image>(m_loginReward, "img_tips");
        m_loginTips.gameObject.SetActive(false);
        m_loginReward.onValueChanged.AddListener((bool bOn) => {
            if (bOn) {
                MgrHelper.Sound.PlayOnClick();
                AppFacade.Instance.SendNotification("VIEW_BOON_TAB_LOGIN_REWARD");
            }
        });
        m_onlineReward = GoHelper.Get<Toggle>(transform, "tog_online");
        m_onlineTips = GoHelper.Get<Image>(m_onlineReward, "img_tips");
        m_onlineTips.gameObject.SetActive(false);
        m_onlineReward.onValueChanged.AddListener((bool bOn) => {
            if (bOn) {
                MgrHelper.Sound.PlayOnClick();
                AppFacade.Instance.SendNotification("VIEW_BOON_TAB_ONLINE_REWARD");
            }
        });
        m_donateCoin = GoHelper.Get<Toggle>(transform, "tog_donate");
        m_donateTips = GoHelper.Get<Image>(m_donateCoin, "img_tips");
        m_donateTips.gameObject.SetActive(false);
        m_donateCoin.onValueChanged.AddListener((bool bOn) => {
            if (bOn) {
                MgrHelper.Sound.PlayOnClick();
                AppFacade.Instance.SendNotification("VIEW_BOON_TAB_DONATE_COIN");
            }
        });
        m_statisticsPurchaseReward = GoHelper.Get<Toggle>(transform, "tog_grand_total");
        m_purchaseTips = GoHelper.Get<Image>(m_statisticsPurchaseReward, "img_tips");
        m_purchaseTips.gameObject.SetActive(false);
        m_statisticsPurchaseReward.onValueChanged.AddListener((bool bOn) => {
            if (bOn) {
                MgrHelper.Sound.PlayOnClick();
                AppFacade.Instance.SendNotification("VIEW_BOON_TAB_STAISTICS_PURCHASE_REWARD");
            }
        });
        // Runs after every listener is attached, so selecting the initial tab through isOn can
        // already raise its notification.
        InitTab();
    }

    public void SetOnLineTips(bool isActive) {
        m_onlineTips.gameObject.SetActive(isActive);
    }

    public void SetSignTips(bool isActive) {
        m_signTips.gameObject.SetActive(isActive);
    }

    public void SetLoginTips(bool isActive) {
        m_loginTips.gameObject.SetActive(isActive);
    }

    public void SetDonateTips(bool isActive) {
        m_donateTips.gameObject.SetActive(isActive);
    }

    public void SetPurchaseTips(bool isActive) {
        m_purchaseTips.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// Every toggle is cleared first so only the chosen tab ends up on. Data is cast straight to
    /// enBoonTab, and only OnlineReward and LoginReward select a toggle; any other value leaves all
    /// five off.
    /// </summary>
    private void InitTab() {
        m_onlineReward.isOn = false;
        m_signIn.isOn = false;
        m_loginReward.isOn = false;
        m_donateCoin.isOn = false;
        m_statisticsPurchaseReward.isOn = false;
        if (Data != null) {
            Tab = (enBoonTab) Data;
            if (Tab == enBoonTab.OnlineReward) {
                m_onlineReward.isOn = true;
            }
            else if (Tab == enBoonTab.LoginReward) {
                m_loginReward.isOn = true;
            }
        }
        else {
            Tab = enBoonTab.OnlineReward;
            m_onlineReward.isOn = true;
        }
    }

    /// <summary>
    /// Re-reads Data on each activation, then requests the view data. The online tab notification
    /// is also sent here unless Tab is LoginReward, which covers tab values that InitTab does not
    /// select.
    /// </summary>
    public override void Active() {
        base.Active();
        InitTab();
        AppFacade.Instance.SendNotification("VIEW_BOON_INIT_VIEW");
        if (Tab != enBoonTab.LoginReward) {
            AppFacade.Instance.SendNotification("VIEW_BOON_TAB_ONLINE_REWARD");
        }
    }

    public override void Refresh() {
        base.Refresh();
    }

    public override void Hide() {
        base.Hide();
    }

    #region signInView

    /// <summary>
    /// The panel receives both the info and the config before its draw steps run in the order
    /// shown.
    /// </summary>
    public void SetSignInView(SignInInfoResult info, SignInServCfg cfg) {
        m_signInView.SignInInfo = info;
        m_signInView.SignInCfg = cfg;
        m_signInView.InitMonth();
        m_signInView.InitRewardData();
        m_signInView.ProgressBar();
        m_signInView.ProgressReward();
        m_signInView.SignState();
    }

    #endregion

    #region onlineBoon

    /// <summary>
    /// Copies the timing, completion flag and both reward lists onto the online panel, logs three
    /// of them, then calls its two draw methods.
    /// </summary>
    public void SetOnlineRewardView(int time, int maxTime, bool allGot, List<RewardCfgVo> rewardList,
        List<RewardCfgVo> nextRewardList) {
        m_onlineBoonView.Time = time;
        m_onlineBoonView.MaxTime = maxTime;
        m_onlineBoonView.AllGot = allGot;
        m_onlineBoonView.RewardList = rewardList;
        m_onlineBoonView.NextRewardList = nextRewardList;

        Debug.LogFormat("time = {0}", time);
        Debug.LogFormat("maxTime = {0}", maxTime);
        Debug.LogFormat("allGot = {0}", allGot);
        m_onlineBoonView.SetItemOnline();
        m_onlineBoonView.SetNextReward();
    }

    #endregion

    #region loginRewardView

    /// <summary>
    /// Stores the claim flag, the window bounds and the rewards, then draws the login panel.
    /// </summary>
    public void SetLoginRewardView(bool bCanGet, DateTime startTime, DateTime endTime, List<RewardVo> rewardList) {
        m_loginRewardView.CanGet = bCanGet;
        m_loginRewardView.StartTime = startTime;
        m_loginRewardView.EndTime = endTime;
        m_loginRewardView.RewardList = rewardList;
        m_loginRewardView.SetItemLogin();
    }

    #endregion

    #region donateCoin

    /// <summary>
    /// Sets the player's donated coin, rank and rank rewards, then draws the three parts of the
    /// donate panel.
    /// </summary>
    public void SetDonateCoinView(long coin, int rank, List<DonationRankVo> rewardList) {
        m_donateCoinView.MyCoin = coin;
        m_donateCoinView.MyRank = rank;
        m_donateCoinView.RewardList = rewardList;
        m_donateCoinView.SetMyDonateCoin();
        m_donateCoinView.SetMyRank();
        m_donateCoinView.SetReward();
    }

    /// <summary>
    /// Redraws the donated coin figure from the value the panel already holds.
    /// </summary>
    public void SetDonateCoin() {
        m_donateCoinView.SetMyDonateCoin();
    }

    #endregion

    #region StatisticsPurchaseReward

    /// <summary>
    /// The total, the config and the claimed id list are stored on the panel before it draws.
    /// </summary>
    public void SetStatisticsPurchaseRewardView(int total, StatisticsPurchaseRewardCfg cfg, List<int> data) {
        m_statisticsPurchaseRewardView.Total = total;
        m_statisticsPurchaseRewardView.Cfg = cfg;
        m_statisticsPurchaseRewardView.Data = data;
        m_statisticsPurchaseRewardView.SetStatisticsPurchaseReward();
    }

    #endregion
}
