/*
 * Runs the in-game table screen: it finds its widgets, turns button clicks into AppFacade
 * notifications, and shows state pushed in by other code (player info, multiplier, auto-play,
 * battery and network). The constructor registers the open and close commands. Awake binds widgets
 * and then sends the open command. Active switches the game state, replaces the hall UI and starts
 * a looping DOTween sequence whose update callback drives the frame-throttled action queue in
 * Update. Hide stops that sequence, empties the queue, destroys the lazily built robot and prop
 * tip areas, and sends the close command. Seat-specific work for other players is passed to
 * PlayMediator.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;
using Beebyte.Obfuscator;
using TMPro;
using DG.Tweening;

[SkipRename]
public class CommonTableView : UIView
{
    #region 数值

    /// <summary>
    /// Four Wi-Fi bar images filled by BindTopWidgets; index 0 is bar 1, and OnNetworkSignalChange
    /// switches them on up to the computed level.
    /// </summary>
    private List<UnityEngine.UI.Image> m_wifiNodes = new List<UnityEngine.UI.Image>();
    /// <summary>
    /// Four cellular bar images; same layout and use as the Wi-Fi list.
    /// </summary>
    private List<UnityEngine.UI.Image> m_signalNodes = new List<UnityEngine.UI.Image>();
    /// <summary>
    /// FIFO queue read by Update. The head is removed once it reports isOver, and the next entry is
    /// started on that same tick.
    /// </summary>
    private List<ActionCallBack> m_actions = new List<ActionCallBack>();
    #endregion

    #region 声明组件
    private Transform m_exit;
    private TButton treasureBtn;
    private Image treasureImg;
    private Transform m_robotTransform;
    private Button btnAutoPlayAgain;
    private Image btnAutoPlayAgainImg;
    private TextMeshProUGUI autoGameNextTex;

    /// <summary>机器人相关按钮</summary>
    private Transform m_roboting;
    private Transform m_txtRoboting;
    private Transform m_robot;
    private Transform m_txtRobot;

    private TButton m_settingBtn;
    private TButton m_stickerBtn;
    private TextMeshProUGUI m_bet;
    private TextMeshProUGUI m_betDes;
    private Text m_name;
    private CircleImage m_avatar;
    private SkeletonGraphic m_skeleton;
    /// <summary>
    /// Set the first time the entry animation plays, so it plays once per table. ClearTableCards
    /// and OnClick_Exit reset it.
    /// </summary>
    private bool m_hasShowEntryEff = false;
    private Transform m_revengeEff;
    private TextMeshProUGUI m_coin;
    private Transform m_waiting;
    /// <summary>
    /// The coin effect instance currently on screen. ShowCoinEff destroys it before creating a new
    /// one and again when its timer ends.
    /// </summary>
    private Transform m_coinEff;
    /// <summary>
    /// The 5-second destroy timer for the coin effect. It is killed before each new effect so an
    /// older timer cannot remove the newer effect.
    /// </summary>
    private Sequence m_seq2;

    /// <summary>
    /// Backing field for the lazy robotTipArea property. It is null until first access and is reset
    /// to null in Hide.
    /// </summary>
    private RobotTipArea _robotTipArea;
    private PropTipArea _propTipArea;

    private TextMeshProUGUI m_txtRate;

    private Transform m_wifiNode;
    private Transform m_signalNode;
    private Image m_battery;

    private Transform m_lastOneWarning;

    ///<summary>玩家列表管理器</summary>
    private B2TableMgr m_tableMgr;
    ///<summary>桌子背景</summary>
    private Image m_imgBg;

    private Transform m_nodeSysNotice;

    /// <summary>
    /// 私人房邀请提示按钮
    /// </summary>
    private TButton m_btnInviteNotice;

    private Image m_imgTask;
    private TextMeshProUGUI m_txtBetTask;
    private TextMeshProUGUI m_txtTitleTask;
    private TextMeshProUGUI m_txtContentTask;
    private Image m_imgTaskCheck;
    private TextMeshProUGUI m_txtCount;

    private Transform m_imgCurrBet;
    private Animator m_aniBet;
    private SkeletonGraphic m_skeBet;
    private TextMeshProUGUI m_txtCurrMultiple;

    private TButton m_btnRecord;
    /// <summary>
    /// The looping sequence that calls Update. It is created in Active and killed and nulled in
    /// ClearAllAction.
    /// </summary>
    private Sequence m_seq;
    private SkillIconItem[] skillItemAry;
    private GameObject m_canvs;
    #endregion
    /// <summary>
    /// Registers the open and close commands when the view is constructed, before any prefab
    /// exists, so the notifications sent from Awake and Hide have handlers. The table manager is
    /// cached here for the room-type and table-state checks.
    /// </summary>
    public CommonTableView() : base(UIType.Normal, UIMode.HideOther, UICollider.None)
    {
        UIName = "UI_CommonTable";
        UIPath = PathUtil.GetGameUIPath(UIName);
        AppFacade.Instance.RegisterCommand("COMMAND_COMMON_TABLE_OPEN", typeof(CommonTableViewOpenCommand));
        AppFacade.Instance.RegisterCommand("COMMAND_COMMON_TABLE_CLOSE", typeof(CommonTableViewCloseCommand));

        m_tableMgr = MgrHelper.Table;
    }

    #region 重载函数
    public override void Awake(GameObject go)
    {
        base.Awake(go);
        // Adds the safe-area adapter to the root object. BindWidgets runs before the open
        // notification is sent, so command handlers can use the bound fields.
        go.AddComponent<ScreenSafeAreaAdapter>();
        BindWidgets();

        AppFacade.Instance.SendNotification("COMMAND_COMMON_TABLE_OPEN", this);
    }
    public override void Active()
    {
        base.Active();
        // Switches the global state to Game before the hall view is closed and PlayView is shown.
        MgrHelper.Game.State = enGameState.Game; //切换模式
        Debug.LogFormat("------- 清理大厅UI...");

        SingletonMonoBehaviour<UIMgr>.Instance.Close<HallView>();

        SingletonMonoBehaviour<UIMgr>.Instance.ClearCache();

        SingletonMonoBehaviour<UIMgr>.Instance.Show<PlayView>();

        m_revengeEff.gameObject.SetActive(false); // 默认隐藏复仇
        SetTaskInfoActive(false);
        // The first access to propTipArea here loads and initializes the prop panel prefab, so the
        // SetFunctionBtn calls below have its buttons.
        propTipArea.Hide();

        // These three calls only gray the prop panel buttons' backgrounds; they do not change
        // whether the buttons can be clicked.
        SetFunctionBtn(enB2TableFunTab.enRecordCard, false);
        SetFunctionBtn(enB2TableFunTab.enHistoryRecord, false);
        SetFunctionBtn(enB2TableFunTab.enHighAIAuto, false);

        // SetMultiple always makes the multiplier panel visible, which undoes the hide done at the
        // end of BindWidgets. With 1 the animator stays off.
        SetMultiple(1);

        UpdateRevengeEff();

        var mProxy = (SettingProxy)AppFacade.Instance.RetrieveProxy(SettingProxy.NAME);

        //是否开启自动下局开始按钮
        TableType tableType = MgrHelper.Table.GetTableType();
        RefreshUIAutoNextGame();

        // The hand-record button is hidden by default. It is shown only in a personal room whose
        // room type the proxy reports as a score room.
        m_btnRecord.gameObject.SetActive(false);
        //积分房，需要显示战绩按钮
        if (tableType == TableType.PersonaRoom)
        {
            var proxy = (PersonalTableProxy)AppFacade.Instance.RetrieveProxy(PersonalTableProxy.NAME);
            if (proxy.isScoerRoom(proxy.GetRoomType()))
            {
                m_btnRecord.gameObject.SetActive(true);
            }

        }
        // The auto-next-game toggle can be clicked only in classic rooms. Every other table type
        // gets the gray material and a non-interactable button.
        if (tableType == TableType.ClassicRoom)
        {
            //预约按钮地方
            btnAutoPlayAgainImg.material = null;
            btnAutoPlayAgain.interactable = true;

        }
        else
        {
            btnAutoPlayAgainImg.material = PathUtil.GetGrayMaterial();
            btnAutoPlayAgain.interactable = false;
        }

        // An infinitely restarting sequence used only for its OnUpdate callback, which runs this
        // view's Update each tick. ClearAllAction kills it, and after that nothing drives the
        // action queue until Active runs again.
        m_seq = DOTween.Sequence();
        m_seq.SetLoops(-1, LoopType.Restart);
        m_seq.OnUpdate(() =>
        {
            this.Update();
        });
        this.AddToCacheSequenceList(m_seq);

        AppFacade.Instance.SendNotification("VIEW_BT_TABLE_INIT_VIEW");

        //进入到桌子界面清一把内存
        MemoryHelper.ClearMemory();
    }

    public override void Refresh()
    {
        base.Refresh();
    }
    public override void Hide()
    {
        base.Hide();

        // ClearData resets the multiplier display, kills the update sequence and drops queued
        // actions. This happens before the UI is destroyed.
        ClearData();

        SingletonMonoBehaviour<UIMgr>.Instance.DestroyUI(this);

        // The tip areas live under the popup root, not under this view, so they are destroyed here
        // explicitly. Setting them to null makes the property getters rebuild them on next use.
        if (robotTipArea != null)
        {
            robotTipArea.Destroy();
            robotTipArea = null;
        }

        if (propTipArea != null)
        {
            propTipArea.Destroy();
            propTipArea = null;
        }

        MemoryHelper.ClearMemory();
        AppFacade.Instance.SendNotification("COMMAND_COMMON_TABLE_CLOSE", this);
    }

    public void ClearData()
    {
        SetMultiple(1);
        ClearAllAction();
    }

    /// <summary>
    /// Works on even frames only. When the head action reports isOver it is dropped, and the new
    /// head is started if it is not already active. A head that is not over is started here only
    /// when it is the only queued entry, is inactive and has type AllMove; otherwise it waits for
    /// its predecessor to finish. Example: queue [A over, B inactive] removes A and invokes B on
    /// the same tick.
    /// </summary>
    public override void Update()
    {
        if (Time.frameCount % 2 != 0)
        {
            return;
        }
        if (m_actions.Count == 0)
        {
            return;
        }
        var action = m_actions[0];
        if (action.isOver)
        {
            m_actions.RemoveAt(0);
            if (m_actions.Count > 0 && !m_actions[0].isActive)
            {
                action = m_actions[0];
                action.isActive = true;
                action.action();
            }

        }
        else
        {
            if (m_actions.Count == 1 && !action.isActive && action.actionType == ActionType.AllMove)
            {
                action.action();
                action.isActive = true;
            }
        }
    }
    #endregion


    #region 接口函数

    /// <summary>
    /// Appends to the queue without starting the action; Update decides when it runs.
    /// </summary>
    public void AddAction(ActionCallBack callback)
    {
        m_actions.Add(callback);
    }

    /// <summary>
    /// Drops all queued actions without invoking them.
    /// </summary>
    public void ClearAction()
    {
        m_actions.Clear();
    }
    #endregion

    #region 内部方法
    private void BindWidgets()
    {
        m_imgBg = GoHelper.Get<UnityEngine.UI.Image>(transform, "img_bg_game", false); //桌子背景
        var btnBg = m_imgBg.GetComponent<Button>();
        // The background and operation buttons get listeners with empty bodies.
        btnBg.onClick.AddListener(() =>
        {
        });

        Button btnOpration = GoHelper.Get<Button>(transform, "table_operation", false);
        btnOpration.onClick.AddListener(() =>
        {

        });
        m_lastOneWarning = GoHelper.Find<Transform>(transform, "eff_lastone_warning");
        m_lastOneWarning.gameObject.SetActive(false);

        m_bet = GoHelper.Get<TextMeshProUGUI>(transform, "txt_odds", false);
        m_betDes = GoHelper.Get<TextMeshProUGUI>(transform, "txt_odds_1", false);
        m_txtRate = GoHelper.Get<TextMeshProUGUI>(transform, "txt_current", false);

        // 托管按钮
        TButton robotBtn = GoHelper.Get<TButton>(transform, "content_robot", false);
        // Toggles auto-play. The button's animator is first returned to its "Normal" state, then
        // GameCacheData.IsOpenAutoPlay chooses between the stop and start notifications.
        robotBtn.onClick.AddListener(() =>
        {
            //停止按钮闪烁
            var robotTrans = robotBtn.GetComponent<Animator>();
            if (robotTrans != null)
            {
                robotTrans.Play("Normal");
            }

            if (GameCacheData.IsOpenAutoPlay) // 关闭自动打牌
            {
                AppFacade.Instance.SendNotification("VIEW_B2_TABLE_STOP_AUTO_PLAY");
            }
            else // 托管中
            {
                var proxy = (CommonTableProxy)AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME);
                // This path only sets the high-level AI flag to true and never clears it.
                // StartAutoPlay later forwards the flag in the AUTO_HIGH notification.
                if (proxy.me.highLevelAiAuto)
                {
                    GameCacheData.IsUseHighLevelAI = true;
                }
                AppFacade.Instance.SendNotification("VIEW_B2_TABLE_START_AUTO_PLAY");
            }
        });
        m_robotTransform = GoHelper.Get<Transform>(transform, "content_robot", false);
        m_robot = GoHelper.Get<Transform>(m_robotTransform, "btn_robot", false);
        m_txtRobot = GoHelper.Get<Transform>(m_robot, "txt_robot", false);
        m_roboting = GoHelper.Get<Transform>(m_robotTransform, "btn_roboting", false);
        m_txtRoboting = GoHelper.Get<Transform>(m_roboting, "txt_roboting", false);


        //下局自动开始按钮
        var content_auto_again = GoHelper.Get<Transform>(transform, "content_auto_again", false);
        autoGameNextTex = (content_auto_again.Find("btn_setting/txt_set")).GetComponent<TextMeshProUGUI>();
        btnAutoPlayAgain = content_auto_again.GetComponent<TButton>();
        // Sends the negation of the stored autoNextGame value. The label is not changed here;
        // RefreshUIAutoNextGame reads the same field to set it.
        btnAutoPlayAgain.onClick.AddListener(() =>
        {
            UserProxy mUserProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            bool autoStart = mUserProxy.UserInfo.autoNextGame;
            AppFacade.Instance.SendNotification("VIEW_SETTING_UPATE_AUTO_NEXT_GAME", !autoStart);

        });
        btnAutoPlayAgainImg = (content_auto_again.Find("btn_setting/img_bg")).GetComponent<Image>();

        // 贴纸 
        m_stickerBtn = GoHelper.Get<TButton>(transform, "btn_sticker", false);
        m_stickerBtn.onClick.AddListener(OnClick_Sticker);

        // 道具 
        var btnProps = GoHelper.Get<TButton>(transform, "btn_props", false);
        // The props button toggles the lazily created prop panel using its own isActive state.
        btnProps.onClick.AddListener(() =>
        {
            if (propTipArea.isActive())
            {
                propTipArea.Hide();
            }
            else
            {
                propTipArea.Show();
            }
        });

        m_canvs = GameObject.Find("PopupRoot");


        treasureImg = GoHelper.Get<Image>(transform, "img_treasure", false);
        // Adds a TButton if the treasure image has none, so the listener below always has a
        // target.
        treasureBtn = treasureImg.transform.GetComponent<TButton>();
        if (treasureBtn == null)
        {
            treasureBtn = treasureImg.gameObject.AddComponent<TButton>();
        }
        treasureBtn.onClick.AddListener(() =>
        {
            AppFacade.Instance.SendNotification("VIEW_B2_TABLE_CLICK_TREASURE");
        });
        // Starts with the treasure image hidden. SetMyUserInfo later calls SetTreasureFlag with
        // the player's treasure list, which shows it.
        SetTreasureFlag(null, true);
        // 玩家信息
        var playInfoTransform = GoHelper.Get<Transform>(transform, "pan_info_me", false);
        m_name = GoHelper.Get<Text>(playInfoTransform, "txt_name_me", false);
        var avatarTransform = GoHelper.Get<Transform>(playInfoTransform, "img_bg_avatar", false);
        m_avatar = GoHelper.Get<CircleImage>(avatarTransform, "img_avatar", false);

        m_skeleton = GoHelper.Get<SkeletonGraphic>(transform, "anim_go_in", false);
        m_skeleton.raycastTarget = false;

        m_revengeEff = GoHelper.Get<Transform>(avatarTransform, "img_revenge_fx", false);
        m_revengeEff.gameObject.SetActive(false);

        var avatarBt = avatarTransform.gameObject.GetComponent<TButton>();
        avatarBt.onClick.AddListener(() =>
        {
            AppFacade.Instance.SendNotification("VIEW_B2_TABLE_ME_INFO");
        });

        m_coin = GoHelper.Get<TextMeshProUGUI>(playInfoTransform, "txt_coin", false);
        // Adds a ScrollNum component to the coin text object.
        m_coin.gameObject.AddComponent<ScrollNum>();

        // 获取参与牌局 技能
        Transform skillInfo = playInfoTransform.Find("img_bg_me/skill_info");
        // Three skill slots found by the names skill_01 to skill_03. Each starts hidden, and
        // SetMyUserInfo fills them in order.
        skillItemAry = new SkillIconItem[3];
        Transform grid = skillInfo.Find("grid");
        for (int i = 0; i < skillItemAry.Length; i++)
        {
            Transform itemTrans = grid.Find(string.Format("skill_0{0}", i + 1));
            var item = new SkillIconItem(itemTrans);
            item.JustHide();
            skillItemAry[i] = item;
        }

        /// <summary>
        /// 等等其他玩家的加入
        /// </summary>
        m_waiting = GoHelper.Get<Transform>(transform, "pan_waiting", false);

        // 退出
        m_exit = GoHelper.Get<Transform>(transform, "content_back", false);
        var exitButton = m_exit.gameObject.GetComponent<TButton>();
        exitButton.onClick.AddListener(OnClick_Exit);

        // 邀请
        m_btnInviteNotice = GoHelper.Get<TButton>(transform, "btn_invteNotice", false);
        SetNoticeActive(false);
        // Opens the invite list with a callback that hides this notice button once the proxy's
        // InviteMessages list is empty.
        m_btnInviteNotice.onClick.AddListener(() =>
        {
            PersonalTableProxy proxy = (PersonalTableProxy)AppFacade.Instance.RetrieveProxy(PersonalTableProxy.NAME);
            var back = new InviteMessageCallBack();
            back.action = () =>
            {
                if (proxy.InviteMessages.Count <= 0)
                {
                    SetNoticeActive(false);
                }
            };
            SingletonMonoBehaviour<UIMgr>.Instance.Show<InviteMessageView>(back);
        });

        // 任务
        m_imgTask = GoHelper.Get<Image>(transform, "img_bg_task", false);
        m_imgTaskCheck = GoHelper.Get<Image>(m_imgTask, "img_check");
        m_txtTitleTask = GoHelper.Get<TextMeshProUGUI>(m_imgTask, "txt_task_title");
        m_txtBetTask = GoHelper.Get<TextMeshProUGUI>(m_imgTask, "txt_current_num");
        m_txtContentTask = GoHelper.Get<TextMeshProUGUI>(m_imgTask, "txt_task_content");
        m_txtCount = GoHelper.Get<TextMeshProUGUI>(m_imgTask, "txt_count");

        // 当前番数
        m_imgCurrBet = GoHelper.Get<Transform>(transform, "img_bg_current", false);
        m_aniBet = m_imgCurrBet.GetComponent<Animator>();
        // The multiplier animator and fire skeleton start off. SetMultiple enables both when the
        // multiple is above 1.
        m_aniBet.enabled = false;
        m_skeBet = GoHelper.Get<SkeletonGraphic>(m_imgCurrBet, "img_fire", false);
        m_skeBet.transform.gameObject.SetActive(false);
        m_txtCurrMultiple = GoHelper.Get<TextMeshProUGUI>(m_imgCurrBet, "txt_current", false);
        var legendBt = GoHelper.Get<TButton>(m_imgCurrBet, "btn_legend", false);
        // Opens the multiplier detail panel only when the proxy's current multiple is above 1;
        // otherwise the click does nothing.
        legendBt.onClick.AddListener(() =>
        {
            var proxy = (CommonTableProxy)AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME);
            if (proxy.GetMultiple() > 1)
            {
                AppFacade.Instance.SendNotification("VIEW_B2_TABLE_SHOW_MULTIPLE_PAN");
            }
        });

        /// <summary>
        /// 手牌记录按钮
        /// </summary>
        m_btnRecord = GoHelper.Get<TButton>(transform, "btn_hand_record", false);
        m_btnRecord.onClick.AddListener(() =>
        {
            var proxy = (RoomHistoryProxy)AppFacade.Instance.RetrieveProxy(RoomHistoryProxy.NAME);
            // Requests room history with the "custom_score" key. This button is shown only in
            // personal score rooms (see Active).
            proxy.RoomHistoryReq("custom_score");
        });

        m_imgCurrBet.gameObject.SetActive(false);

        BindTopWidgets();

    }

    /// <summary>
    /// Binds the status bar. Each list is cleared before it is filled, so binding again does not
    /// duplicate entries. Cellular bars start hidden and Wi-Fi bars start shown.
    /// </summary>
    void BindTopWidgets()
    {
        var nodeTop = GoHelper.Get<Transform>(transform, "node_top", false);
        m_settingBtn = GoHelper.Get<TButton>(transform, "content_setting", false);

        m_settingBtn.onClick.AddListener(OnClick_Setting);

        //时间view
        var timeViewTran = GoHelper.Get<Transform>(nodeTop, "txt_time", false);
        GoHelper.Add<TimeSysHelper>(timeViewTran);
        m_battery = GoHelper.Get<Image>(nodeTop, "img_ecct", false);
        m_signalNode = GoHelper.Get<Transform>(nodeTop, "4g", false);
        m_signalNodes.Clear();
        for (int i = 1; i <= 4; i++)
        {
            var img = GoHelper.Get<Image>(nodeTop, $"4g_{i}", false);
            img.gameObject.SetActive(false);
            m_signalNodes.Add(img);
        }
        m_wifiNode = GoHelper.Get<Transform>(nodeTop, "wifi", false);
        m_wifiNodes.Clear();
        for (int i = 1; i <= 4; i++)
        {
            var img = GoHelper.Get<Image>(nodeTop, $"wifi_{i}", false);
            img.gameObject.SetActive(true);
            m_wifiNodes.Add(img);
        }
    }
    /// <summary>
    /// 广播: 电量变化
    /// </summary>
    public void OnBatteryLevelChange()
    {
        var userProxy = (UserProxy)AppFacade.Instance.RetrieveProxy(UserProxy.NAME);
        int level = userProxy.BatteryLevel;
        // The float cast matters: integer division would give 0 for every level below 100.
        // Example: 15 gives 0.15, which is in (0.1, 0.2], so orange; 10 gives red; 21 gives green.
        float fill = (float)level / 100;
        m_battery.fillAmount = fill;
        {
            if (fill <= 0.2f && fill > 0.1f)
            {
                m_battery.color = ColorHelper.GetColor(enColor.Orange);
            }
            else if (fill <= 0.1f)
            {
                m_battery.color = ColorHelper.GetColor(enColor.Red);
            }
            else
            {
                m_battery.color = ColorHelper.GetColor(enColor.Green);
            }
        }
    }
    /// <summary>
    /// 广播: 网络信号变化
    /// </summary>
    public void OnNetworkSignalChange()
    {
        var userProxy = (UserProxy)AppFacade.Instance.RetrieveProxy(UserProxy.NAME);
        SdkNetworkSignalInfo signal = userProxy.NetworkSignal;
        Debug.Log("OnNetworkSignalChange MS = " + signal.level);
        // The starting value 10 is always overwritten by one of the branches below. A lower
        // signal.level gives more bars: up to 120 gives 4, 121–180 gives 3, 181–220 gives 2, and
        // anything higher gives 1.
        int level = 10;
        {
            if (signal.level <= 120)
            {
                level = 4;
            }
            else if (signal.level <= 180 && signal.level > 120)
            {
                level = 3;
            }
            else if (signal.level <= 220 && signal.level > 180)
            {
                level = 2;
            }
            else
            {
                level = 1;
            }
        }
        string type = signal.type;
        Debug.LogFormat("OnNetworkSignalChange ms = {0}, level = {1}", signal.level, level);
        // Only the exact type string "WIFI" selects the Wi-Fi row; any other type shows the
        // cellular row.
        if (type == "WIFI" && m_wifiNode != null)
        {
            m_wifiNode.gameObject.SetActive(true);
            m_signalNode.gameObject.SetActive(false);
            // Switches on bars 1..level and off the rest. Example: signal.level 200 gives level 2,
            // so bars 1–2 are on and 3–4 are off.
            for (int i = 1; i < 5; i++)
            {
                if (i <= level)
                {
                    m_wifiNodes[i - 1].gameObject.SetActive(true);
                }
                else
                {
                    m_wifiNodes[i - 1].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            m_wifiNode.gameObject.SetActive(false);
            m_signalNode.gameObject.SetActive(true);
            for (int i = 1; i < 5; i++)
            {
                if (i <= level)
                {
                    m_signalNodes[i - 1].gameObject.SetActive(true);
                }
                else
                {
                    m_signalNodes[i - 1].gameObject.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// 初始化玩家信息
    /// </summary>
    /// <param name="site"> 玩家位置 </param>
    /// <param name="playerInfo"> 玩家信息 </param>
    public void InitUserInfo(enTableSite site, TablePlayerInfo playerInfo)
    {
        // The local player is drawn by this view with init set to true. Every other seat is passed
        // to PlayMediator.
        if (site == enTableSite.Me)
        {
            SetMyUserInfo(playerInfo, true);
        }
        else
        {
            //ui上不区分上家，对家下家
            PlayMediator mediator = (PlayMediator)AppFacade.Instance.RetrieveMediator("PlayMediator");
            mediator.SetUserInfo(site, playerInfo);
        }
    }
    /// <summary>
    /// 设置玩家状态
    /// 包括：托管状态，当前出牌人，准备切牌
    /// </summary>
    /// <param name="site"> 玩家位置 </param>
    /// <param name="state"> 玩家状态 </param>
    /// <param name="clockTime">倒计时时间</param>
    public void SetUserState(enTableSite site, enPlayerGameState state, int clockTime = 0)
    {
        // Player state and countdown are handled only by PlayMediator, including for the local
        // seat.
        PlayMediator mediator = (PlayMediator)AppFacade.Instance.RetrieveMediator("PlayMediator");
        mediator.SetUserState(site, state, clockTime);
    }
    /// <summary>
    /// 更新玩家信息
    /// </summary>
    /// <param name="site"> 玩家位置 </param>
    /// <param name="playerInfo"> 玩家信息 </param>
    public void UpdateUserInfo(enTableSite site, TablePlayerInfo playerInfo)
    {
        if (site == enTableSite.Me)
        {
            // Same routing as InitUserInfo, but with init set to false.
            SetMyUserInfo(playerInfo, false);
        }
        else
        {
            //ui上不区分上家，对家下家
            PlayMediator mediator = (PlayMediator)AppFacade.Instance.RetrieveMediator("PlayMediator");

            mediator.SetUserInfo(site, playerInfo);
        }

    }

    /// <summary>异宝控制</summary>
    public void SetTreasureFlag(List<UserTreasure> treasureList, bool isHide = false)
    {
        if (treasureImg != null)
        {
            // With no equipped treasure the image turns gray and the button component is disabled.
            // Visibility is set separately by isHide, which defaults to shown.
            if (!DataWrapperHelper.HasEquipTreasure(treasureList))
            {
                treasureImg.material = PathUtil.GetGrayMaterial();
                treasureBtn.enabled = false;
            }
            else
            {
                treasureImg.material = null;
                treasureBtn.enabled = true;
            }
            treasureImg.gameObject.SetActive(!isHide);
        }
    }

    /// <summary>
    /// 倍率显示控制
    /// </summary>
    /// <param name="isActive"> 当前倍率提示信息 </param>
    public void SetTaskInfoActive(bool isActive)
    {
        // Hiding returns at once. Showing reads the proxy's random multiple; if it is null the
        // panel stays visible with its previous texts.
        m_imgTask.gameObject.SetActive(isActive);
        if (!isActive) return;

        var proxy = (CommonTableProxy)AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME);

        int radomEffectNum = proxy.GetRadomEffectNum();

        MultipleStruct multipleData = proxy.multiple.randomMultiple;
        if (multipleData == null) return;

        //cid 表中语言变量为各种倍率不同翻译。读表
        LanguageVo name = MultBetCfg.GetName(multipleData.id);

        // Example: multiple 3 is shown as "3X".
        string strMult = multipleData.multiple.ToString() + "X";
        UIHelper.SetText(m_txtBetTask, strMult);
        UIHelper.SetText(m_txtContentTask, name, name, name);
        ShowTxtCount(proxy);

        // Also updates the main multiplier panel with the overall multiple, not the random one.
        SetMultiple(proxy.multiple.multiple);
    }

    public void ShowTxtCount(CommonTableProxy proxy)
    {
        if (proxy.multiple.randomMultiple == null) return;

        // effectNum above 1 shows a count label (2 gives "X2"). Exactly 1 shows the check mark.
        // Zero or less hides both.
        if (proxy.multiple.randomMultiple.effectNum > 1)
        {
            m_imgTaskCheck.gameObject.SetActive(false);
            m_txtCount.gameObject.SetActive(true);
            UIHelper.SetText(m_txtCount, string.Format("X{0}", proxy.multiple.randomMultiple.effectNum));
        }
        else if (proxy.multiple.randomMultiple.effectNum == 1)
        {
            m_imgTaskCheck.gameObject.SetActive(true);
            m_txtCount.gameObject.SetActive(false);
        }
        else
        {
            m_imgTaskCheck.gameObject.SetActive(false);
            m_txtCount.gameObject.SetActive(false);
        }

    }

    public void ShowTaskCheck()
    {
        m_imgTaskCheck.gameObject.SetActive(true);
    }

    /// <summary>
    /// 设置当前倍率(需要检查条件->剩余玩家大于1)
    /// </summary>
    /// <param name="multiple"></param>
    public void SetMultiple(int multiple)
    {
        // Always makes the panel visible, even for a multiple of 1.
        m_imgCurrBet.gameObject.SetActive(true);

        var language = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_curr_bet"), multiple);
        UIHelper.SetText(m_txtCurrMultiple, multiple.ToString());

        // Above 1 the animator is enabled and the fire skeleton shown. At 1 or below the animator
        // is disabled, but the skeleton keeps its current visibility.
        if (multiple > 1)
        {
            m_aniBet.enabled = true;
            m_aniBet.Play("Anim_Table_multiple");
            m_skeBet.transform.gameObject.SetActive(true);
        }
        else
            m_aniBet.enabled = false;

        // Fire animation tiers loop on track 0: up to 2 uses fire_0, 3–5 fire_1, 6–14 fire_2 and
        // 15 or more fire_3. Example: 8 selects fire_2.
        if (multiple <= 2)
        {
            m_skeBet.AnimationState.SetAnimation(0, "fire_0", true);
        }
        else if (multiple >= 3 && multiple <= 5)
        {
            m_skeBet.AnimationState.SetAnimation(0, "fire_1", true);
        }
        else if (multiple >= 6 && multiple <= 14)
        {
            m_skeBet.AnimationState.SetAnimation(0, "fire_2", true);
        }
        else
        {
            m_skeBet.AnimationState.SetAnimation(0, "fire_3", true); ;
        }
    }
    /// <summary>
    /// 设置倍率
    /// </summary>
    /// <param name="bet"> 倍数 </param>
    public void SetBet(int bet)
    {
        // Writes the bet only if the odds text was bound.
        if (m_bet != null)
        {
            string strValue = string.Format("{0}", bet);
            UIHelper.SetText(m_bet, strValue);
        }
    }

    public void setBetDes(LanguageVo language)
    {
        UIHelper.SetText(m_betDes, language);
    }

    public void ClearTableCards()
    {
        PlayMediator mediator = (PlayMediator)AppFacade.Instance.RetrieveMediator("PlayMediator");
        mediator.ClearTableCards();

        // Hides the revenge effect and clears the entry flag, so the next SetMyUserInfo can play
        // the entry animation again.
        m_revengeEff.gameObject.SetActive(false);
        m_hasShowEntryEff = false;
    }

    public void SetLastOneWarningActive(bool bActive)
    {
        m_lastOneWarning.gameObject.SetActive(bActive);
    }

    /// <summary>
    /// 等待玩家加入
    /// </summary>
    /// <param name="bActive"> 等待玩家加入时是否显示等待界面 </param>
    public void SetWaitingPlayer(bool bActive)
    {
        m_waiting.gameObject.SetActive(bActive);
    }

    /// <summary>
    /// 退出桌子按钮点击事件
    /// </summary>
    public void OnClick_Exit()
    {
        // Classic and cup rooms send the exit notification at once. Any other table type goes
        // through PersonalTableMediator.ExitPersonRoom, which receives the same notification as
        // its callback.
        if (m_tableMgr.GetTableType() == TableType.ClassicRoom)
        {
            //预约按钮地方
            AppFacade.Instance.SendNotification("VIEW_B2_TABLE_ON_CLICK_EXIT");
        }
        else if (m_tableMgr.GetTableType() == TableType.CupRoom)
        {
            AppFacade.Instance.SendNotification("VIEW_B2_TABLE_ON_CLICK_EXIT");
        }
        else
        {
            var personTableMediator = (PersonalTableMediator)AppFacade.Instance.RetrieveMediator("PersonalTableMediator");
            personTableMediator.ExitPersonRoom(() =>
            {
                AppFacade.Instance.SendNotification("VIEW_B2_TABLE_ON_CLICK_EXIT");
            });
        }
        // Resets the entry flag straight away, even while a personal-room exit is still waiting
        // for its callback.
        m_hasShowEntryEff = false;
    }

    /// <summary>
    /// 开局恢复默认状态
    /// </summary>
    public void ClearAllAction()
    {
        if (m_seq != null)
        {
            // Kill(false) stops the looping sequence without completing it, so Update stops
            // running. The field is nulled so a second call does nothing.
            m_seq.Kill(false);
            m_seq = null;
        }
        ClearAction();
    }

    /// 显示设置界面
    private void OnClick_Setting()
    {
        SingletonMonoBehaviour<UIMgr>.Instance.Show<SettingView>();
    }
    /// 显示贴纸界面
    private void OnClick_Sticker()
    {
        AppFacade.Instance.SendNotification("VIEW_B2_TABLE_SHOW_STICKER_UI");
    }
    /// <summary>
    /// 设置功能按钮是否可用
    /// </summary>
    /// <param name="tab"> 功能 </param>
    /// <param name="active"> 激活状态 </param>
    public void SetFunctionBtn(enB2TableFunTab tab, bool active)
    {
        Button bt = null;
        // Tabs without a case in the switch leave bt null, which is logged before returning.
        switch (tab)
        {
            case enB2TableFunTab.enRecordCard:
                bt = propTipArea.CountBtn;
                break;

            case enB2TableFunTab.enHistoryRecord:
                bt = propTipArea.RecordBtn;
                break;

            case enB2TableFunTab.enSetting:
                bt = m_settingBtn;
                break;

            case enB2TableFunTab.enHighAIAuto:
                bt = propTipArea.HighAutoBtn;
                break;
        }
        if (bt == null)
        {
            Debug.LogFormat("B2Table View Init Function Btn Error, lost btn = {0}", tab);
            return;
        }

        // Only the img_bg child's material changes; interactable is left alone.
        // SetStickerBtnActive is the method that also blocks clicks.
        var bg = GoHelper.Get<Image>(bt.transform, "img_bg", false);
        bg.material = active ? null : PathUtil.GetGrayMaterial();

    }
    /// <summary>
    /// 托管按钮设置是否打开
    /// </summary>
    /// <param name="bHigh"></param>
    public void SetAIAutoPlay(bool bHigh)
    {
        // Shows the robot container in its idle state: the start button visible and the
        // in-progress button hidden.
        m_robotTransform.gameObject.SetActive(true);
        m_robot.gameObject.SetActive(true);
        m_roboting.gameObject.SetActive(false);
    }
    /// <summary>
    /// 设置托管中
    /// </summary>
    /// <param name="val"></param>
    public void SetRobing(bool val)
    {
        // When true, both robot buttons are hidden and the robot tip area takes their place. When
        // false, the idle button comes back and the tip area is hidden. Either call creates the
        // tip area if it does not exist yet.
        if (val)
        {
            m_robot.gameObject.SetActive(false);
            m_roboting.gameObject.SetActive(false);
            robotTipArea.Show();
        }
        else
        {
            m_robot.gameObject.SetActive(true);
            m_roboting.gameObject.SetActive(false);
            robotTipArea.Hide();
        }
    }
    /// <summary>
    /// 托管按钮
    /// </summary>
    /// <param name="active"></param>
    public void SetRobotBtnActive(bool active)
    {
        m_robotTransform.gameObject.SetActive(active);
    }


    /// <summary>
    /// 下局自动开图标状态
    /// </summary>
    public void RefreshUIAutoNextGame()
    {


        UserProxy mUserProxy = (UserProxy)AppFacade.Instance.RetrieveProxy(UserProxy.NAME);
        // Reads the same autoNextGame field that the toggle's click handler negates, so call this
        // after the setting changes to update the label.
        bool autoStart = mUserProxy.UserInfo.autoNextGame;

        if (autoStart)
        {
            UIHelper.SetText(autoGameNextTex, I18nCfg.GetI18nWithLang("game_next_auto"));

        }
        else
        {
            UIHelper.SetText(autoGameNextTex, I18nCfg.GetI18nWithLang("game_next_manual"));

        }

    }

    /// <summary>
    /// 退出按钮是否激活
    /// </summary>
    /// <param name="active"></param>
    public void SetExitBtnActive(bool active)
    {
        m_exit.gameObject.SetActive(active);
    }

    /// <summary>
    /// 贴纸按钮是否激活
    /// </summary>
    /// <param name="active"></param>
    public void SetStickerBtnActive(bool active)
    {
        // Unlike SetFunctionBtn, this also sets interactable, so a grayed sticker button cannot be
        // clicked.
        var bg = GoHelper.Get<Image>(m_stickerBtn.transform, "img_bg", false);
        m_stickerBtn.interactable = active;
        bg.material = active ? null : PathUtil.GetGrayMaterial();
    }
    /// <summary>
    /// 设置自己的头像，名称，金币
    /// </summary>
    /// <param name="playerInfo"> 玩家信息 </param>
    /// <param name="init"> 玩家是否初始化 </param>
    public void SetMyUserInfo(TablePlayerInfo playerInfo, bool init)
    {
        UIHelper.SetText(m_name, playerInfo.profile.name);
        //头像
        m_avatar.sprite = AtlasUtil.GetAvatar(playerInfo.profile.role);
        //进场效果
        ShowEntryShowAni(playerInfo.entryShow);
        //money
        int coin = playerInfo.currency;
        if (MgrHelper.Table.GetTableType() == TableType.ClassicRoom)
        {
            UIHelper.SetText(m_coin, string.Format("<size=30><sprite={0}></size>{1}", 49, coin));
        }
        else if (MgrHelper.Table.GetTableType() == TableType.CupRoom)
        {
            CupProxy cupProxy = (CupProxy)AppFacade.Instance.RetrieveProxy(CupProxy.NAME);
            if (cupProxy.m_cupRaceStage != enCupRaceStage.FinalRace)
            {
                UIHelper.SetText(m_coin, string.Format("<size=30><sprite={0}></size>{1}", 50, coin));
            }
            else
            {
                UIHelper.SetText(m_coin, string.Format("<size=30><sprite={0}></size>{1}", 55, coin));
            }
        }
        else
        {
            var perRoomProxy = (PersonalTableProxy)AppFacade.Instance.RetrieveProxy(PersonalTableProxy.NAME);
            if (perRoomProxy.isCoinRoom(perRoomProxy.GetRoomType()))
            {
                UIHelper.SetText(m_coin, string.Format("<size=30><sprite={0}></size>{1}", 49, coin));
            }
            else
            {
                UIHelper.SetText(m_coin, string.Format("<size=30><sprite={0}></size>{1}", 50, coin));
            }
        }

        //技能

        var servProxy = (ServCfgProxy)AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME);
        RoleServCfg roleServCfg = servProxy.Cfg.role;
        List<RoleTalentTemplateVo> talents = new List<RoleTalentTemplateVo>();
        // Gathers talent templates from the profile's talent grid. Entries with no talent, or
        // whose talentTypeId has no template, are skipped.
        foreach (var item in playerInfo.profile.talentGrid)
        {
            var grid = item.Value;
            var talent = grid.talent;
            if (talent != null)
            {
                RoleTalentTemplateVo talentVo = roleServCfg.GetRoleTalent(talent.talentTypeId);
                if (talentVo == null)
                {
                    continue;
                }
                talents.Add(talentVo);
            }
        }
        // Fills the three slots in order and hides the rest. Example: 2 talents show slots 0–1 and
        // hide slot 2; talents beyond the third are not shown.
        for (int i = 0; i < skillItemAry.Length; i++)
        {
            if (i < talents.Count)
            {
                skillItemAry[i].SetValue(talents[i]);
                skillItemAry[i].JustShow();
            }
            else
            {
                skillItemAry[i].JustHide();
            }
        }

        // Passes the profile's treasure list with isHide at its default, so the treasure image is
        // shown (grayed if nothing is equipped).
        SetTreasureFlag(playerInfo.profile.treasure);
    }
    //进场效果(播放spine动画)
    private void ShowEntryShowAni(int entryShow)
    {
        //entryShow:1轰炸机 2外星人 3风暴 4云
        enTableState tableState = m_tableMgr.State;
        // No animation plays when entryShow is 0 or less, or while the table is in the RequestMove
        // or Start state. The skeleton is hidden in those cases.
        if (entryShow <= 0 || tableState == enTableState.RequestMove || tableState == enTableState.Start) { m_skeleton.gameObject.SetActive(false); return; }

        // 播放进场spine特效
        if (m_hasShowEntryEff)
        {
            return;
        }
        m_hasShowEntryEff = true;
        m_skeleton.gameObject.SetActive(true);
        // Four animation names indexed by entryShow - 1. Example: entryShow 2 plays "go_in_ufo"
        // once, without looping.
        string[] aniNames = { "go_in_ship", "go_in_ufo", "go_in_stage", "go_in_cloud" };

        m_skeleton.AnimationState.SetAnimation(0, aniNames[entryShow - 1], false);


    }

    public void UpdateRevengeEff()
    {
        // Revenge marks apply only in classic rooms; other room types return without changing
        // anything.
        if (m_tableMgr.GetTableType() != TableType.ClassicRoom)
        {
            return;
        }
        var userProxy = (UserProxy)AppFacade.Instance.RetrieveProxy(UserProxy.NAME);
        var tableProxy = (CommonTableProxy)AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME);
        var proxy = (ClassicTableProxy)AppFacade.Instance.RetrieveProxy(ClassicTableProxy.NAME);
        var playMediator = (PlayMediator)AppFacade.Instance.RetrieveMediator("PlayMediator");

        // The local avatar's effect follows the classic proxy's enemy check for this user's uid.
        m_revengeEff.gameObject.SetActive(proxy.isEnemyRelationship(userProxy.UserInfo.uid));

        // All three opponent seats are cleared first, so a seat whose player no longer qualifies
        // does not keep an old effect. The loop then sets the effect for every non-local player.
        playMediator.SetRevengeEffect(enTableSite.Face, null);
        playMediator.SetRevengeEffect(enTableSite.Front, null);
        playMediator.SetRevengeEffect(enTableSite.Next, null);

        foreach (var item in tableProxy.players)
        {
            var site = MgrHelper.Table.GetPlayerSite(item.player);
            if (site != enTableSite.Me)
            {
                playMediator.SetRevengeEffect(site, item.profile);
            }
        }
    }
    /// <summary>开始托管</summary>
    public void StartAutoPlay(bool showTips = true)
    {
        var playMediator = (PlayMediator)AppFacade.Instance.RetrieveMediator("PlayMediator");
        var tableProxy = (CommonTableProxy)AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME);
        // The card layout is reset before the mediator switches to auto-play. The robot buttons
        // are then swapped, and the global flag is set before the high-AI flag is broadcast.
        playMediator.OnClickReset(); //先重置下牌面
        playMediator.StartAutoPlay(showTips);

        m_robot.gameObject.SetActive(false);
        m_roboting.gameObject.SetActive(true);
        robotTipArea.Show();
        robotTipArea.RefreshUIRobotFlag();
        GameCacheData.IsOpenAutoPlay = true;
        AppFacade.Instance.SendNotification("VIEW_B2_TABLE_AUTO_HIGH", GameCacheData.IsUseHighLevelAI);
    }
    /// <summary>停止托管</summary>
    public void StopAutoPlay(bool showTips = true)
    {
        // Mirrors StartAutoPlay: reset, stop, restore the idle button, clear the flag. It sends no
        // notification.
        var playMediator = (PlayMediator)AppFacade.Instance.RetrieveMediator("PlayMediator");
        var tableProxy = (CommonTableProxy)AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME);
        playMediator.OnClickReset(); //先重置下牌面
        playMediator.StopAutoPlay(showTips);

        m_robot.gameObject.SetActive(true);
        m_roboting.gameObject.SetActive(false);
        robotTipArea.Hide();
        robotTipArea.RefreshUIRobotFlag();
        GameCacheData.IsOpenAutoPlay = false;
    }
    /// <summary>
    /// 显示宝箱倍率筹码动效
    /// </summary>
    public void ShowCoinEff()
    {
        //1.销毁旧的动效
        if (m_coinEff != null)
        {
            GameObject.DestroyObject(m_coinEff.gameObject);
        }
        //2.加载新的了动效
        var item = PathUtil.GetAninItem("anim_ALL_get_Coin");
        //3.设置挂到哪个父节点上
        Vector3 position = item.GetComponent<RectTransform>().anchoredPosition;
        Vector2 sizeDelta = item.GetComponent<RectTransform>().sizeDelta;
        Vector3 localScale = item.GetComponent<RectTransform>().localScale;
        item.transform.SetParent(this.transform, true);

        item.transform.localPosition = Vector3.zero;
        item.transform.localScale = Vector3.one;
        item.GetComponent<RectTransform>().anchoredPosition = position;
        item.GetComponent<RectTransform>().sizeDelta = sizeDelta;
        item.GetComponent<RectTransform>().localScale = localScale;
        m_coinEff = item.transform;
        //4.设置定时器销毁，动画取5秒
        if (m_seq2 != null)
        {
            m_seq2.Kill(false);
        }

        m_seq2 = DOTween.Sequence();
        m_seq2.AppendInterval(5f).OnComplete(() =>
        {
            if (m_coinEff != null)
            {
                GameObject.DestroyObject(m_coinEff.gameObject);
            }
        });
    }
    /// <summary>
    /// 改变下一局自动开始后相应的开关状态
    /// </summary>
    /// <param name="nextAutoOpen"></param>
    public void ChangeNextOpenGameState(bool nextAutoOpen)
    {
        if (nextAutoOpen)
        {

        }
        else
        {

        }
    }
    #endregion

    /// <summary>
    /// Empty override: the back key does nothing while this view is shown.
    /// </summary>
    public override void OnkeyDownBack()
    {

    }

    /// <summary>
    /// 处理点救空桌猜牌以及使用炸弹道具空桌猜牌
    /// </summary>
    public void OnClickEmptyRoom()
    {
        // Hides both tip areas, creating either one first if it has not been loaded yet.
        robotTipArea.Hide();
        propTipArea.Hide();
    }

    public void SetPanToolActive(bool isActive)
    {
        if (isActive)
        {
            propTipArea.Show();
        }
        else
        {
            propTipArea.Hide();
        }
    }

    public void OnMaintenanceMsg(string msg)
    {

    }
    public void SetNoticeActive(bool hasNotice)
    {
        m_btnInviteNotice.gameObject.SetActive(hasNotice);
    }
    #region 子类
    /// <summary>机器人区域</summary>
    public RobotTipArea robotTipArea
    {
        // Lazy loader. On first access it loads the prefab, parents it under the popup root, sets
        // its offsets and scale, adds the component if the prefab lacks it, and calls Init with
        // this view. After Hide nulls the field, the next access builds a new instance.
        get
        {
            if (_robotTipArea == null)
            {
                string prefabPath = PathUtil.GetGameUIPath("UI_RobotTipArea");
                GameObject prefab = PathUtil.GetAb2Obj<GameObject>(prefabPath, true);
                prefab.name = typeof(RobotTipArea).Name;

                var trans = prefab.GetComponent<RectTransform>();
                trans.SetParent(UIRoot.Instance.popupRoot);
                trans.offsetMin = new Vector2(0, 0);
                trans.offsetMax = new Vector2(1, 1);
                trans.localScale = Vector3.one;

                _robotTipArea = prefab.GetComponent<RobotTipArea>();
                if (_robotTipArea == null)
                {
                    _robotTipArea = prefab.AddComponent<RobotTipArea>();
                }
                _robotTipArea.Init(this);
            }
            return _robotTipArea;
        }
        set { _robotTipArea = value; }
    }

    /// <summary>道具区域</summary>
    public PropTipArea propTipArea
    {
        // Same lazy load, parenting and Init as robotTipArea, using the prop prefab. Active,
        // SetFunctionBtn and the props button all go through this getter.
        get
        {
            if (_propTipArea == null)
            {
                string prefabPath = PathUtil.GetGameUIPath("UI_PropTipArea");
                GameObject prefab = PathUtil.GetAb2Obj<GameObject>(prefabPath, true);
                prefab.name = typeof(PropTipArea).Name;

                var trans = prefab.GetComponent<RectTransform>();
                trans.SetParent(UIRoot.Instance.popupRoot);
                trans.offsetMin = new Vector2(0, 0);
                trans.offsetMax = new Vector2(1, 1);
                trans.localScale = Vector3.one;

                _propTipArea = prefab.GetComponent<PropTipArea>();
                if (_propTipArea == null)
                {
                    _propTipArea = prefab.AddComponent<PropTipArea>();
                }
                _propTipArea.Init(this);
            }
            return _propTipArea;
        }
        set { _propTipArea = value; }
    }
    #endregion

}
