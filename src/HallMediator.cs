/*
 * Runs the hall screen as a PureMVC mediator. It subscribes to socket, hall, pop-up, activity and
 * guild notifications and drops every one while the hall view is inactive. It sends each of the
 * rest to a handler that fetches proxies from AppFacade and pushes badges, counts, icons and text
 * into HallView. Pop-ups such as sign-in, VIP, level-up, score and sale are queued through
 * PopWindowMgr rather than shown directly. m_openUISet records the UI paths opened over the hall,
 * and the camera blur stays on while that set is non-empty. Scene changes and the daily local push
 * are deferred with DOTween sequences.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using DG.Tweening;

public class HallMediator : Mediator, IMediator
{
    /// <summary>
    /// Hides the base constant and is passed to the base constructor as the registration name.
    /// </summary>
    public new const string NAME = "HallMediator";
    /// <summary>
    /// Paths of views currently open over the hall. Because it is a HashSet, a path opened twice
    /// counts once and one close removes it. It is emptied on hall close and on activation.
    /// </summary>
    private HashSet<string> m_openUISet = new HashSet<string>();
    private string[] NeedHideTop = { "UI_Store", "UI_Task", "UI_Bag", "UI_Activity" };
    private int m_chatSerrConNum = 0;
    /// <summary>
    /// Pending roll messages, appended by PushNotiMsg. An announcement adds the same object three
    /// times.
    /// </summary>
    private List<NotiMsgVo> m_rollMessage = new List<NotiMsgVo>();
    /// <summary>
    /// PushNotiMsg checks this flag, and a push calls ShowNotiMsg only while it is false.
    /// </summary>
    private bool m_talkMsgRunning = false;
    /// <summary>
    /// Set true the first time SetSaleIcon queues a sale or moon-girl pop-up. Nothing here resets
    /// it, so that pop-up is queued at most once per mediator instance.
    /// </summary>
    private bool m_isOpenSaleView = false;
    /// <summary>
    /// The view is stored as ViewComponent, which the View property casts back to HallView.
    /// </summary>
    public HallMediator(HallView view)
		: base(NAME, view)
	{

	}

	public HallView View
	{
		get { return (HallView)ViewComponent; }
	}

    public override void OnRegister()
    {
        base.OnRegister();
    }

    /// <summary>
    /// A switch case in HandleNotification runs only if its name is returned here, because PureMVC
    /// delivers only the listed notifications.
    /// </summary>
    public override IList<string> ListNotificationInterests()
    {
        IList<string> retList = new List<string>();

        retList.Add("SOCKET_CONNECT_SUCCESS");
        retList.Add("SOCKET_CONNECT_FAILED");
        retList.Add("SOCKET_CONNECT_DISCONNECT");

        retList.Add("VIEW_B2_TABLE_ENTER_QUEUE");

        retList.Add("VIEW_HALL_INIT_VIEW");
        retList.Add("view_daily_buff_hall_btn_req");
        retList.Add("VIEW_HALL_SEND_SYS_MSG");
        retList.Add("ui_VIEW_HALL_UPDATE_INFO");
        retList.Add("VIEW_UPDATE_MAIL_TIPS");
        retList.Add("VIEW_HALL_TASK_TIPS_NUM");
        retList.Add("VIEW_HALL_ACTIVE");

        retList.Add("VIEW_HALL_BOON_TIPS_NUM");
        retList.Add("VIEW_HALL_MONEY_TREE_TIPS_NUM");
        retList.Add("VIEW_HALL_GOTO_GAME");
        retList.Add("VIEW_HALL_QUICK_PLAY");

        retList.Add("VIEW_OPEN");
        retList.Add("VIEW_CLOSE");

        retList.Add("VIEW_HALL_CHAT_MESSAGE");
        retList.Add("VIEW_HALL_NOTIFICATION");
        retList.Add("VIEW_HALL_ANNOUNCEMEN");

        retList.Add("VIEW_HALL_OFFER_NUM");
        retList.Add("VIEW_HALL_POP_WINDOW");
        retList.Add("VIEW_HALL_CLOSE");
        retList.Add("VIEW_HALL_CHECK_VIEW_QUEUE");
        retList.Add("view_activity_update_info");
        retList.Add("view_activity_complete_noti");
        retList.Add("VIEW_HALL_UPDATE_SALE_ICON");
        retList.Add("VIEW_HALL_UPDATE_SALE_INFO");
        retList.Add("VIEW_HALL_MASK_SOCIAL_STATE");
        retList.Add("VIEW_HALL_MAINTENANCE_MSG");

        retList.Add("VIEW_HALL_INVITE_NOTICE");
        retList.Add("VIEW_WORK_UPDATE_ALL_INFO");
        retList.Add("VIEW_ROLE_UPDATE");
        retList.Add("VIEW_HALL_CUP_STATE");

        retList.Add("VIEW_HALL_HIDE_SEVEN_LOGIN_BTN");
        retList.Add("VIEW_HALL_MIDAUTUMN_BTN_STATE");

        retList.Add("view_guild_leave");
        retList.Add("view_guild_update_info");

        return retList;
    }

    public override void HandleNotification(INotification noti)
    {
        // Notifications arriving while the view is inactive are discarded, not deferred. Any badge
        // they would have set must be recomputed later from the proxies.
        if (!View.isActive())
        {
            return;
        }

        switch (noti.Name)
        {
            case "VIEW_HALL_INIT_VIEW":
                OnInitView();
                break;
            case "view_daily_buff_hall_btn_req":
                View.SendDailyBuffTransfrom();
                break;
            case "VIEW_HALL_POP_WINDOW":
                PopWindowMgr.Instance.OnCheckShowView();
                break;
            case "VIEW_HALL_SEND_SYS_MSG":
                // Body is unboxed directly, so a sender must pass a bool or this throws
                // InvalidCastException. The same holds for the TableType, int and string casts
                // below.
                SendSysMsg((bool)noti.Body);
                break;
            case "ui_VIEW_HALL_UPDATE_INFO":
                SetUserInfo();
                break;
            case "VIEW_UPDATE_MAIL_TIPS":
                UpdateSysNum();//系统信箱红点
                UpdateMoreTips();
                break;
            case "VIEW_HALL_TASK_TIPS_NUM":
                SetTaskTipsNum();
                break;
            case "VIEW_HALL_ACTIVE":
                InitActive((bool)noti.Body);
                break;
            case "VIEW_HALL_CLOSE":
                OnClose();
                break;
            case "VIEW_HALL_BOON_TIPS_NUM":
                SetBoonTipsNum();
                ShowNotiMsg();
                break;
            case "VIEW_HALL_MONEY_TREE_TIPS_NUM":
                ShowLimitActivityNumTips();
                break;
            case "VIEW_HALL_GOTO_GAME":
                GotoGame((TableType)noti.Body);
                break;
            case "VIEW_HALL_QUICK_PLAY":
                OnClickQuickPlay();
                break;
            case "VIEW_OPEN":
                OnOtherViewOpen((string)noti.Body);
                break;
            case "VIEW_CLOSE":
                OnOtherViewClose((string)noti.Body);
                break;
            case "VIEW_HALL_CHAT_MESSAGE":
                // The 'as' casts yield null when Body has another type, so the handlers receive
                // null instead of throwing.
                PushNotiMsg(noti.Body as NotiMsgVo);
                break;
            case "VIEW_HALL_NOTIFICATION":
                OnNotification(noti.Body as NotificationRes);
                break;
            case "VIEW_HALL_ANNOUNCEMEN":
                OnAnnouncement(noti.Body as AnnouncementMessage);
                break;
            case "VIEW_HALL_RESET_TIME":
                OnResetTipsTime();
                break;
            case "VIEW_HALL_OFFER_NUM":
                OnGetOfferCount((int)noti.Body);
                break;
            case "SOCKET_CONNECT_DISCONNECT":
                OnConnectBreak();
                break;
            case "SOCKET_CONNECT_FAILED":
                SocketConnectFailed();
                break;
            case "SOCKET_CONNECT_SUCCESS":
                SocketConnectSuccess();
                break;

            case "VIEW_B2_TABLE_ENTER_QUEUE":
                OnEnterRoomQueue();
                break;
            case "view_activity_complete_noti":
                UpdateActivityTips(true);
                break;

            case "VIEW_HALL_CHECK_VIEW_QUEUE":
                PopWindowMgr.Instance.OnPopWindowClose();
                break;
            case "view_activity_update_info":
                UpdateMoreTips();
                break;
            case "VIEW_HALL_UPDATE_SALE_ICON":
                SetSaleIcon();
                break;
            case "VIEW_HALL_UPDATE_SALE_INFO":
                SendPurchaseGet();
                break;
            case "VIEW_HALL_MASK_SOCIAL_STATE":
                OnSetMaskSocial();
                break;
            case "VIEW_HALL_MAINTENANCE_MSG":
                OnMaintenanceMsg((string)noti.Body);
                break;
            case "VIEW_HALL_INVITE_NOTICE":
                OnInviteMsg();
                break;
            case "VIEW_WORK_UPDATE_ALL_INFO":
                View.DealWithWorkInfo();
                break;
            case "VIEW_ROLE_UPDATE":
                View.ChangeRole();
                break;
            case "VIEW_HALL_CUP_STATE":
                View.DealWithBtnCup();
                break;
            case "VIEW_HALL_HIDE_SEVEN_LOGIN_BTN":
                ShowSevenLogin();
                break;
            case "VIEW_HALL_MIDAUTUMN_BTN_STATE":
                ShowMidautumn();
                break;
            case "view_guild_leave":
                LeaveGuild();
                break;
            case "view_guild_update_info":
                UpdateUIGuildTips();
                UpdateMoreTips();
                break;
        }
    }

    /// <summary>
    /// Applies the language before Refresh so refreshed text uses it. It then fires the store,
    /// chat-settings and mid-autumn requests and, for guild members, both guild-mission requests.
    /// </summary>
    private void OnInitView()
    {
        Debug.Log("更新语言");
        View.SetLanguage();

        View.Refresh();
        ShowSevenLogin();


        ShowNotiMsg();
        StoreProxy storeProxy = AppFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
        storeProxy.InitData();
        ChatProxy chatProxy = AppFacade.Instance.RetrieveProxy(ChatProxy.NAME) as ChatProxy;
        chatProxy.SendSettingInfo();

        MidautumnProxy midautumnProxy = AppFacade.Instance.RetrieveProxy(MidautumnProxy.NAME) as MidautumnProxy;
        midautumnProxy.SendInfo();

        GuildProxy guildProxy = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        GuildTaskProxy guildTaskProxy = AppFacade.Instance.RetrieveProxy(GuildTaskProxy.NAME) as GuildTaskProxy;
        // A Gid of 0 is treated as not being in a guild here and in UpdateUIGuildTips and
        // IsTipsMore.
        if (guildProxy.Gid != 0)
        {
            guildTaskProxy.GuildMissionPublicInfoReq(guildProxy.Gid);
            guildTaskProxy.GuildMissionPersonInfoReq(guildProxy.Gid,null);
        }

        PersonalTableProxy personalTableProxy = AppFacade.Instance.RetrieveProxy(PersonalTableProxy.NAME) as PersonalTableProxy;
        // Pending personal-table invites open the invite view right away, not through
        // PopWindowMgr.
        if (personalTableProxy.InviteMessages.Count>0)
        {
            SingletonMonoBehaviour<UIMgr>.Instance.Show<InviteMessageView>();
        }

    }

    public void ResetFirstOpenState()
    {
        View.SetFirstOpenState(true);
    }

    /// <summary>
    /// Forgets the recorded overlay views and turns the blur off, so the hall does not reopen
    /// blurred because of views recorded before it closed.
    /// </summary>
    private void OnClose()
    {
        m_openUISet.Clear();
        Blur(false);
    }

    private void UpdateMoreTips()
    {
        View.SetChange(IsTipsMore());
    }
    /// <summary>
    /// Starts from the openable guild box count and adds personal rewards only for guild members.
    /// For example, 0 boxes, 2 rewards and 0 join requests gives true. A player with no guild
    /// always gets false, even when boxes report openable.
    /// </summary>
    public void UpdateUIGuildTips()
    {
        GuildProxy guildProxy = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        GuildTaskProxy guildTaskProxy = AppFacade.Instance.RetrieveProxy(GuildTaskProxy.NAME) as GuildTaskProxy;
        int num = guildTaskProxy.BoxOpenableNum();
        if (guildProxy.Gid != 0)
        {
            num += guildTaskProxy.GetPersonalRewardNum();
            View.SetGuildTips(guildProxy.GetRequestCount() > 0 || num > 0);
        }
        else
        {
            View.SetGuildTips(false);
        }
    }
    /// <summary>
    /// Returns true on the first hit among guild join requests (members only), friend invitations,
    /// an upgradable skill, and guild boxes or rewards (members only). The result is their logical
    /// OR; the order only decides which proxies are queried before returning.
    /// </summary>
    private bool IsTipsMore()
    {
        GuildProxy guildProxy = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        if (guildProxy.Gid!=0)
        {
            if (guildProxy.GetRequestCount() > 0)
            {
                return true;
            }
        }
        FriendProxy friendProxy = AppFacade.Instance.RetrieveProxy(FriendProxy.NAME) as FriendProxy;
        if (friendProxy.Invitations.Count > 0)
        {
            return true;
        }
        SkillProxy skillProxy = AppFacade.Instance.RetrieveProxy(SkillProxy.NAME) as SkillProxy;
        var isSkillCanUpgrade = skillProxy.CanUpgrade();
        if (isSkillCanUpgrade)
        {
            // isSkillCanUpgrade is true on this branch, so this returns true.
            return isSkillCanUpgrade;
        }
        GuildTaskProxy guildTaskProxy = AppFacade.Instance.RetrieveProxy(GuildTaskProxy.NAME) as GuildTaskProxy;
        if (guildProxy.Gid != 0)
        {
            if (guildTaskProxy.BoxOpenableNum() > 0 || guildTaskProxy.GetPersonalRewardNum() > 0)
            {
                return true;
            }
        }
        return false;
    }

    private void UpdateActivityTips(bool tips)
    {
    }

    /// <summary>
    /// A null buff clears the icon. Otherwise the background sprite is chosen from the common atlas
    /// by buff type.
    /// </summary>
    private void SetDailyBuffIcon()
    {
        DailyBuffProxy dailyBuffProxy = AppFacade.Instance.RetrieveProxy(DailyBuffProxy.NAME) as DailyBuffProxy;
        DailyBuffVo DailyBuffVo = dailyBuffProxy.GetDailyBuff();
        if (null == DailyBuffVo)
        {
            View.SetDailyBuff(null);
        }
        else
        {
            enDailyBuff type = DailyBuffVo.GetDailyBuffType();
            Sprite sp = AtlasUtil.GetCommonImage(DailyBuffUtil.GetBgImg(type));
            View.SetDailyBuff(sp);
        }
    }

    /// <summary>
    /// Runs when the hall becomes active. It resets the overlay set and blur, asks the native
    /// bridge for battery and signal, and lets PopWindowMgr react. UI preloading starts only if
    /// PopWindowMgr holds zero views after OnActive.
    /// </summary>
    private void InitActive(bool isFirstOpen)
    {
        AppFacade.Instance.SendNotification("VIEW_INIT_COIN_GEN");

        SetDailyBuffIcon();

        m_openUISet.Clear();
        Blur(false);
        CheckBoomTips();
        ElvoBexBridgingMgr.Instance.GetBatteryLevel();
        ElvoBexBridgingMgr.Instance.GetNetworkSignal();
        PopWindowMgr.Instance.OnActive();

        if (PopWindowMgr.Instance.GetViewCount() == 0)
        {
            SingletonMonoBehaviour<UIMgr>.Instance.SyncPreloadUI();
        }
    }
    /// <summary>
    /// Returns without touching the view if either proxy is missing. Profile fields update only
    /// when UserInfo is non-null, but the mail, bag, work, skill, chat, guild and social badges are
    /// refreshed in every other case.
    /// </summary>
    private void SetUserInfo()
    {
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        ServCfgProxy servProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        if (userProxy == null || servProxy == null)
        {
            return;
        }

        UserResResult user = userProxy.UserInfo;
        if (user != null)
        {
            View.SetName(user.name);
            View.SetTitle(user.title);
            View.SetLevel(user.level);
            View.SetVip(user.vip);
            View.SetExp();
            View.SetStrengthNum(user.trophy);
        }

        MailProxy mailProxy = AppFacade.Instance.RetrieveProxy(MailProxy.NAME) as MailProxy;
        View.SetMailNun(mailProxy.getUnOpenMail().Count);

        ItemProxy itemProxy = AppFacade.Instance.RetrieveProxy(ItemProxy.NAME) as ItemProxy;
        int openableBoxNum = itemProxy.GetOpenableBoxNum();
        View.SetBag(openableBoxNum);

        WorkProxy workProxy = AppFacade.Instance.RetrieveProxy(WorkProxy.NAME) as WorkProxy;
        bool hasReward = workProxy.HasReward();
        View.SetWork(hasReward);

        SkillProxy skillProxy = AppFacade.Instance.RetrieveProxy(SkillProxy.NAME) as SkillProxy;
        bool skillCount = skillProxy.CanUpgrade();
        View.SetSkill(skillCount);

        ChatProxy chatProxy = AppFacade.Instance.RetrieveProxy(ChatProxy.NAME) as ChatProxy;
        bool pubNewMsg = chatProxy.PublicMsgCache.isRead;
        bool guildNewMsg = chatProxy.GuilidMsgCache.isRead;
        // A non-zero player id means some private conversation has unread messages; 0 means none.
        bool playerNewMsg = (chatProxy.GetAnyPlayerIdMsg2Read() != 0);

        // The chat badge shows when the public or guild cache is unread, or a player message is
        // unread. For example, both caches read and id 0 hides it.
        View.SetChat(!pubNewMsg || !guildNewMsg || playerNewMsg);

        UpdateUIGuildTips();

        FriendProxy friendProxy = AppFacade.Instance.RetrieveProxy(FriendProxy.NAME) as FriendProxy;
        View.SetSocial(friendProxy.Invitations.Count > 0 ? true : false);

        ElvoBexBridgingMgr.Instance.GetOfferCount((num) =>
        {
        });

        UpdateMoreTips();
    }

    /// <summary>
    /// Messages accumulate in m_rollMessage whether or not the roll is running; the flag only
    /// decides whether to start showing now.
    /// </summary>
    private void PushNotiMsg(NotiMsgVo msg)
    {
        m_rollMessage.Add(msg);
        if (m_talkMsgRunning == false)
        {
            ShowNotiMsg();
        }
    }

    private void ShowNotiMsg()
    {
        View.RollMessage(null);
    }

    private void UpdateSysNum()
    {
        MailProxy mailProxy = AppFacade.Instance.RetrieveProxy(MailProxy.NAME) as MailProxy;
        View.SetMailNun(mailProxy.getUnOpenMail().Count);
    }

    /// <summary>
    /// Fires store, boon and bankruptcy requests. It fetches money-tree details only when that
    /// activity exists, then pushes pop-ups in this order: user-info setup, sale, sign-in, VIP,
    /// level-up and score. VIP is queued only on first open and only if SetSaleIcon did not queue a
    /// sale view.
    /// </summary>
    private void SendSysMsg(bool isFirstOpen)
    {
        StoreProxy storeProxy = AppFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
        storeProxy.SendPurchaseGet();
        storeProxy.SendStoreInfo(false);

        BoonProxy boonProxy = AppFacade.Instance.RetrieveProxy(BoonProxy.NAME) as BoonProxy;
        boonProxy.SendLoginInfo();
        boonProxy.SendOnlineInfo();
        boonProxy.SendStatisticsPurchaseRewardInfo();

        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        userProxy.CheckBankrupt();

        LimitActivityProxy limitActivity = AppFacade.Instance.RetrieveProxy(LimitActivityProxy.NAME) as LimitActivityProxy;
        LimitActivityVo vo = limitActivity.GetLimitActivityVo("moneytree");
        if (vo != null)
        {
            limitActivity.SendLimitActivityDetail((res) =>
            {
            });
        }

        ShowInitUserInfo();

        bool isOpenSaleView = SetSaleIcon();

        ShowSignInView();
        if (isFirstOpen && !isOpenSaleView)
        {
            ShowVipView();
        }
        ShowLevelUpView();
        ShowScoreView();
        // Only the non-first opens request the important-info packet; first opens take the donate
        // branch below instead.
        if (!isFirstOpen)
        {
            userProxy.SendMeImportantInfo();
        }

        if (isFirstOpen)
        {
            DonateProxy donateProxy = AppFacade.Instance.RetrieveProxy(DonateProxy.NAME) as DonateProxy;
            donateProxy.SendInfo();
            donateProxy.SendYesterdayRank();


            Sequence seq = DOTween.Sequence();
            // 5000 / 1000f is a 5.0 second delay before the local notification work.
            seq.AppendInterval(5000 / 1000f);
            seq.OnComplete(() =>
            {
                ElvoBexBridgingMgr.Instance.ClearBadgeNumbe();
                // Removing id "4000" before adding it replaces any entry already scheduled under
                // that id. The new one repeats every 86400 seconds, one day, from the time given
                // by Get18NotificationTime.
                ElvoBexBridgingMgr.Instance.RemoveNotification("4000");
                ElvoBexBridgingMgr.Instance.AddNotification("4000", "ic_notification", I18nCfg.GetI18nWithLang("txt_push_name"), I18nCfg.GetI18nWithLang("txt_push_notice"), TimeHelper.Get18NotificationTime(), 86400);
            });
        }

    }

    private void SetTaskTipsNum()
    {
        TaskProxy taskProxy = AppFacade.Instance.RetrieveProxy(TaskProxy.NAME) as TaskProxy;
        int count = taskProxy.GetRewardNum();
        View.SetTask(count);
    }

    private void CheckBoomTips()
    {
    }

    /// <summary>
    /// If no SignInProxy exists, it logs and leaves the boon badge untouched. When
    /// SignInUtil.SignIn() is false, the badge is forced on without asking BoonProxy. Otherwise the
    /// badge follows CanGetReward.
    /// </summary>
    private void SetBoonTipsNum()
    {
        if (!SignInUtil.HasSignInProxy())
        {
            Debug.LogError("SignInProxy is null");
            return;
        }
        if (!SignInUtil.SignIn())
        {
            View.SetBoon(true);
            return;
        }
        BoonProxy boonProxy = AppFacade.Instance.RetrieveProxy(BoonProxy.NAME) as BoonProxy;
        bool isCanGetReward = boonProxy.CanGetReward();
        View.SetBoon(isCanGetReward);
    }

    /// <summary>
    /// Does nothing when no money-tree activity exists. The icon becomes visible once startDateline
    /// is at or before server time, and endDateline is passed for the countdown.
    /// </summary>
    private void ShowLimitActivityNumTips()
    {
        LimitActivityProxy limitActivity = AppFacade.Instance.RetrieveProxy(LimitActivityProxy.NAME) as LimitActivityProxy;
        LimitActivityVo vo = limitActivity.GetLimitActivityVo("moneytree");

        if (vo != null)
        {
            View.SetMoneyTreeTips(limitActivity.GetMoneytreeAwardTips());

            bool visible = vo.startDateline <= TJTimeMgr.Instance.GetServerTime();
            View.SetMoneyTreeIcon(visible, vo.endDateline);
        }
    }

    /// <summary>
    /// Queues one LevelUpView per unrewarded level, passing the level. For example, [5, 6] queues
    /// two views. The list is then cleared so a later call does not queue them again.
    /// </summary>
    private void ShowLevelUpView()
    {
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;

        if (userProxy.UserInfo.unrewardLevels != null && userProxy.UserInfo.unrewardLevels.Count > 0) {
            foreach (int element in userProxy.UserInfo.unrewardLevels)
            {
                Debug.Log("----- ShowLevelUpView = " + element);
                PopWindowMgr.Instance.OnPustViewQueue<LevelUpView>(element);
            }

            userProxy.UserInfo.unrewardLevels.Clear();
        }
    }

    private void ShowSignInView()
    {
        SignInProxy signInProxy = AppFacade.Instance.RetrieveProxy(SignInProxy.NAME) as SignInProxy;
        // Queued only when the proxy exists and today's sign-in flag is false.
        if (signInProxy != null && !signInProxy.Info.signed)
        {
            PopWindowMgr.Instance.OnPustViewQueue<MonthSignInView>(null);
        }

    }

    /// <summary>
    /// Queues the rating prompt only when all of these hold: the level reaches the configured rate
    /// level, a zone has been played, the server records no rating, and no local score flag is set.
    /// </summary>
    private void ShowScoreView() {
        Debug.Log("~~~~ hall ShowScoreView");
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        ServCfgProxy servProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        if (userProxy.UserInfo.level >= servProxy.Cfg.rate.level && userProxy.LastPlayZone != enZoneId.enUndefined && userProxy.UserInfo.log.rate == 0 && !SettingUtil.GetDoScore())
        {
            int rejectScoreTime = SettingUtil.GetRejectScoreTimestamp(userProxy.UserInfo.uid);
            // A negative stored timestamp blocks the prompt. Otherwise more than 86400 seconds
            // must have passed, so a rejection at t allows the prompt at t+86401 but not at
            // t+86400.
            if (rejectScoreTime >= 0 && (TJTimeMgr.Instance.GetServerTime() - rejectScoreTime) > 86400)
            {
                PopWindowMgr.Instance.OnPustViewQueue<InquiryScoreView>(null);
            }
        }

    }

    private void ShowVipView()
    {
        // The string "error" marks a VIP price that is unavailable, and then nothing is queued.
        if (VipUtil.GetPrice() == "error")
        {
            return;
        }
        VipProxy vipProxy = AppFacade.Instance.RetrieveProxy(VipProxy.NAME) as VipProxy;
        if (!vipProxy.isOn())
        {
            PopWindowMgr.Instance.OnPustViewQueue<VipView>(null);
        }
    }

    /// <summary>
    /// Without data, the icons are left as they are. The icon hides once 7 days are rewarded. The
    /// red dot shows when rewardedDays + 1 &lt;= loginDay; for example, 3 rewarded with loginDay 4
    /// shows it and loginDay 3 does not.
    /// </summary>
    private void ShowSevenLogin()
    {
        SevenLoginProxy sevenLoginProxy = AppFacade.Instance.RetrieveProxy(SevenLoginProxy.NAME) as SevenLoginProxy;

        if (sevenLoginProxy.SevenLoginData != null)
        {
            View.SetSevenLoginIcon(sevenLoginProxy.SevenLoginData.rewardedDays.Count >= 7 ? false : true);
        }

        if (sevenLoginProxy.SevenLoginData == null)
        {
            return;
        }

        View.SetSevenLoginIcon(sevenLoginProxy.SevenLoginData.rewardedDays.Count >= 7 ? false : true);
        View.SetSevenLogin(sevenLoginProxy.SevenLoginData.rewardedDays.Count + 1 <= sevenLoginProxy.SevenLoginData.loginDay ? true : false);
    }

    /// <summary>
    /// No purchase info hides the icon. A live purchase shows it. An expired purchase keeps the
    /// icon only while a reward is still claimable, and the red dot follows HasReward in both
    /// cases.
    /// </summary>
    private void ShowMidautumn()
    {
        MidautumnProxy proxy = AppFacade.Instance.RetrieveProxy(MidautumnProxy.NAME) as MidautumnProxy;
        PurchaseInfo purchaseInfo = proxy.GetPurchaseInfo();
        int currentTime = TJTimeMgr.Instance.GetServerTime();
        if (purchaseInfo == null)
        {
            View.SetMidautumnIcon(false);
        }
        else
        {
            View.SetMidautumnIcon(!purchaseInfo.expired);
            if (purchaseInfo.expired)
            {
                View.SetMidautumnIcon(proxy.HasReward());
            }
            View.SetMidautumn(proxy.HasReward());
        }
    }
    /// <summary>
    /// Marks guild chat as read so the guild part of the chat badge clears. The notification then
    /// comes back through HandleNotification into SetUserInfo, but only while the view is active.
    /// </summary>
    private void LeaveGuild()
    {
        ChatProxy chatProxy = AppFacade.Instance.RetrieveProxy(ChatProxy.NAME) as ChatProxy;
        chatProxy.GuilidMsgCache.isRead = true;
        AppFacade.Instance.SendNotification("ui_VIEW_HALL_UPDATE_INFO");
    }

    private void ShowInitUserInfo()
    {
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        // Queued when the account has not completed initial profile setup.
        if (userProxy != null && userProxy.UserInfo.initialized == false)
        {
            PopWindowMgr.Instance.OnPustViewQueue<InitUserInfoView>(null);
        }
    }

    /// <summary>
    /// The 0.01 second tween makes the scene change run on a later update, outside the current
    /// notification dispatch.
    /// </summary>
    private void GotoGame(TableType tableType)
    {
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(0.01f);
        seq.OnComplete(() =>
        {
            SceneUtil.HallGotoGame(tableType);
        });
    }

    /// <summary>
    /// Picks a zone from the coin balance. With no eligible zone, CoinLessView is shown with the
    /// free zone's minimum coin, and confirming it queues for the free zone anyway.
    /// </summary>
    private void OnClickQuickPlay()
    {
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        int coin = userProxy.UserInfo.coin;
        LobbyProxy lobbyProxy = AppFacade.Instance.RetrieveProxy(LobbyProxy.NAME) as LobbyProxy;
        enZoneId zoneId = lobbyProxy.GetQuickZone(coin);
        if (zoneId == enZoneId.enUndefined)
        {
            ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
            GameServCfg gameServCfg = servCfgProxy.Cfg.Game;
            ZoneCfgVo zoneCfgVo = gameServCfg.GetZone((int)enZoneId.enFree);
            // Fallback minimum used when the game config has no entry for the free zone.
            int val = 1000;
            if (zoneCfgVo != null)
            {
                val = zoneCfgVo.min_coin;
            }
            System.Action onConfirm = () => {
                lobbyProxy.SendLobbyQueue((int)enZoneId.enFree);
            };
            SingletonMonoBehaviour<UIMgr>.Instance.Show<CoinLessView>(new CoinFill(val, onConfirm), false);
        }
        else
        {
            lobbyProxy.SendLobbyQueue((int)zoneId);
        }
    }

    /// <summary>
    /// The hall itself and the pop-notice, common-table and launch views are never recorded and
    /// never turn the blur on.
    /// </summary>
    private void OnOtherViewOpen(string uiPath)
    {
        if (uiPath == View.UIPath)
        {
            return;
        }
        if (uiPath == PathUtil.GetCommonUIPath("UI_PopNotice") || uiPath == PathUtil.GetUIPath("UI_CommonTable") || uiPath == PathUtil.GetUIPath("UI_Launch"))
        {
            return;
        }
        m_openUISet.Add(uiPath);
        Blur(true);
    }

    /// <summary>
    /// Only the hall and pop-notice are skipped here. Closing common-table or launch calls Remove
    /// on an absent path (HashSet returns false), yet can still turn the blur off if the set is
    /// empty. For example, open A then B and close A: the set is {B} and the blur stays.
    /// </summary>
    private void OnOtherViewClose(string uiPath)
    {
        if (uiPath == View.UIPath)
        {
            return;
        }
        if (uiPath == PathUtil.GetCommonUIPath("UI_PopNotice"))
        {
            return;
        }
        m_openUISet.Remove(uiPath);
        if (m_openUISet.Count == 0)
        {
            Blur(false);
        }
    }

    /// <summary>
    /// Toggles the Blur image effect on the camera under UiRoot/Camera. Transform.Find returns null
    /// if that hierarchy is missing, so the next call then throws.
    /// </summary>
    private void Blur(bool active)
    {
        Transform uiRoot = View.transform.Find("UiRoot");
		Camera component = uiRoot.Find("Camera").GetComponent<Camera>();
		UnityStandardAssets.ImageEffects.Blur component2 = component.GetComponent<UnityStandardAssets.ImageEffects.Blur>();
		component2.enabled = active;
    }

    private void OnMaintenanceMsg(string msg)
    {
        View.OnMaintenanceMsg(msg);
    }

    private void OnInviteMsg()
    {
        SingletonMonoBehaviour<UIMgr>.Instance.Show<InviteMessageView>();
    }

    /// <summary>
    /// English selects en_US and any other language selects zh_TW, with an empty sender name. One
    /// object is pushed three times, so the text is queued three times as the same reference.
    /// </summary>
    private void OnAnnouncement(AnnouncementMessage msg)
    {
        NotiMsgVo vo = new NotiMsgVo();
        if (SettingUtil.GetLang() == enLang.EN)
        {
            vo.message = msg.en_US;
            vo.name = string.Empty;
        }
        else
        {
            vo.message = msg.zh_TW;
            vo.name = string.Empty;
        }
        for (int i = 0; i < 3; i++)
        {
            PushNotiMsg(vo);
        }
    }

    /// <summary>
    /// Each handler receives every message and acts only on the names it matches, so one message
    /// can affect several of them.
    /// </summary>
    private void OnNotification(NotificationRes msg)
    {
        NotiGuild(msg);
        NotiFriend(msg);
        NotiUserInfo(msg);
    }

    private void NotiGuild(NotificationRes msg)
    {
        GuildProxy guildProxy = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        switch (msg.name)
        {
            case "GUILD_MEMBER_REQUEST":
                // A new member request only re-fetches the request list here; the guild badge
                // updates when guild info notifications arrive.
                guildProxy.SendListRequests();
                break;
            case "GUILD_CHANGE_ROLE":
                break;
            case "guild_answer_s":
                break;
        }
    }

    private void NotiFriend(NotificationRes msg)
    {
        FriendProxy friendProxy = AppFacade.Instance.RetrieveProxy(FriendProxy.NAME) as FriendProxy;
        switch (msg.name)
        {
            case "FRIEND_REQUEST":
                // Both a request and a new friend light the social badge. OnSetMaskSocial later
                // recomputes it from the invitation count.
                View.SetSocial(true);
                break;
            case "FRIEND_NEW":
                View.SetSocial(true); 
                break;
        }
    }

    private void NotiUserInfo(NotificationRes msg)
    {
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        switch (msg.name)
        {
            case "TITLE_UPDATE":
                Debug.Log("获得称号 = " + msg.data.title);
                // The title is written to the cached user info as well as the view, so SetUserInfo
                // keeps showing it after a refresh.
                userProxy.UserInfo.title = msg.data.title;
                View.SetTitle(msg.data.title);
                break;
            case "ACTIVITY_NEW":
            case "ACHIEVEMENT_COMPLETE":
                // Sets the task badge to 1 without asking TaskProxy; SetTaskTipsNum replaces it
                // with the real reward count.
                View.SetTask(1);
                break;
        }
    }

    private void OnResetTipsTime()
    {
    }

    private void OnConnectBreak()
    {
        // Shows the connection-error window with the localized network-break text.
        MgrHelper.Game.PopConnectErrorWindow(I18nCfg.GetI18nWithLang("txt_network_break"));
    }

    public void OnGetOfferCount(int num)
    {
        View.SetOffer(num);
    }

    public void SocketConnectFailed()
    {
    }

    public void SocketConnectSuccess()
    {
    }
    /// <summary>
    /// Returns true only when it queued a sale or moon-girl pop-up. With no product data, it
    /// returns false and leaves the icon unchanged. A buyable package with a selected product shows
    /// the icon and its expiry; anything else hides the icon.
    /// </summary>
    private bool SetSaleIcon()
    {
        StoreProxy storeProxy = AppFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;

        if (storeProxy.PurchaseGetAllProducts == null)
        {
            return false;
        }

        PurchaseLimitTimePackage limitTimePackage = storeProxy.PurchaseGetAllProducts.limitedTimePackage;

        if (limitTimePackage != null && limitTimePackage.canBuy && limitTimePackage.selectedProductId != 0)
        {
            View.SetSaleIcon(true);
            View.SetSaleTimes(limitTimePackage.expireDateline);

            // Both times are reduced to local "yyyy-MM-dd" strings, so the check compares calendar
            // days. For example, 23:59 and 00:01 the next day differ, and the pop-up may be queued
            // again.
            string nowTimsDesc = TimeHelper.GetLocalDateTimeFromUtc(TJTimeMgr.Instance.GetServerTime()).ToString("yyyy-MM-dd");
            string saleTimesDesc = TimeHelper.GetLocalDateTimeFromUtc(SettingUtil.GetSaleToayShow()).ToString("yyyy-MM-dd");
            if (nowTimsDesc != saleTimesDesc)
            {
                PurchaseGetProducts product = null;

                foreach (KeyValuePair<string, PurchaseGetProducts> kv in storeProxy.PurchaseGetAllProducts.list)
                {
                    if (kv.Value.id == limitTimePackage.selectedProductId)
                    {
                        product = kv.Value;
                        break;
                    }
                }

                ProductCfgVo cha = null;

                ServCfgProxy servProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
                // The selected id is matched against the server product config. The pop-up needs a
                // match whose price is not "error".
                foreach (KeyValuePair<string, ProductCfgVo> kv in servProxy.Cfg.Product.list)
                {
                    if (kv.Value.id == limitTimePackage.selectedProductId)
                    {
                        cha = kv.Value;
                        break;
                    }
                }

                if (cha != null && cha.price != "error" && !m_isOpenSaleView)
                {
                    m_isOpenSaleView = true;
                    StoreProxy storeProxy2 = AppFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
                    // A moon-girl package takes precedence over the generic sale view.
                    if (storeProxy2.HasMoonGirl())
                    {
                        PopWindowMgr.Instance.OnPustViewQueue<MoonGirlView>(null);
                    }
                    else
                    {
                        PopWindowMgr.Instance.OnPustViewQueue<SaleView>(null);
                    }
                    return true;
                }
            }
        }
        else
        {
            View.SetSaleIcon(false);
        }
        return false;
    }

    //刷新当前界面的优惠
    public void SendPurchaseGet()
    {
        StoreProxy storeProxy = AppFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
        storeProxy.SendPurchaseGet();
    }

    /// <summary>
    /// Records the coin-based quick zone as LastPlayZone, which ShowScoreView later requires to be
    /// defined. It then defers the move to the classic room by 0.01 seconds.
    /// </summary>
    private void OnEnterRoomQueue()
    {
        enZoneId[] zoneIds = new enZoneId[] { enZoneId.enExtreme, enZoneId.enPeak, enZoneId.enMaster, enZoneId.enFree };
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        LobbyProxy lobbyProxy = AppFacade.Instance.RetrieveProxy(LobbyProxy.NAME) as LobbyProxy;
        userProxy.LastPlayZone = lobbyProxy.GetQuickZone(userProxy.UserInfo.coin);

        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(0.01f);
        seq.OnComplete(() =>
        {
            SceneUtil.HallGotoGame(TableType.ClassicsRoom);
        });

    }
    /// <summary>
    /// Sets the social badge from whether any friend invitation is pending.
    /// </summary>
    private void OnSetMaskSocial()
    {
        FriendProxy friendProxy = AppFacade.Instance.RetrieveProxy(FriendProxy.NAME) as FriendProxy;
        if (friendProxy.Invitations.Count <= 0)
        {
            View.SetSocial(false);
        }
        else
        {
            View.SetSocial(true);
        }
    }
}
