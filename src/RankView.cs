/*
 * Shows a ranking screen with five tabs: strength, coin, level, gift point and guild. It fills a
 * dynamic scroll list, plus one pinned row for the local player or their guild. The constructor
 * registers two commands, Awake sends "view_rank" so RankViewCommand registers a RankMediator, and
 * Hide sends "view_rank_destory" so RankViewDestoryCommand removes it. Each tab toggle sends
 * "view_rank_tab_on" and asks RankProxy for that list. CreatePlayerItem and CreateGuildItem draw a
 * received list, and a null list stands for a request still in flight. Active clears RankProxy's
 * cached lists at most once per 300 server-time units, and RankTab remembers the tab last drawn.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 排行榜界面
/// </summary>
public class RankView : UIView
{

    /// <summary>
    /// Opens the reward help panel; SetBtnInfoActive hides it on the guild tab and shows it on the
    /// other tabs.
    /// </summary>
    private TButton m_btnInfo;

    // 助阵信息
    private Transform m_nodeGuildName;

    // 奖励信息
    private Transform m_nodeReward;

    // 日期
    private TMPro.TextMeshProUGUI m_titleDesc;

    // 我的排名
    private Transform m_playerMy;
    // 蒙版
    private Transform m_imgMask;
    // 我的排名（无参与）
    private Transform m_myItemNull;

    //我的联盟 越狱排行
    private Transform m_guildMy;

    //我的联盟 越狱排行 无参与
    private Transform m_guildMyNull;

    // 滑动容器
    private Transform m_playerContent;
    //动态滑动容器
    private ScrollDynamicContent m_playerDynamicContent;

    // 等待界面
    private Transform m_waiting;

    // 上次获取时间戳
    private int m_lastTime = 0;

    // 当前榜单
    public enRankTab RankTab = enRankTab.enRankTab_Strenth;

    // toggle对象
    private Dictionary<enRankTab, Toggle> m_toggleGroup = new Dictionary<enRankTab, Toggle>();

    /// <summary>
    /// Registering both commands here ties the mediator's lifetime to the notifications that Awake
    /// and Hide send.
    /// </summary>
    public RankView()
        : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIPath = PathUtil.GetUIPath("UI_Rank");
        // 注册显示命令
        AppFacade.Instance.RegisterCommand("view_rank", typeof(RankViewCommand));
        AppFacade.Instance.RegisterCommand("view_rank_destory", typeof(RankViewDestoryCommand));
    }
    //加载完成
    public override void Awake(GameObject go)
    {
        // The notification carries this view as its body, so RankViewCommand can build a
        // RankMediator around it before any widget is bound.
        base.Awake(go);

        //发送通知
        AppFacade.Instance.SendNotification("view_rank", this);

        // 标题时间
        m_titleDesc = GoHelper.Get<TMPro.TextMeshProUGUI>(transform, "txt_own");

        // 帮助界面
        var panHelp = GoHelper.Get<Transform>(transform, "node_reward_explain");
        // Close button inside the help panel; together with m_btnInfo it only toggles the panel,
        // which starts hidden.
        var b = GoHelper.Get<TButton>(panHelp, "img_close");
        m_btnInfo = GoHelper.Get<TButton>(transform, "btn_info");
        m_nodeReward = GoHelper.Get<Transform>(transform, "txt_reward");
        m_nodeGuildName = GoHelper.Get<Transform>(transform, "txt_guild_name");
        panHelp.gameObject.SetActive(false);
        m_btnInfo.onClick.AddListener(() => { panHelp.gameObject.SetActive(true); });
        b.onClick.AddListener(() => { panHelp.gameObject.SetActive(false); });

        //获取排行榜组件
        m_playerContent = GoHelper.Get<Transform>(transform, "sv_play");

        //获取排行榜组件
        m_playerDynamicContent = GoHelper.Get<ScrollDynamicContent>(m_playerContent, "content_play");
        // 玩家排名
        m_playerMy = GoHelper.Get<Transform>(transform, "rank_me");

        //获取未上榜排名
        m_myItemNull = GoHelper.Find<Transform>(transform, "pan_content/rank_me_not");

        //蒙版
        m_imgMask = GoHelper.Get<Transform>(transform, "rank_mask");

        // Every pinned row and the mask stay hidden until a list arrives, and the clones made
        // below copy this inactive state.
        m_playerMy.gameObject.SetActive(false);
        m_myItemNull.gameObject.SetActive(false);
        m_imgMask.gameObject.SetActive(false);

        //获取排名
        m_guildMy = UnityEngine.Object.Instantiate(m_playerMy);
        // SetParent keeps the world position by default, so scale and local position are copied
        // afterwards to lay the guild row exactly over the player row; each Create method hides
        // the other kind of row.
        m_guildMy.SetParent(m_playerMy.parent);
        m_guildMy.localScale = m_playerMy.localScale;
        m_guildMy.localPosition = m_playerMy.localPosition;

        //联盟排名无参与
        m_guildMyNull = UnityEngine.Object.Instantiate(m_myItemNull);
        // Same overlay for the guild's not-ranked row, placed over the player's not-ranked row.
        m_guildMyNull.SetParent(m_myItemNull.parent);
        m_guildMyNull.localScale = m_myItemNull.localScale;
        m_guildMyNull.localPosition = m_myItemNull.localPosition;

        // 等待界面
        m_waiting = GoHelper.Get<Transform>(transform, "waiting");

        // 战力
        RankTab = enRankTab.enRankTab_Strenth;

        // 演武ITEM
        m_playerContent.gameObject.SetActive(true);
        // 加载榜单
        var proxy = AppFacade.Instance.RetrieveProxy(RankProxy.NAME) as RankProxy;
        // coin
        var _togCoin = GoHelper.Get<Toggle>(transform, "tog_coin");
        // Each tab listener acts only on the switch to on and ignores the off call. It plays the
        // click sound, sets the title, notifies listeners, requests the list from RankProxy, then
        // adjusts the header widgets for the tab.
        _togCoin.onValueChanged.AddListener((bOn) =>
        {
            if (bOn)
            {
                MgrHelper.Sound.PlayOnClick();
                UIHelper.SetText(m_titleDesc, I18nCfg.GetI18n("txt_rank_owner_coin"));
                AppFacade.Instance.SendNotification("view_rank_tab_on", enRankTab.enRankTab_Rich);
                proxy.SendRankList(enRankTab.enRankTab_Rich);
                SetBtnInfoActive(enRankTab.enRankTab_Rich);
            }
        });

        // 等级
        var _togLevel = GoHelper.Get<Toggle>(transform, "tog_level");
        // Level tab, same sequence as the coin tab.
        _togLevel.onValueChanged.AddListener((bOn) =>
        {

            if (bOn)
            {
                MgrHelper.Sound.PlayOnClick();
                UIHelper.SetText(m_titleDesc, I18nCfg.GetI18n("txt_rank_lv"));
                AppFacade.Instance.SendNotification("view_rank_tab_on", enRankTab.enRankTab_Level);
                proxy.SendRankList(enRankTab.enRankTab_Level);
                SetBtnInfoActive(enRankTab.enRankTab_Level);
            }
        });

        // 点数
        var _togPoint = GoHelper.Get<Toggle>(transform, "tog_grade");
        // Gift point tab, same sequence.
        _togPoint.onValueChanged.AddListener((bOn) =>
        {

            if (bOn)
            {
                MgrHelper.Sound.PlayOnClick();
                UIHelper.SetText(m_titleDesc, I18nCfg.GetI18n("txt_rank_gift_point"));
                AppFacade.Instance.SendNotification("view_rank_tab_on", enRankTab.enRankTab_RP);
                proxy.SendRankList(enRankTab.enRankTab_RP);
                SetBtnInfoActive(enRankTab.enRankTab_RP);
            }
        });

        // 联盟积分
        var _togScore = GoHelper.Get<Toggle>(transform, "tog_guild");
        // Guild tab; its SetBtnInfoActive call swaps the reward header for the guild-name header.
        _togScore.onValueChanged.AddListener((bOn) =>
        {

            if (bOn)
            {
                MgrHelper.Sound.PlayOnClick();
                UIHelper.SetText(m_titleDesc, I18nCfg.GetI18n("txt_rank_guild"));
                AppFacade.Instance.SendNotification("view_rank_tab_on", enRankTab.enRankTab_Guild);
                proxy.SendRankList(enRankTab.enRankTab_Guild);
                SetBtnInfoActive(enRankTab.enRankTab_Guild);
            }
        });

        // 演武
        var _togStrenth = GoHelper.Get<Toggle>(transform, "tog_strength");
        // Strength tab, which is also the tab selected by default.
        _togStrenth.onValueChanged.AddListener((bOn) =>
        {

            if (bOn)
            {
                MgrHelper.Sound.PlayOnClick();
                UIHelper.SetText(m_titleDesc, I18nCfg.GetI18n("txt_rank_strenth"));
                AppFacade.Instance.SendNotification("view_rank_tab_on", enRankTab.enRankTab_Strenth);
                proxy.SendRankList(enRankTab.enRankTab_Strenth);
                SetBtnInfoActive(enRankTab.enRankTab_Strenth);
            }
        });


        // 默认打开的是演武
        UIHelper.SetText(m_titleDesc, I18nCfg.GetI18n("txt_rank_strenth"));
        // Strength is the default tab, so the guild-name header starts hidden, as SetBtnInfoActive
        // would leave it for a non-guild tab.
        m_nodeGuildName.gameObject.SetActive(false);


        // 收集
        m_toggleGroup.Clear();
        // Maps each tab to its toggle so Active can switch to a tab passed in Data; the Clear
        // above stops Add from throwing on duplicate keys if Awake runs again.
        m_toggleGroup.Add(enRankTab.enRankTab_Strenth, _togStrenth);
        m_toggleGroup.Add(enRankTab.enRankTab_Rich, _togCoin);
        m_toggleGroup.Add(enRankTab.enRankTab_Level, _togLevel);
        m_toggleGroup.Add(enRankTab.enRankTab_RP, _togPoint);
        m_toggleGroup.Add(enRankTab.enRankTab_Guild, _togScore);

    }

    // 激活
    public override void Active()
    {
        base.Active();

        // Plays the popup animation on the content panel; Hide plays the matching fade.
        PopupHelper.Popup(this, transform.Find("pan_content"), true);

        var proxy = AppFacade.Instance.RetrieveProxy(RankProxy.NAME) as RankProxy;
        // m_lastTime starts at 0, so the first activation clears the cache. With m_lastTime =
        // 1000, a server time of 1250 keeps the cache (250 < 300) and 1300 clears it and resets
        // the stamp.
        if ((TJTimeMgr.Instance.GetServerTime() - m_lastTime) >= 5 * 60)
        {
            //清除
            proxy.ClearAllRankList();
            m_lastTime = TJTimeMgr.Instance.GetServerTime();
        }
        // Empties the scroll list so rows from an earlier tab are not shown while the new request
        // is pending.
        m_playerDynamicContent.Init(0);
        //如果有缓存数据
        if (Data != null)
        {
            // Data must be one of the five mapped tabs, or the dictionary lookup throws.
            enRankTab rankTab = (enRankTab)Data;

            m_toggleGroup[rankTab].isOn = true;
            // Setting isOn fires onValueChanged only when the value changes, so Invoke(true) makes
            // the tab's title update and list request run even if the toggle was already on.
            m_toggleGroup[rankTab].onValueChanged.Invoke(true);

        }
        else
        {
            // Without Data, requests RankTab, which is strength after Awake or the tab last drawn
            // by a Create method.
            proxy.SendRankList(RankTab);
        }

    }
    public override void Refresh()
    {
        base.Refresh();
    }

    //获取当前榜单
    public enRankTab GetRankTab()
    {
        // A tab passed in Data overrides RankTab and is written back into it.
        if (Data != null)
        {
            RankTab = (enRankTab)Data;
        }
        return RankTab;
    }
    //隐藏
    public override void Hide()
    {
        // Teardown waits for the fade to finish. base.Hide runs first, then the destroy
        // notification removes the mediator, then the UI is destroyed and memory cleared.
        PopupHelper.Fade(this, transform.Find("pan_content"), () =>
        {
            base.Hide();
            //发送销毁通知
            AppFacade.Instance.SendNotification("view_rank_destory", this);
            UIMgr ui = SingletonMonoBehaviour<UIMgr>.Instance;
            ui.DestroyUI(this);
            MemoryHelper.ClearMemory();
        });
    }


    //排行榜创建
    public void CreatePlayerItem(List<RankRoleVo> list, enRankTab tab)
    {
        // Recording the tab lets a later Active without Data request the same list again.
        RankTab = tab;
        //联盟排行榜是false
        m_guildMy.gameObject.SetActive(false);
        // The guild rows belong only to the guild tab, so both stay hidden for player lists.
        m_guildMyNull.gameObject.SetActive(false);
        //在一开始请求RPC的时候是null，对数据进行处理
        if (list == null)
        {
            // A null list means the request is still pending: the waiting node replaces the list,
            // and the mask and pinned rows are hidden.
            m_imgMask.gameObject.SetActive(false);
            m_playerMy.gameObject.SetActive(false);
            m_myItemNull.gameObject.SetActive(false);
            m_waiting.gameObject.SetActive(true);
            m_playerContent.gameObject.SetActive(false);
            return;
        }
        else
        {
            m_imgMask.gameObject.SetActive(true);
            m_waiting.gameObject.SetActive(false);
            m_playerContent.gameObject.SetActive(true);
        }

        var userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        var guildProxy = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        UserResResult userInfo = userProxy.UserInfo;

        // 计算总等级
        var roleProxy = AppFacade.Instance.RetrieveProxy(RoleProxy.NAME) as RoleProxy;
        // Sums the levels of every role in m_roleList; roles at levels 5, 7 and 10 give 22. The
        // sum is this player's value on the level tab when the server sends no rank data.
        int nLv = 0;
        foreach (var role in roleProxy.m_roleList)
        {
            nLv += role.level;
        }

        int nRank = 0;

        int nLastRank = 0;

        string myValue = string.Empty;
        List<RewardCfgVo> rewardList = null;
        var myItem = m_playerMy;

        // "{0}" passes the value through unchanged, so a value of 1500 shows as "1500".
        string condition = "{0}";

        // Picks the local fallback value for this player; tabs not listed, such as guild, leave it
        // empty.
        switch (tab)
        {
            case enRankTab.enRankTab_Rich:
                myValue = string.Format(condition, userInfo.coin.ToString());
                break;
            case enRankTab.enRankTab_Level:
                myValue = string.Format(condition, nLv.ToString());
                break;
            case enRankTab.enRankTab_Strenth:
                myValue = string.Format(condition, userInfo.trophy.ToString());
                break;
            case enRankTab.enRankTab_RP:
                myValue = string.Format(condition, userInfo.giftPoint.ToString());
                break;
        }

        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        //获取服务器配置
        RankServCfg config = servCfgProxy.Cfg.Rank;
        var proxy = AppFacade.Instance.RetrieveProxy(RankProxy.NAME) as RankProxy;
        //获取我的排行
        MyRankData myData = proxy.GetMyRank(tab);

        string monsterName = string.Empty;

        // The guild name stays empty when the player has no guild.
        if (guildProxy.Info != null)
        {
            monsterName = guildProxy.Info.profile.name;
        }


        // With server rank data, the server rank and value replace the local values, and the
        // reward is looked up by tab and rank.
        if (myData != null)
        {
            nRank = myData.rank;
            // 实时更新积分
            myValue = string.Format(condition, myData.value);
            rewardList = config.GetReward(tab, nRank);
            nLastRank = myData.lastRank;
            //解决空白BUG
            m_myItemNull.gameObject.SetActive(false);
            myItem.gameObject.SetActive(true);
            // The row view is added and bound once, and later calls reuse the same component.
            PlayerRankItemView itemView = myItem.GetComponent<PlayerRankItemView>();
            if (itemView == null)
            {
                itemView = GoHelper.Add<PlayerRankItemView>(myItem);
                itemView.BindWidgets();
            }
            itemView.UserInfo = new BriefUserInfoVo();
            itemView.UserInfo.uid = userInfo.uid;
            itemView.TitleId = userInfo.title;
            itemView.UserName = userInfo.name;
            itemView.UserInfo.guildName = monsterName;
            itemView.UserID = userInfo.uid;
            itemView.AvatarID = userInfo.role;
            itemView.Rank = nRank;
            itemView.LastRank = nLastRank;
            itemView.Value = myValue;
            itemView.Country = userInfo.country;
            itemView.Level = userInfo.level;
            itemView.Reward = rewardList;
            itemView.InitView();
        }
        else
        {
            //未上榜
            m_myItemNull.gameObject.SetActive(true);
            PlayerRankItemView itemView = m_myItemNull.GetComponent<PlayerRankItemView>();
            if (itemView == null)
            {
                itemView = GoHelper.Add<PlayerRankItemView>(m_myItemNull);
                itemView.BindWidgets();
            }
            itemView.UserInfo = new BriefUserInfoVo();
            itemView.UserInfo.uid = userInfo.uid;
            itemView.TitleId = userInfo.title;
            itemView.UserName = userInfo.name;
            itemView.UserInfo.guildName = monsterName;
            itemView.UserID = userInfo.uid;
            itemView.AvatarID = userInfo.role;
            itemView.Rank = nRank;
            itemView.LastRank = nLastRank;
            itemView.Value = myValue;
            itemView.Country = userInfo.country;
            itemView.Level = userInfo.level;
            itemView.Reward = rewardList;
            itemView.InitView();
            //如果没上榜则隐藏
            myItem.gameObject.SetActive(false);
        }

        // 滑动容器
        var scrollContent = m_playerDynamicContent;
        if (scrollContent == null)
        {
            return;
        }

        //初始化ScrollDynamicContent
        scrollContent.initItemView = (nIndex, item) =>
        {
            if (nIndex < 0 || nIndex > list.Count)
            {
                Debug.Log("ScrollDynamicContent bug #1");
                return;
            }
            RankRoleVo rankk = list[nIndex];
            PlayerRankItemView itemView = item.GetComponent<PlayerRankItemView>();
            if (itemView == null)
            {
                itemView = GoHelper.Add<PlayerRankItemView>(item);
                itemView.BindWidgets();
            }

            // A missing profile is replaced by an empty one stored back into the list entry, so
            // the fields below read default values.
            if (rankk.profile == null)
            {
                rankk.profile = new BriefUserInfoVo();
            }
            itemView.UserInfo = rankk.profile;
            itemView.UserName = rankk.profile.name;
            itemView.UserID = rankk.profile.uid;
            itemView.AvatarID = rankk.profile.role;
            itemView.TitleId = rankk.profile.title;
            itemView.Value = string.Format(condition, rankk.value);
            itemView.Rank = rankk.rank;
            itemView.LastRank = rankk.lastRank;
            itemView.Country = rankk.profile.country;
            itemView.Level = rankk.profile.level;
            //获取奖励
            itemView.Reward = config.GetReward(tab, rankk.rank);
            //刷新界面
            itemView.InitView();
        };

        // Builds the rows now, then after a 0.1 delay scrolls to the top (1 is the top for
        // verticalNormalizedPosition) and builds them again at that position.
        scrollContent.Init(list.Count);
        Sequence move = DOTween.Sequence();
        move.AppendInterval(0.1f);
        move.OnComplete(() =>
        {
            var sr = m_playerContent.GetComponent<ScrollRect>();
            sr.verticalNormalizedPosition = 1;
            scrollContent.Init(list.Count);
        });
    }

    //公会排行榜
    public void CreateGuildItem(List<RankGuildVo> list, enRankTab tab)
    {
        // Recording the tab lets a later Active without Data request the guild list again.
        RankTab = tab;
        //玩家排行榜为false
        m_playerMy.gameObject.SetActive(false);
        // The player rows belong to the other tabs, so both stay hidden for the guild list.
        m_myItemNull.gameObject.SetActive(false);
        //在一开始请求RPC的时候是null，对数据进行处理
        if (list == null)
        {
            m_imgMask.gameObject.SetActive(false);
            m_guildMy.gameObject.SetActive(false);
            m_guildMyNull.gameObject.SetActive(false);
            m_waiting.gameObject.SetActive(true);
            m_playerContent.gameObject.SetActive(false);
            return;
        }
        else
        {
            m_imgMask.gameObject.SetActive(true);
            m_waiting.gameObject.SetActive(false);
            m_playerContent.gameObject.SetActive(true);
        }

        //联盟数据
        var userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        var guildProxy = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        // An empty profile stands in when the player has no guild, and the not-ranked branch still
        // reads its rank for the reward lookup.
        GuildInfoProfile guildProfile = new GuildInfoProfile();

        if (guildProxy.Info != null)
        {
            guildProfile = guildProxy.Info.profile;
        }

        int nRank = 0;

        int nLastRank = 0;
        List<RewardCfgVo> rewardList = null;
        var myItem = m_guildMy;

        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        //获取服务器配置
        RankServCfg config = servCfgProxy.Cfg.Rank;

        var proxy = AppFacade.Instance.RetrieveProxy(RankProxy.NAME) as RankProxy;
        //获取我的排行
        MyRankData myData = proxy.GetMyRank(tab);

        // The guild row is filled only when the server sent rank data and the player is in a
        // guild.
        if (myData != null && guildProxy.Info != null)
        {
            nRank = myData.rank;
            rewardList = config.GetReward(tab, nRank);
            nLastRank = myData.lastRank;
            //解决空白BUG
            m_myItemNull.gameObject.SetActive(false);
            myItem.gameObject.SetActive(true);
            GuildRankItemView itemView = myItem.GetComponent<GuildRankItemView>();
            if (itemView == null)
            {
                itemView = GoHelper.Add<GuildRankItemView>(myItem);
                itemView.BindWidgets();
            }
            // Filled from the player's own guild profile: the leader's details and the guild level
            // as the value. The guild's rank fills both Rank and LastRank and selects the reward.
            itemView.UserInfo = guildProfile.leaderProfile;
            itemView.role = guildProfile.leaderProfile.role;
            itemView.Rank = guildProfile.rank;
            itemView.LastRank = guildProfile.rank;
            itemView.Level = guildProfile.leaderProfile.level;
            itemView.Value = guildProfile.level.ToString();
            itemView.Reward = config.GetReward(tab, guildProfile.rank);
            itemView.InitNormalView();
        }
        else
        {
            //未上榜
            m_guildMyNull.gameObject.SetActive(true);
            GuildRankItemView itemView = m_guildMyNull.GetComponent<GuildRankItemView>();
            if (itemView == null)
            {
                itemView = GoHelper.Add<GuildRankItemView>(m_guildMyNull);
                itemView.BindWidgets();
            }

            string guildName = string.Empty;
            string guildLevel = string.Empty;
            if (guildProxy.Info != null)
            {
                guildName = guildProxy.Info.profile.name;
                guildLevel = guildProxy.Info.profile.level.ToString();
            }

            itemView.UserInfo = new BriefUserInfoVo();
            itemView.UserInfo.uid = userProxy.UserInfo.uid;
            itemView.UserInfo.name = userProxy.UserInfo.name;
            itemView.UserInfo.guildName = guildName;
            itemView.role = userProxy.UserInfo.role;
            itemView.Rank = 1;
            itemView.LastRank = 1;
            itemView.Level = userProxy.UserInfo.level;
            itemView.Value = guildLevel;
            itemView.Reward = config.GetReward(tab, guildProfile.rank);
            itemView.InitNullGuildView();
            myItem.gameObject.SetActive(false);
        }

        // 滑动容器
        var scrollContent = m_playerDynamicContent;
        if (scrollContent == null)
        {
            return;
        }

        //初始化ScrollDynamicContent
        scrollContent.initItemView = (nIndex, item) =>
        {
            if (nIndex < 0 || nIndex > list.Count)
            {
                Debug.Log("ScrollDynamicContent bug #1");
                return;
            }
            RankGuildVo rankk = list[nIndex];
            GuildRankItemView itemView = item.GetComponent<GuildRankItemView>();
            if (itemView == null)
            {
                itemView = GoHelper.Add<GuildRankItemView>(item);
                itemView.BindWidgets();
            }
            if (rankk.profile == null)
            {
                rankk.profile = new GuildInfoProfile();
            }
            itemView.UserInfo = rankk.profile.leaderProfile;
            // The guild's name is set on the leader profile so the row can show it next to the
            // leader.
            itemView.UserInfo.guildName = rankk.profile.name;
            itemView.role = rankk.profile.leaderProfile.role;
            itemView.Rank = rankk.rank;
            itemView.LastRank = rankk.lastRank;
            itemView.Level = rankk.profile.leaderProfile.level;
            // The value shown for a guild is its level, not a score.
            itemView.Value = rankk.profile.level.ToString();
            //获取奖励
            itemView.Reward = config.GetReward(tab, rankk.rank);
            //刷新界面
            itemView.InitNormalView();

        };

        // Same two-step build as the player list: once now and once after the 0.1 delay, with the
        // scroll reset to the top.
        scrollContent.Init(list.Count);
        Sequence move = DOTween.Sequence();
        move.AppendInterval(0.1f);
        move.OnComplete(() =>
        {
            var sr = m_playerContent.GetComponent<ScrollRect>();
            sr.verticalNormalizedPosition = 1;
            scrollContent.Init(list.Count);
        });
    }

    /// <summary>
    /// 设置查看规则按钮禁用状态
    /// </summary>
    /// <param name="tab"></param>
    private void SetBtnInfoActive(enRankTab tab)
    {
        // The guild tab shows the guild-name header and hides the info button and the reward
        // header; every other tab does the reverse.
        if (tab == enRankTab.enRankTab_Guild)
        {
            m_btnInfo.gameObject.SetActive(false);
            m_nodeReward.gameObject.SetActive(false);
            m_nodeGuildName.gameObject.SetActive(true);
        }
        else
        {
            m_btnInfo.gameObject.SetActive(true);
            m_nodeReward.gameObject.SetActive(true);
            m_nodeGuildName.gameObject.SetActive(false);
        }
    }
}

/// <summary>
/// Runs on "view_rank" and registers a RankMediator around the view carried in the notification
/// body.
/// </summary>
public class RankViewCommand : SimpleCommand
{
    public override void Execute(INotification noti)
    {
        Debug.Log("Command----->RankViewCommand.Execute()");
        // 获取界面节点
        var view = noti.Body as RankView;
        // 注册RankMediator
        AppFacade.Instance.RegisterMediator(new RankMediator(view));
    }
}


//----------------销毁界面
public class RankViewDestoryCommand : SimpleCommand
{
    /// <summary>
    /// Runs on "view_rank_destory" and removes the mediator registered under the name
    /// "RankMediator".
    /// </summary>
    public override void Execute(INotification noti)
    {
        Debug.Log("Command----->RankViewDestoryCommand.Execute()");
        // 移除Mediator
        AppFacade.Instance.RemoveMediator("RankMediator");
    }
}
