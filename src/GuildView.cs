/*
 * Guild screen that switches between a guild search/join panel and the player's own guild panel,
 * reading all data from GuildProxy fetched by name on each call. The constructor registers
 * GuildViewCommand under "command_guild", and Awake sends that notification with the view before
 * binding widgets by child name. ShowGuildJoinListPan, ShowGuildListPan and ShowGuildInfoPan each
 * toggle the same group of panels and rewire the shared create button. ActiveUpdate starts an
 * endless DOTween sequence that re-requests user info from the server about every two minutes.
 * Hide kills that sequence and closes the child guild windows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

#pragma warning disable 649
#pragma warning disable 414
public class GuildView : UIView
{
    /// <summary>
    /// All widget fields are filled by BindWidgets during Awake and stay null before that, so no
    /// Show method may run earlier.
    /// </summary>
    private Transform m_panTop;
    private Transform m_panGuildList;
    private InputField m_inputFieldSearch;

    private Transform m_panGuild;
    private Transform m_panBoardList;
    private ScrollDynamicContent m_memberContentDynamic;

    private Transform m_panZoom;
    private Transform m_panGuildInfo;
    private Text m_txtGuildName;
    private Text m_txtGuildNotice;

    private TextMeshProUGUI m_txtMemberNum;
    private TextMeshProUGUI m_txtTotalInvest;
    private Text m_txtTotalLv;
    private Button m_btnSetting;
    private TButton m_btnQuit;
    private TextMeshProUGUI m_txtBtnQuit;
    private TButton m_btnApply;
    private Image m_imgTaskTips;
    private Image m_imgApplyTips;
    private Image m_imgChatTips;
    private Image m_imgBoardTips;

    /// <summary>
    /// GuildBuildView component added at runtime onto node_scenes_big; it stays hidden until the
    /// invest button is pressed.
    /// </summary>
    private GuildBuildView m_buildView;

    /// <summary>
    /// Two list views live under node_none: m_rankJoinView on sv_rank_join and m_rankView on
    /// sv_rank. m_rankMeView is a single row showing the player's own guild profile.
    /// </summary>
    private GuildListView m_rankJoinView;
    private GuildListView m_rankView;
    private GuildListItemView m_rankMeView;
    private TButton m_btnCreate;
    private TextMeshProUGUI m_txtBtnCreate;

    /// <summary>
    /// Server time of the last SendUserInfo made by UpdateTime. It starts at 0, so the first tick
    /// sends at once whenever server time exceeds 120.
    /// </summary>
    private int m_preTime;

    /// <summary>
    /// Looping sequence that drives UpdateTime; it is null whenever polling is stopped.
    /// </summary>
    private Sequence m_seq;

    #region lifecycle
    /// <summary>
    /// The command must be registered here, because Awake sends "command_guild" and the command has
    /// to exist by then.
    /// </summary>
    public GuildView() : base(global::UIType.Normal, global::UIMode.DoNothing, global::UICollider.Normal)
    {
        UIName = "UI_Guild";
        UIPath = PathUtil.GetUIPath(UIName);
        AppFacade.Instance.RegisterCommand("command_guild", typeof(GuildViewCommand));
        
    }

    /// <summary>
    /// Hides both rank lists and the own-guild row, then asks the server for the guild list. The
    /// lists reappear only when UpdateGuildList or UpdateGuildJoinList set them active. The create
    /// button's listeners are cleared first, because ShowGuildInfoPan points the same button at
    /// OnClickBack.
    /// </summary>
    public void ShowGuildJoinListPan()
    {
        GuildProxy proxy = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        m_panTop.gameObject.SetActive(true);
        m_panGuildList.gameObject.SetActive(true);
        m_rankJoinView.gameObject.SetActive(false);
        m_rankView.gameObject.SetActive(false);
        m_rankMeView.gameObject.SetActive(false);
        m_panGuild.gameObject.SetActive(false);
        proxy.SendGuildList();
        UIHelper.SetText(m_txtBtnCreate, I18nCfg.GetI18n("txt_guild_create"));
        m_btnCreate.onClick.RemoveAllListeners();
        m_btnCreate.onClick.AddListener(OnClickCreate);
    }

    /// <summary>
    /// The row delegate keeps the list returned by this call, so later member changes show only
    /// after ShowMember is called again. Init must come after the delegate is assigned, since it
    /// builds rows from the delegate.
    /// </summary>
    public void ShowMember()
    {
        GuildProxy proxy = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        List<GuildMemberVo> items = proxy.GetMembers();
        m_memberContentDynamic.initItemView = delegate(int nIndex, Transform item)
        {
            // Guards against the scroll content asking for a row outside the list; such a row is
            // logged and left unchanged.
            if (nIndex < 0 || nIndex >= items.Count)
            {
                Debug.Log("ScrollDynamicContent bug #1");
                return;
            }

            // Rows are recycled, so the component is added and bound only the first time an object
            // is used; later calls just swap MemberInfo.
            GuildMemberItemSingleView member = item.gameObject.GetComponent<GuildMemberItemSingleView>();
            if (member == null)
            {
                member = item.gameObject.AddComponent<GuildMemberItemSingleView>();
                member.BindWidgets();
            }

            member.MemberInfo = items[nIndex];
            member.ShowInfo();
        };
        m_memberContentDynamic.Init(items.Count);
    }

    public void ShowGuildInfoPan()
    {
        GuildProxy proxy = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        GuildInfoProfile info = proxy.Info.profile;
        // The member cap defaults to the profile's maxPopulation. When headquarters build info
        // exists, the cap comes from server config for that building level instead. For example,
        // population 12 with a config max_member of 30 shows "12/30".
        BuildInfo buildInfo = proxy.GetBuildInfo((int)enBuildType.Total);
        int maxMember = info.maxPopulation;
        if (buildInfo != null)
        {
            ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
            maxMember = servCfgProxy.Cfg.guild.building.GetTotalInfo(buildInfo.level).max_member;
        }
        m_panTop.gameObject.SetActive(true);
        m_panGuildList.gameObject.SetActive(false);
        m_rankJoinView.gameObject.SetActive(false);
        m_rankView.gameObject.SetActive(false);
        m_panGuild.gameObject.SetActive(true);
        m_rankMeView.gameObject.SetActive(true);

        m_buildView.ShowInfo();

        // Role gates: leader and coleader see the notice-setting and apply buttons, and all other
        // roles have them hidden.
        m_btnSetting.gameObject.SetActive(GuildUtil.CanModifyNotice(proxy.UserInfoResult.role));
        m_btnApply.gameObject.SetActive(GuildUtil.CanApproveJoin(proxy.UserInfoResult.role));
        // The apply dot and the board dot both follow HasApplyList, so the closed board menu still
        // shows that applications are waiting.
        m_imgApplyTips.gameObject.SetActive(proxy.HasApplyList());
        m_imgBoardTips.gameObject.SetActive(proxy.HasApplyList());
        UIHelper.SetText(m_txtTotalInvest, proxy.GetAllBuildInvestCoin().ToString());
        m_rankMeView.Info = info;
        m_rankMeView.ShowInfo();
        UIHelper.SetText(m_txtGuildName, info.name);
        UIHelper.SetText(m_txtMemberNum, string.Format("{0}/{1}", info.population, maxMember));

        // On this panel the create button turns into a back button, and OnClickBack simply redraws
        // this panel.
        UIHelper.SetText(m_txtBtnCreate, I18nCfg.GetI18n("txt_guild_back_guild"));
        m_btnCreate.onClick.RemoveAllListeners();
        m_btnCreate.onClick.AddListener(OnClickBack);

        // Listeners are cleared before one is added, so the button never calls both handlers. The
        // leader gets dissolve and everyone else gets exit.
        m_btnQuit.onClick.RemoveAllListeners();
        if (proxy.UserInfoResult.role == GuildConst.Leader)
        {
            UIHelper.SetText(m_txtBtnQuit, I18nCfg.GetI18n("txt_guild_dissolve"));
            m_btnQuit.onClick.AddListener(OnClickDismiss);
        }
        else
        {
            UIHelper.SetText(m_txtBtnQuit, I18nCfg.GetI18n("txt_guild_exit"));
            m_btnQuit.onClick.AddListener(OnClickQuit);
        }

        // The introduction is wrapped as a LanguageVo with three empty fields. An empty
        // introduction is replaced by the localized placeholder text.
        LanguageVo noticeLan = new LanguageVo(info.introduction,string.Empty,string.Empty,string.Empty);
        if (info.introduction.Length == 0)
        {
            noticeLan = I18nCfg.GetI18n("txt_guild_notice");
        }    
        SetGuildNotice(noticeLan);
    }

    /// <summary>
    /// Leaves m_rankMeView and the join list untouched apart from hiding the join list. The rank
    /// list is made visible by UpdateGuildList.
    /// </summary>
    public void ShowGuildListPan(List<GuildInfoProfile> list)
    {
        m_panTop.gameObject.SetActive(true);
        m_panGuild.gameObject.SetActive(false);
        m_panGuildList.gameObject.SetActive(true);
        m_rankJoinView.gameObject.SetActive(false);

        UpdateGuildList(list);
    }

    public void ShowBuildUpgradeEff(int typeId)
    {
        m_buildView.ShowEffect(typeId);
    }

    /// <summary>
    /// Activating the view here is what makes the list visible after the panel methods hid it.
    /// </summary>
    public void UpdateGuildList(List<GuildInfoProfile> list)
    {
        m_rankView.gameObject.SetActive(true);
        m_rankView.ShowRankList(list);
    }

    public void UpdateGuildJoinList(List<GuildInfoProfile> list)
    {
        m_rankJoinView.gameObject.SetActive(true);
        m_rankJoinView.ShowRankList(list);
    }

    public void SetGuildNotice(LanguageVo lan)
    {
        UIHelper.SetText(m_txtGuildNotice,lan);
    }

    public void SetGuildChatTipsActive(bool isActive)
    {
    }

    public void SetTaskTipsActive(bool isActive)
    {
        m_imgTaskTips.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// The sequence is built only once; later calls do nothing while m_seq exists. SetLoops(-1)
    /// keeps it looping until Hide kills it.
    /// </summary>
    public void ActiveUpdate()
    {
        if (m_seq == null)
        {
            m_seq = DOTween.Sequence();
            m_seq.SetLoops(-1);
            m_seq.OnUpdate(() =>
            {
                UpdateTime();
            });            
        }
    }
    #endregion

    #region event
    private void OnClickSearch()
    {
        string guildName = m_inputFieldSearch.text;
        GuildProxy proxy = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        // An empty search text shows a red tip and sends no request.
        if (guildName.Length == 0)
        {
            TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_guild_name_empty"),0f);
            return;
        }

        proxy.SendSearchByName(guildName);
    }

    private void OnClickCreate()
    {
        UIMgr.Instance.Show<GuildCreateView>();
    }

    private void OnClickBack()
    {
        ShowGuildInfoPan();
    }

    /// <summary>
    /// Expands the building view to scale 1 at y -325 over 0.4 seconds and shows the zoom button
    /// that reverses it.
    /// </summary>
    private void OnClickInvest()
    {
        
        m_buildView.gameObject.SetActive(true);
        m_buildView.ShowInfo();
        m_panZoom.gameObject.SetActive(true);
        RectTransform rectTran = m_buildView.GetComponent<RectTransform>();
        rectTran.DOScale(1.0f, 0.4f);
        rectTran.DOLocalMoveY(-325, 0.4f);
    }

    /// <summary>
    /// Reverses OnClickInvest: the view shrinks to scale 0.6 at y -159 over 0.3 seconds and the
    /// zoom button is hidden.
    /// </summary>
    private void OnClickZoom()
    {

        m_buildView.gameObject.SetActive(false);
        m_buildView.ShowInfo();
        m_panZoom.gameObject.SetActive(false);
        RectTransform rectTran = m_buildView.GetComponent<RectTransform>();
        rectTran.DOScale(0.6f, 0.3f);
        rectTran.DOLocalMoveY(-159, 0.3f);
    }

    private void OnClickSettting()
    {
        UIMgr.Instance.Show<GuildBulletinView>();
    }

    /// <summary>
    /// Opens chat on the guild tab and clears the chat dot.
    /// </summary>
    private void OnClickChat()
    {
        UIMgr.Instance.Show<ChatView>(enChatTab.Guild);
        SetGuildChatTipsActive(false);
    }

    /// <summary>
    /// Each board-menu action opens its view and then closes the board menu.
    /// </summary>
    private void OnClickMember()
    {
        UIMgr.Instance.Show<GuildMemberView>();
        m_panBoardList.gameObject.SetActive(false);
    }

    private void OnClickList()
    {
        GuildProxy proxy = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        proxy.SendGuildList();
        m_panBoardList.gameObject.SetActive(false);
    }

    /// <summary>
    /// The proxy fetched here is not used; the apply window is opened directly.
    /// </summary>
    private void OnClickApply()
    {
        GuildProxy proxy = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        UIMgr.Instance.Show<GuildApplyView>();
        m_panBoardList.gameObject.SetActive(false);
    }

    private void OnClickQuit()
    {
        UIMgr.Instance.Show<GuildExitView>();
        m_panBoardList.gameObject.SetActive(false);
    }

    private void OnClickDismiss()
    {
        UIMgr.Instance.Show<GuildDisbandView>();
        m_panBoardList.gameObject.SetActive(false);
    }

    /// <summary>
    /// Example: with m_preTime 1000 and server time 1121, the difference of 121 exceeds 120, so
    /// user info is requested and m_preTime becomes 1121.
    /// </summary>
    private void UpdateTime()
    {

        if (TJTimeMgr.Instance.GetServerTime() - m_preTime > 2 * 60)
        {
            m_preTime = TJTimeMgr.Instance.GetServerTime();

            GuildProxy proxy = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
            proxy.SendUserInfo();
        }
    }

    #endregion
    #region private
    static UnityAction onClickHeadImg;
    /// <summary>
    /// The view is handed to the command before base.Awake and BindWidgets run, so widget fields
    /// are still null during that notification.
    /// </summary>
    public override void Awake(GameObject go)
    {
        AppFacade.Instance.SendNotification("command_guild",this);

        base.Awake(go);

        go.AddComponent<ScreenSafeAreaAdapter>();

        BindWidgets();
    }

    private void BindWidgets()
    {
        m_panTop = GoHelper.Get<Transform>(transform, "node_top");
        m_panGuildList = GoHelper.Get<Transform>(transform, "node_none");

        m_panGuild = GoHelper.Get<Transform>(transform, "node_guild");
        m_memberContentDynamic = GoHelper.Get<ScrollDynamicContent>(transform, "content_member");
        // Starts the member list empty until ShowMember supplies the count and row delegate.
        m_memberContentDynamic.Init(0);

        m_panBoardList = GoHelper.Get<Transform>(transform, "node_board_list");

        m_panGuildInfo = GoHelper.Get<Transform>(m_panGuild, "img_bg_2");
        m_txtGuildName = GoHelper.Get<Text>(m_panGuild, "txt_guild_name");
        m_txtGuildNotice = GoHelper.Get<Text>(m_panGuild, "txt_notice_content");
        m_txtMemberNum = GoHelper.Get<TextMeshProUGUI>(m_panGuild, "txt_member_num");
        m_txtTotalInvest = GoHelper.Get<TextMeshProUGUI>(m_panGuild, "txt_all_board_num");
        m_txtTotalLv = GoHelper.Get<Text>(m_panGuild, "txt_lv_num");

        m_btnSetting = GoHelper.Get<TButton>(m_panGuild, "btn_notice_set");

        TButton btnMember = GoHelper.Get<TButton>(m_panBoardList, "btn_member_board");
        TButton btnList = GoHelper.Get<TButton>(m_panBoardList, "btn_guild_list");
        TButton btnQuit = GoHelper.Get<TButton>(m_panBoardList, "btn_quit_board");
        m_btnApply = GoHelper.Get<TButton>(m_panBoardList, "btn_apply");
        m_imgApplyTips = GoHelper.Get<Image>(m_btnApply, "img_tips");
        m_btnQuit = GoHelper.Get<TButton>(m_panBoardList, "btn_exit");
        // The quit label is read from the button's own object, not from a child.
        m_txtBtnQuit = m_btnQuit.GetComponent<TextMeshProUGUI>();

        m_btnSetting.onClick.AddListener(OnClickSettting);
        btnMember.onClick.AddListener(OnClickMember);
        btnList.onClick.AddListener(OnClickList);
        m_btnApply.onClick.AddListener(OnClickApply);
        // The board menu starts hidden; btn_board opens it, and each menu action or btn_quit_board
        // closes it.
        m_panBoardList.gameObject.SetActive(false);

        // btn_quit_board only closes the menu; leaving or dissolving the guild goes through
        // m_btnQuit (btn_exit), which ShowGuildInfoPan wires.
        btnQuit.onClick.AddListener(delegate
        {
            m_panBoardList.gameObject.SetActive(false);
        });

        TButton btnTask = GoHelper.Get<TButton>(transform, "btn_task");
        m_imgTaskTips = GoHelper.Get<Image>(btnTask.transform, "img_tips");
        m_imgTaskTips.gameObject.SetActive(false);
        btnTask.onClick.AddListener(delegate
        {
            UIMgr.Instance.Show<GuildTaskView>();
        });

        TButton btnChat = GoHelper.Get<TButton>(transform, "btn_chat");
        btnChat.onClick.AddListener(OnClickChat);
        m_imgChatTips = GoHelper.Get<Image>(btnChat, "img_tips");

        TButton btnBoard = GoHelper.Get<TButton>(transform, "btn_board");
        btnBoard.onClick.AddListener(delegate
        {
            m_panBoardList.gameObject.SetActive(true);
        });
        m_imgBoardTips = GoHelper.Get<Image>(btnBoard, "img_tips");

        TButton btnInvest = GoHelper.Get<TButton>(transform, "btn_invest");
        btnInvest.onClick.AddListener(OnClickInvest);

        Transform panBuild = GoHelper.Get<Transform>(m_panGuild, "node_scenes_big");
        m_panZoom = GoHelper.Get<Transform>(transform, "btn_zoom");
        TButton btnZoom = GoHelper.Get<TButton>(m_panZoom, "btn_back");
        // Listeners are cleared before the one handler is added, so the zoom button reverses the
        // expansion only once per click.
        btnZoom.onClick.RemoveAllListeners();
        btnZoom.onClick.AddListener(OnClickZoom);
        m_panZoom.gameObject.SetActive(false);

        m_buildView = panBuild.gameObject.AddComponent<GuildBuildView>();
        m_buildView.gameObject.SetActive(false);

        // The join list and the rank list are separate GuildListView components on two scroll
        // views under the search panel.
        Transform trans = GoHelper.Get<Transform>(m_panGuildList, "sv_rank_join");
        m_rankJoinView = trans.gameObject.AddComponent<GuildListView>();
        trans = GoHelper.Get<Transform>(m_panGuildList, "sv_rank");
        m_rankView = trans.gameObject.AddComponent<GuildListView>();

        trans = GoHelper.Get<Transform>(m_panGuildList, "img_rank_guild_me");
        m_rankMeView = trans.gameObject.AddComponent<GuildListItemView>();
        // The own-guild row is bound here once, and ShowGuildInfoPan later fills it through Info
        // and ShowInfo.
        m_rankMeView.BindWidgets();

        m_inputFieldSearch = GoHelper.Get<InputField>(m_panGuildList, "InputField");

        m_btnCreate = GoHelper.Get<TButton>(transform, "btn_create");
        m_txtBtnCreate = GoHelper.Get<TextMeshProUGUI>(m_btnCreate,"txt_create"); 

        TButton btnFind = GoHelper.Get<TButton>(transform, "btn_find");
        btnFind.onClick.AddListener(OnClickSearch);
    }

    /// <summary>
    /// Each activation requests fresh user info from the server, then sends "view_guild_init_view"
    /// with no body.
    /// </summary>
    public override void Active()
    {
        base.Active();
        GuildProxy proxy = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        proxy.SendUserInfo();
        AppFacade.Instance.SendNotification("view_guild_init_view");
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    /// <summary>
    /// Closes the six child guild windows with the screen. Kill(false) stops the sequence without
    /// completing it, and nulling m_seq lets a later ActiveUpdate build a new one.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        UIMgr.Instance.Close<GuildApplyView>();
        UIMgr.Instance.Close<GuildBuildInfoView>();
        UIMgr.Instance.Close<GuildDisbandView>();
        UIMgr.Instance.Close<GuildBulletinView>();
        UIMgr.Instance.Close<GuildExitView>();
        UIMgr.Instance.Close<GuildMemberView>();
        if (m_seq != null)
        {
            m_seq.Kill(false);
            m_seq = null;
        }
    }
    #endregion
}

#pragma warning restore 414
#pragma warning restore 649
