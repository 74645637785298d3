/*
 * Drives the card-table screen of a PureMVC app. It subscribes to table, hall and SDK
 * notifications, and HandleNotification, while the view is active, routes each one to a handler.
 * The handlers update the shared B2TableMgr state, call proxies to send requests, and drive
 * CommonTableView and the PlayMediator. A round runs from InitView or OnStart, through OnReqMove
 * (which builds the local buttons and the auto-pass timer), SendMove (which checks a play locally
 * before sending it) and OnMoved (one call per confirmed play), to OnAllMove, which stages the
 * result screen with chained DOTween sequences. The four Sequence fields hold pending delayed turn
 * actions; the Stop helpers kill and null them before a new turn and on exit. Several handlers,
 * such as OnNextContinue and OnRoomEnd, check m_tableMgr.State before acting, so the order in
 * which state-changing notifications arrive matters.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using DG.Tweening;
using Game;

/// <summary>
/// 牌桌
/// </summary>
public class CommonTableMediator : Mediator, IMediator
{
    /// <summary>
    /// Registration key passed to the base constructor; the new modifier hides the base class
    /// constant of the same name.
    /// </summary>
    public new const string NAME = "CommonTableMediator";

    /// <summary>
    /// Seconds before an automatic pass when the local player has nothing playable. It stays 5
    /// unless the constructor finds the server config proxy and reads room.pass_timeout. OnReqMove
    /// caps a local no-play countdown at this value.
    /// </summary>
    private int m_passTimeOut = 5;

    /// <summary>
    /// table mgr
    /// </summary>
    private B2TableMgr m_tableMgr;

    /// <summary>
    /// Delayed SetGameInit for the first move after dealing. OnReqMove creates it, and its callback
    /// returns early if the field was already nulled, so StopReqSequence (also called from OnMoved)
    /// cancels the pending init.
    /// </summary>
    private Sequence m_reqSequence = null;
    /// <summary>
    /// Countdown that sends an automatic Pass for a local turn with no playable cards. SendMove
    /// kills it once a move passes its checks, so a manual move cancels it.
    /// </summary>
    private Sequence m_passSequence = null;
    /// <summary>
    /// One-second delay before ClearPass runs for the seat whose turn it is; set in OnReqMove and
    /// also registered in the view's cache list.
    /// </summary>
    private Sequence m_clearPassSequence = null;
    private Sequence firstPlayDelaySequence = null;

    /// <summary>
    /// GmTable view
    /// </summary>
    private CommonTableView View { get { return (CommonTableView)ViewComponent; } }

    /// <summary>
    /// Counts local-player turns since the last SendMove (manual or the automatic pass) or
    /// GameStart. OnMoved turns auto play on when the count is above 2. Example: three local turns
    /// each closed by the server without a client move give 1, 2, 3, and the third OnMoved starts
    /// auto play.
    /// </summary>
    private int m_myOperator;

    /// <summary>
    /// Server time recorded by OnStart; OnAllMove uses it to pick a longer result delay for rounds
    /// of 10 seconds or less.
    /// </summary>
    private int m_startTime;

    /// <summary>
    /// Room-end sequences owned by this mediator; OnDestory kills and clears them.
    /// </summary>
    private List<Sequence> cacheSequenceList = new List<Sequence>();

    public CommonTableMediator(CommonTableView mainView)
        :base(NAME,mainView)
    {
        m_tableMgr = MgrHelper.Table;
        var proxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        // When the config proxy is not registered, the timeout keeps its default of 5.
        if (proxy != null)
        {
            m_passTimeOut = proxy.Cfg.Game.room.pass_timeout;
        }
        Debug.LogFormat("Room Config: pass timeOut = {0}", m_passTimeOut);
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    /// <summary>
    /// 监听notification
    /// </summary>
    public override IList<string> ListNotificationInterests()
    {
        // PureMVC delivers only the names listed here to this mediator, and each one needs a
        // matching case in HandleNotification to have any effect.
        IList<string> interests = new List<string>();
        interests.Add(NotiConst.SOCKET_CONNECT_DISCONNECT);

        //接受服务器返回的响应状态
        interests.Add(NotiConst.VIEW_BT_TABLE_INIT_VIEW);
        interests.Add(NotiConst.VIEW_B2_TABLE_READY);
        interests.Add(NotiConst.VIEW_B2_TABLE_GAME_DEAL_END);

        interests.Add(NotiConst.VIEW_B2_TABEL_REQ_MOVE);
        interests.Add(NotiConst.VIEW_B2_TABLE_SEND_MOVE_REQ);
        interests.Add(NotiConst.VIEW_B2_TABLE_SEND_MOVE_RES);
        interests.Add(NotiConst.VIEW_B2_TABEL_ALL_MOVE);

        //提示牌点击事件
        interests.Add(NotiConst.VIEW_B2_TABLE_TIPS_CARDS);
        interests.Add(NotiConst.VIEW_B2_TABLE_TIPS_STRAIGHT_FLUSH);
        interests.Add(NotiConst.VIEW_B2_TABLE_TIPS_FOUR_SINGLE);
        interests.Add(NotiConst.VIEW_B2_TABLE_TIPS_GOURD);
        interests.Add(NotiConst.VIEW_B2_TABLE_TIPS_FLUSH);
        interests.Add(NotiConst.VIEW_B2_TABLE_TIPS_STRAIGHT);
        interests.Add(NotiConst.VIEW_B2_TABLE_TIPS_PAIR);
        interests.Add(NotiConst.VIEW_B2_TABLE_TIPS_THREE);
        interests.Add(NotiConst.VIEW_B2_TABLE_TIPS_RESET);

        interests.Add(NotiConst.VIEW_B2_TABLE_GIVE_GIFT_UI);
        interests.Add(NotiConst.VIEW_B2_TABLE_ME_INFO);
        interests.Add(NotiConst.VIEW_B2_TABLE_SHOW_STICKER_UI);

        interests.Add(NotiConst.VIEW_B2_TABLE_ON_VS_EFFECT);
        interests.Add(NotiConst.VIEW_B2_TBALE_ON_START);
        interests.Add(NotiConst.VIEW_B2_TABLE_UPDATE_BTN_PLAY);
        interests.Add(NotiConst.VIEW_B2_TABLE_ON_CLICK_CARD);
        interests.Add(NotiConst.VIEW_FUNC_AUTO_PLAY_INIT);

        interests.Add(NotiConst.VIEW_B2_TABLE_UPDATE_ADD_PLAYER);
        interests.Add(NotiConst.VIEW_B2_TABLE_UPDATE_REMOVE_PLAYER);

        interests.Add(NotiConst.VIEW_B2_TABLE_INVITE_NOTICE);
        interests.Add(NotiConst.VIEW_B2_TABLE_MULTIPLE_NOTICE);
        // A string literal rather than a NotiConst member; the same literal is matched in
        // HandleNotification, so the two must stay identical.
        interests.Add("VIEE_B2_TABLE_RADOM_MULTIPLE_NOTICE");

        // Hall-namespace constant; OnStartGame moves the table to Waiting when it arrives.
        interests.Add(Hall.NotiConst.VIEW_HALL_GOTO_GAME);

        interests.Add(NotiConst.VIEW_FUNC_CANCLE_AUTO_PLAY);

        interests.Add(Hall.NotiConst.VIEW_SETTING_UPATE_AUTO_NEXT_GAME);

        interests.Add(NotiConst.VIEW_B2_TABLE_SET_USER_PROFILE);
        interests.Add(NotiConst.VIEW_B2_TABLE_UPDATE_USER_PROFILE);

        interests.Add(NotiConst.VIEW_B2_TABLE_PLAYER_NEXT_CONTINUE);
        interests.Add(NotiConst.VIEW_B2_TABLE_ROOM_END);
        interests.Add(NotiConst.VIEW_B2_TABLE_ON_CLICK_EXIT);
        interests.Add(NotiConst.VIEW_B2_TABLE_EXIT_SUCCESS);
        interests.Add(NotiConst.VIEW_BT_TABLE_ON_CLICK_CONTINUE);
        interests.Add(NotiConst.VIEW_B2_TABLE_ENTER_QUEUE);
        interests.Add(NotiConst.VIEW_B2_TABLE_REQUEST_CONTINUE_RES);

        interests.Add(NotiConst.VIEW_LAST_ONE_WARNING);

        interests.Add(NotiConst.VIEW_B2_TABLE_MAINTENANCE_MSG);

        interests.Add(Hall.NotiConst.VIEW_SDK_BATTERY_LEVEL_CHANGE_LEVEL);
        interests.Add(Hall.NotiConst.VIEW_SDK_NET_SIGNAL_CHANGE);

        interests.Add(NotiConst.VIEW_B2_TABLE_CLICK_EMPTY_ROOM);
        interests.Add(NotiConst.VIEW_B2_TABLE_START_AUTO_PLAY);
        interests.Add(NotiConst.VIEW_B2_TABLE_STOP_AUTO_PLAY);
        interests.Add(NotiConst.VIEW_B2_ROLE_TALENT_EFFECT_COIN);
        interests.Add(NotiConst.VIEW_B2_TABLE_AUTO_NEXT_GAME);
        return interests;
    }

    /// <summary>
    /// 处理notification
    /// </summary>
    public override void HandleNotification(INotification noti)
    {
        // Every notification is dropped while the view is inactive; nothing is queued for later.
        if (!View.isActive())
        {
            return;
        }
        switch (noti.Name)
        {
            // The server accepted a continue request; setting State to Continue lets OnRoomEnd
            // rerun OnClickContinue later.
            case NotiConst.VIEW_B2_TABLE_REQUEST_CONTINUE_RES:
                OnContinue();
                break;
            case NotiConst.VIEW_BT_TABLE_ON_CLICK_CONTINUE:
                OnClickContinue();
                break;
            case NotiConst.VIEW_B2_TABLE_ON_CLICK_EXIT:
                OnClickExit();
                break;
            case NotiConst.VIEW_B2_TABLE_EXIT_SUCCESS:
                OnExit();
                break;
            case NotiConst.VIEW_B2_TABLE_ROOM_END:
                // Body must be a string reason; "cupRaceEnd" selects the exit dialog in OnRoomEnd.
                OnRoomEnd((string)noti.Body);
                break;
            case NotiConst.VIEW_B2_TABLE_PLAYER_NEXT_CONTINUE:
                {
                    OnNextContinue(noti.Body as RequestNextRes);
                }
                break;
            // Entering the queue and the initial view share InitView, which reads the server state
            // from the proxy and picks the entry path.
            case NotiConst.VIEW_B2_TABLE_ENTER_QUEUE:
            case NotiConst.VIEW_BT_TABLE_INIT_VIEW:
                {
                    InitView();
                }
                break;
            case NotiConst.VIEW_LAST_ONE_WARNING:
                {
                    SetLastWarning((bool)noti.Body);
                }
                break;
            case NotiConst.VIEW_B2_TABLE_READY:
                {
                    OnReady();
                }
                break;
            case NotiConst.VIEW_B2_TABLE_SET_USER_PROFILE:
                {
                    // Both profile notifications carry a player id paired with its
                    // TablePlayerInfo, and both are handled by UpdateUserInfo.
                    UpdateUserInfo((KeyValuePair<int, TablePlayerInfo>)noti.Body);
                }
                break;
            case NotiConst.VIEW_B2_TABLE_UPDATE_USER_PROFILE:
                {
                    UpdateUserInfo((KeyValuePair<int, TablePlayerInfo>)noti.Body);
                }
                break;
            case NotiConst.VIEW_B2_TABLE_ON_VS_EFFECT:
                {
                    OnVSEffect((ClassicTableRespondStatus)noti.Body);
                }
                break;
            case NotiConst.VIEW_B2_TBALE_ON_START:
                {
                    OnStart();
                }
                break;
            case NotiConst.VIEW_B2_TABLE_GAME_DEAL_END:
                {
                    OnCheckFuncView();
                }
                break;
            case NotiConst.VIEW_B2_TABEL_REQ_MOVE:
                {
                    OnReqMove(noti.Body as StateDataVo);
                    // Refreshes the view's count text from CommonTableProxy on every move request,
                    // after OnReqMove has applied the turn.
                    ShowTxtCount();
                }
                break;
            case NotiConst.VIEW_B2_TABLE_SEND_MOVE_REQ:
                {
                    // Body is the operation type paired with the chosen cards, with null cards for
                    // a pass; OnReqMove's automatic pass builds the same shape.
                    SendMove((KeyValuePair<enPlayOperationType, List<CardVo>>)noti.Body);
                }
                break;
            case NotiConst.VIEW_B2_TABLE_SEND_MOVE_RES:
                {
                    OnMoved(noti.Body as MovedViewData);
                }
                break;
            case NotiConst.VIEW_B2_TABEL_ALL_MOVE:
                {
                    OnAllMove(noti.Body as AllMovedRes);

                }
                break;
            case NotiConst.VIEW_B2_TABLE_TIPS_CARDS:
                {
                    OnTipsCards();
                }
                break;
            case NotiConst.VIEW_B2_TABLE_TIPS_STRAIGHT_FLUSH:
                {
                    OnStraightFlush();
                }
                break;
            case NotiConst.VIEW_B2_TABLE_TIPS_FOUR_SINGLE:
                {
                    OnFourSingle();
                }
                break;
            case NotiConst.VIEW_B2_TABLE_TIPS_GOURD:
                {
                    OnGourd();
                }
                break;
            case NotiConst.VIEW_B2_TABLE_TIPS_FLUSH:
                {
                    OnFlush();
                }
                break;
            case NotiConst.VIEW_B2_TABLE_TIPS_STRAIGHT:
                {
                    OnStraight();
                }
                break;
            case NotiConst.VIEW_B2_TABLE_TIPS_PAIR:
                {
                    OnPair();
                }
                break;
            case NotiConst.VIEW_B2_TABLE_TIPS_THREE:
                {
                    OnThree();
                }
                break;
            case NotiConst.VIEW_B2_TABLE_TIPS_RESET:
                {
                    // Only resets the manager's tips click count; the view is not touched here.
                    m_tableMgr.ResetTipsClickCnt();
                }
                break;
            case NotiConst.SOCKET_CONNECT_DISCONNECT:
                OnSocketDisconnect();
                break;

            case NotiConst.VIEW_B2_TABLE_GIVE_GIFT_UI:
                {
                    OnShowGiftView((enTableSite)noti.Body);
                }
                break;
            case NotiConst.VIEW_B2_TABLE_ME_INFO:
                {
                    OnShowMeDetail();
                }
                break;
            case NotiConst.VIEW_B2_TABLE_SHOW_STICKER_UI:
                {
                    OnShowStickerView();
                }
                break;
            case NotiConst.VIEW_B2_TABLE_MAINTENANCE_MSG:
                {
                    OnMaintenanceMsg((string)noti.Body);
                    break;
                }
            case NotiConst.VIEW_B2_TABLE_UPDATE_BTN_PLAY:
                {
                    // The selection arrives with the notification here; on a card click it is
                    // instead read from PlayMediator's current selection.
                    OnUpdateBtn_Play(noti.Body as List<CardVo>);
                }
                break;
            case NotiConst.VIEW_B2_TABLE_ON_CLICK_CARD:
                {
                    OnUpdateBtn_Play();
                }
                break;
            case NotiConst.VIEW_FUNC_AUTO_PLAY_INIT:
                {
                    StartAutoPlay();
                }
                break;
            case Hall.NotiConst.VIEW_HALL_GOTO_GAME:
                {
                    OnStartGame();
                }
                break;
            case NotiConst.VIEW_FUNC_CANCLE_AUTO_PLAY:
                {
                    OnCancleAutoPlay();
                }
                break;
            case Hall.NotiConst.VIEW_SETTING_UPATE_AUTO_NEXT_GAME:
                {
                    SendUserUpdateAutoNextGame((bool)noti.Body);
                }
                break;
            case NotiConst.VIEW_B2_TABLE_UPDATE_ADD_PLAYER:
                {
                    OnAddPlayer(noti.Body as TablePlayerInfo);
                }
                break;
            case NotiConst.VIEW_B2_TABLE_UPDATE_REMOVE_PLAYER:
                {
                    OnRemovePlayer((int)noti.Body);
                }
                break;
            case NotiConst.VIEW_B2_TABLE_INVITE_NOTICE:
                {
                    // Body is a bool that shows or hides the invite notice.
                    View.SetNoticeActive((bool)noti.Body);
                }
                break;
            case NotiConst.VIEW_B2_TABLE_MULTIPLE_NOTICE:
                {
                    OnMultipleNotice((int)noti.Body);
                }
                break;
            case "VIEE_B2_TABLE_RADOM_MULTIPLE_NOTICE":
                {
                    OnRandomMultipleNotice();
                }
                break;
            case Hall.NotiConst.VIEW_SDK_BATTERY_LEVEL_CHANGE_LEVEL:
                View.OnBatteryLevelChange();
                break;
            case Hall.NotiConst.VIEW_SDK_NET_SIGNAL_CHANGE:
                View.OnNetworkSignalChange();
                break;
            case NotiConst.VIEW_B2_TABLE_CLICK_EMPTY_ROOM:
                View.OnClickEmptyRoom();
                break;
            case NotiConst.VIEW_B2_TABLE_START_AUTO_PLAY:
                View.StartAutoPlay(true);
                break;
            case NotiConst.VIEW_B2_TABLE_STOP_AUTO_PLAY:
                View.StopAutoPlay(true);
                // Stopping auto play also cancels any pending first-play delay.
                StopFirstPlayDelaySequence();
                break;
            case NotiConst.VIEW_B2_ROLE_TALENT_EFFECT_COIN:
                View.ShowCoinEff();
                break;
            case NotiConst.VIEW_B2_TABLE_AUTO_NEXT_GAME:
                {
                    View.RefreshUIAutoNextGame();
                }
                break;
        }
    }

    public void AddAction(ActionCallBack callback)
    {
        // Queues a callback on the view's action list. The callbacks built in OnMoved and
        // OnAllMove set isOver to true at the end of their work.
        View.AddAction(callback);
    }

    /// <summary>
    /// 清除本局数据
    /// </summary>
    public void OnClearData()
    {
        var playMediator = AppFacade.Instance.RetrieveMediator(PlayMediator.NAME) as PlayMediator;
        // Does nothing when PlayMediator is not registered.
        if (playMediator != null)
        {
            playMediator.ClearGameMultipleData();
        }
    }

    #region 回收

    public void OnDestory()
    {
        // Kill(false) stops each cached sequence without running its OnComplete, so pending
        // room-end seat refreshes are dropped.
        foreach (var cacheSequence in cacheSequenceList)
        {
            if (cacheSequence != null)
            {
                cacheSequence.Kill(false);
            }
        }
        cacheSequenceList.Clear();
    }

    #endregion

    /// <summary>
    /// 设置最后一张预警
    /// </summary>
    /// <param name="bActive"></param>
    private void SetLastWarning(bool bActive)
    {
        View.SetLastOneWarningActive(bActive);
    }

    /// <summary>
    /// VIEW_B2_TABLE_REQUEST_CONTINUE_RES
    /// </summary>
    private void OnContinue()
    {
        m_tableMgr.State = enTableState.Continue;
    }

    /// <summary>
    ///  VIEW_B2_TABEL_REQ_MOVE
    /// </summary>
    private void ShowTxtCount()
    {
        CommonTableProxy m_commonTableProxy = (CommonTableProxy)AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME);
        View.ShowTxtCount(m_commonTableProxy);
    }





    /// <summary>
    /// 点击继续
    /// </summary>
    private void OnClickContinue()
    {
        // Clears the round's multiple data before deciding where the player goes next.
        OnClearData();

        UserProxy userProxy = (UserProxy)AppFacade.Instance.RetrieveProxy(UserProxy.NAME);
        //最后一局进入私人房
        if (m_tableMgr.GetTableType() == TableType.PersonaRoom)
        {
            LobbyProxy lobbyProxy = (LobbyProxy)AppFacade.Instance.RetrieveProxy(LobbyProxy.NAME);
            // Personal rooms always request the next game, whatever State holds.
            lobbyProxy.SendRequestNext(true, true);
        }
        else if (m_tableMgr.State == enTableState.ResultEnd)
        {
            //播放下一局
            LobbyProxy lobbyProxy = (LobbyProxy)AppFacade.Instance.RetrieveProxy(LobbyProxy.NAME);
            lobbyProxy.SendRequestNext(true, true);
        }
        else if (m_tableMgr.State == enTableState.None)
        {
            LobbyProxy lobbyProxy = (LobbyProxy)AppFacade.Instance.RetrieveProxy(LobbyProxy.NAME);
            CommonTableProxy commonTableProxy = (CommonTableProxy)AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME);
            int coin = userProxy.UserInfo.coin;
            // If the coin balance still fits the table's zone, the player re-queues in the same
            // zone. Otherwise GetQuickZone picks a zone from the coins, and that zone is saved
            // back to the proxy.
            if (lobbyProxy.IsValidZone((enZoneId)commonTableProxy.zone, coin))
            {
                TipsNoticeView.Instance.ShowTipsGreen(I18nCfg.GetI18nWithLang("txt_room_end"));
                lobbyProxy.SendLobbyQueue(commonTableProxy.zone);
            }
            else
            {
                int oldZone = commonTableProxy.zone;
                enZoneId newZone = lobbyProxy.GetQuickZone(coin);
                commonTableProxy.zone = (int)newZone;
                string zoneName = I18nCfg.GetI18nWithLang(string.Format("txt_game_zone_name_{0}", commonTableProxy.zone));
                string tips = string.Empty;
                // Zone ids are compared as ints: a higher new zone shows the coin-exceed tip, a
                // lower one the not-enough tip, and an equal one shows none. Example: old 2, new 3
                // gives the exceed tip with the name from txt_game_zone_name_3 in brackets.
                if (commonTableProxy.zone > oldZone)
                {
                    tips = string.Format(I18nCfg.GetI18nWithLang("txt_game_zone_coin_exceed"), "【" + zoneName + "】");
                }
                else if (commonTableProxy.zone < oldZone)
                {
                    tips = string.Format(I18nCfg.GetI18nWithLang("txt_game_zone_coin_not_enough"), "【" + zoneName + "】");
                }

                if (!string.IsNullOrEmpty(tips))
                {
                    TipsNoticeView.Instance.ShowTipsGreen(tips);
                }
                // Queues with the zone now stored in commonTableProxy.zone, the same value used
                // for the tip.
                lobbyProxy.SendLobbyQueue(commonTableProxy.zone);
            }
        }
        //重置倍率
        View.SetMultiple(1);
        //隐藏任务信息
        View.SetTaskInfoActive(false);
        //隐藏AI发言框
        View.robotTipArea.Hide();
    }

    /// <summary>
    /// 设置退出按钮是否可用
    /// </summary>
    /// <param name="isActive"></param>
    public void SetExitBtnActive(bool isActive)
    {
        View.SetExitBtnActive(isActive);
    }

    private void OnClickExit()
    {
        LobbyProxy lobbyProxy = (LobbyProxy)AppFacade.Instance.RetrieveProxy(LobbyProxy.NAME);
        // Only asks the lobby to leave the queue; the scene change happens in OnExit, on
        // VIEW_B2_TABLE_EXIT_SUCCESS.
        lobbyProxy.SendLobbyQueueExit(true);
    }

    private void OnExit()
    {
        // Clears queued actions and table cards and stops all four turn sequences before leaving,
        // so no delayed pass or SetGameInit fires after the scene switch.
        View.ClearAllAction();
        View.ClearTableCards();
        StopPassSequence();
        StopReqSequence();
        StopClearPassSequence();
        StopFirstPlayDelaySequence();
        SceneUtil.GameGotoHall(GameConst.EntranceType.type_fromGame);
    }

    /// <summary>
    /// VIEW_B2_TABLE_ROOM_END
    /// </summary>
    private void OnRoomEnd(string reason)
    {
        // "cupRaceEnd" shows a one-button dialog whose button returns to the hall; any other
        // reason is handled by State below.
        if (reason == "cupRaceEnd")
        {
            MessageBoxCallback callback = new MessageBoxCallback();
            callback.middleName = I18nCfg.GetI18nWithLang("txt_sure");
            callback.middleBtnCb = delegate ()
            {
                SceneUtil.GameGotoHall(GameConst.EntranceType.type_fromGame);
            };
            callback.content = I18nCfg.GetI18nWithLang("txt_cup_over_exit_room");
            UIMgr.Instance.Show<MessageBoxView>(callback, false);
        }
        else
        {
            // After a result, every seat except Me is marked Empty at once, and 3 seconds later
            // the view draws each seat's state. The callback re-reads GameState, so a seat changed
            // in between, for example by OnAddPlayer setting Ready, shows the newer state.
            if (m_tableMgr.State == enTableState.ResultEnd)
            {
                m_tableMgr.State = enTableState.None;
                var list = new enTableSite[] { enTableSite.Face, enTableSite.Front, enTableSite.Next };
                foreach (var site in list)
                {
                    Player player = m_tableMgr.GetPlayer(site);
                    if (player != null)
                    {
                        player.GameState = enPlayerGameState.Empty;
                    }
                }
                Sequence seq = DOTween.Sequence();
                seq.AppendInterval(3);
                seq.OnComplete(() =>
                {
                    foreach (var site in list)
                    {
                        var player = m_tableMgr.GetPlayer(site);
                        if (player != null)
                        {
                            View.SetUserState(site, player.GameState, 0);
                        }
                    }
                });
                // Kept in cacheSequenceList so OnDestory can kill it.
                cacheSequenceList.Add(seq);
            }
            else if (m_tableMgr.State == enTableState.Continue)
            {
                m_tableMgr.State = enTableState.None;
                Sequence seq = DOTween.Sequence();
                seq.AppendInterval(0.2f);
                seq.OnComplete(() =>
                {
                    OnClickContinue();
                });
            }

            // Runs for every reason except "cupRaceEnd", whatever State was.
            if (m_tableMgr.GetTableType() == TableType.PersonaRoom)
            {
                PersonalTableProxy personalTableProxy = (PersonalTableProxy)AppFacade.Instance.RetrieveProxy(PersonalTableProxy.NAME);
                //退出房间后不进入排队
                personalTableProxy.SetIsEndRoom(true);
            }
        }
    }

    /// <summary>
    /// VIEW_B2_TABLE_PLAYER_NEXT_CONTINUE
    /// </summary>
    private void OnNextContinue(RequestNextRes res)
    {
        // Ignores continue replies outside the result or continue phases, for example after
        // OnRoomEnd has reset State to None.
        if (m_tableMgr.State != enTableState.ResultEnd
            && m_tableMgr.State != enTableState.Continue)
        {
            return;
        }

        enTableSite site = m_tableMgr.GetPlayerSite(res.player);
        Player player = m_tableMgr.GetPlayer(res.player);
        // res.next true maps to Playing and false to Ready. The player is not null-checked, so
        // res.player must already be seated in m_tableMgr.
        enPlayerGameState state = res.next ? enPlayerGameState.Playing : enPlayerGameState.Ready;
        player.GameState = state;
        View.SetUserState(site, state, 0);
    }




    /// <summary>
    /// VIE_W_TABLE_INIT_VIEW
    /// </summary>
    private void InitView()
    {
        //获取电池与网络状态
        AppFacade.Instance.SendNotification(Hall.NotiConst.VIEW_SDK_BATTERY_LEVEL_CHANGE_LEVEL);
        AppFacade.Instance.SendNotification(Hall.NotiConst.VIEW_SDK_NET_SIGNAL_CHANGE);
        PlayMediator playMediator = (PlayMediator)AppFacade.Instance.RetrieveMediator(PlayMediator.NAME);
        // PlayMediator is reset before any state-specific setup; the cast result is used without a
        // check, so it must be registered.
        playMediator.Reset();
        playMediator.HideNodeLegend();


        View.SetLastOneWarningActive(false);

        StoreProxy storeProxy = (StoreProxy)AppFacade.Instance.RetrieveProxy(StoreProxy.NAME);
        storeProxy.InitData();

        B2TableUtil.SoundIndex = 0;

        MgrHelper.Sound.PlayCommonEffect(108);
        MgrHelper.Sound.PlayBgMusic(11, true);

        ElvoBexBridgingMgr.Instance.GetBatteryLevel();
        ElvoBexBridgingMgr.Instance.GetNetworkSignal();

        CommonTableProxy commonTableProxy = (CommonTableProxy)AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME);

        int bet = commonTableProxy.bet;
        View.SetBet(bet);
        View.robotTipArea.Hide();
        View.SetNoticeActive(false);

        // State comes from the proxy's server state and selects the entry path: None or Queueing
        // go to OnQueue, Waiting sends ready, Start runs OnStart, RequestMove runs OnInitTable,
        // and ResultEnd does nothing.
        m_tableMgr.State = B2TableUtil.GetTabelState(commonTableProxy.state);
        Debug.Log("VIEW_BT_TABLE_INIT_VIEW State = " + m_tableMgr.State);
        switch (m_tableMgr.State)
        {
            case enTableState.None:
            case enTableState.Queueing:
                //进入排队状态
                OnQueue();
                break;
            case enTableState.Waiting:
                LobbyProxy lobbyProxy = (LobbyProxy)AppFacade.Instance.RetrieveProxy(LobbyProxy.NAME);
                lobbyProxy.SendReady();
                break;
            case enTableState.Start:
                OnStart();
                break;
            case enTableState.RequestMove:
                //玩家在发牌动画执行中断线，恢复状态后要重新播放发牌动画
                OnInitTable();
                break;
            // Rejoining a finished round takes no further action here.
            case enTableState.ResultEnd:
                break;
        }
    }


    /// <summary>
    /// 准备
    /// </summary>
    private void OnReady()
    {
    }


    /// <summary>
    /// 定义排队
    /// </summary>
    private void OnQueue()
    {
        // Classic four-player and cup rooms get the full waiting button set. Other types only hide
        // the waiting indicator and robot button and enable exit.
        TableType type = m_tableMgr.GetTableType();
        if (type == TableType.ClassicFourPlayerRoom
            || type == TableType.CupRoom)
        {
            SetPlayerView_Ready(true);
            SetButton_Waiting();
        }
        else
        {
            SetPlayerView_Ready(true);
            View.SetWaitingPlayer(false);
            View.SetRobotBtnActive(false);
            View.SetExitBtnActive(true);
        }
    }

    /// <summary>
    /// 设置牌桌上的玩家信息
    /// </summary>
    /// <param name="showWait">若是排队模式，是否显示空位闹钟</param>
    private void SetPlayerView_Ready(bool showWait)
    {
        CommonTableProxy commonTableProxy = (CommonTableProxy)AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME);

        //保存玩家座位
        m_tableMgr.InitPlayerInfo(commonTableProxy.me, commonTableProxy.players);

        // Starts with all four seats and removes each occupied one; the seats left over are drawn
        // empty. Example: with players on Me and Face, Next and Front stay in the set.
        HashSet<enTableSite> emptyPlayerSet = new HashSet<enTableSite>();
        emptyPlayerSet.Add(enTableSite.Me);
        emptyPlayerSet.Add(enTableSite.Next);
        emptyPlayerSet.Add(enTableSite.Front);
        emptyPlayerSet.Add(enTableSite.Face);

        //设置玩家数据
        foreach (TablePlayerInfo info in commonTableProxy.players)
        {
            enTableSite site = m_tableMgr.GetPlayerSite(info.player);
            View.InitUserInfo(site, info);
            Player player = m_tableMgr.GetPlayer(info.player);
            player.GameState = enPlayerGameState.Ready;
            View.SetUserState(site, enPlayerGameState.Ready, 0);
            emptyPlayerSet.Remove(site);
        }
        //设置空位
        foreach (enTableSite site in emptyPlayerSet)
        {
            View.InitUserInfo(site, null);
            // showWait true draws the leftover seats as Empty; false draws them as Nothing.
            if (showWait)
            {
                View.SetUserState(site, enPlayerGameState.Empty, 0);
            }
            else
            {
                View.SetUserState(site, enPlayerGameState.Nothing, 0);
            }
        }
    }

    /// <summary>
    /// 设置牌桌上的玩家信息
    /// </summary>
    private void SetPlayerView_Playing()
    {
        CommonTableProxy commonTableProxy = (CommonTableProxy)AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME);

        //保存玩家座位
        m_tableMgr.InitPlayerInfo(commonTableProxy.me, commonTableProxy.players);

        // Unlike the ready variant, seats without a player are left untouched here.
        foreach (TablePlayerInfo info in commonTableProxy.players)
        {
            enTableSite site = m_tableMgr.GetPlayerSite(info.player);
            View.InitUserInfo(site, info);
            Player player = m_tableMgr.GetPlayer(info.player);
            player.GameState = enPlayerGameState.Playing;
            View.SetUserState(site, enPlayerGameState.Playing, 0);

        }
    }

    /// <summary>
    /// 定义排队情况下的按钮显示
    /// </summary>
    private void SetButton_Waiting()
    {
        //功能按钮
        View.SetFunctionBtn(enB2TableFunTab.enRecordCard, false);
        View.SetFunctionBtn(enB2TableFunTab.enHistoryRecord, false);
        View.SetFunctionBtn(enB2TableFunTab.enHighAIAuto, false);
        //聊天按钮
        View.SetFunctionBtn(enB2TableFunTab.enSetting, true);
        View.SetStickerBtnActive(true);
        View.SetRobotBtnActive(false);
        View.SetExitBtnActive(true);
        View.SetWaitingPlayer(true);
    }

    /// <summary>
    /// 定义一局结束后的排队状态按钮显示
    /// </summary>
    private void SetButton_Continue()
    {
        View.SetFunctionBtn(enB2TableFunTab.enRecordCard, false);
        View.SetFunctionBtn(enB2TableFunTab.enHistoryRecord, false);
        View.SetFunctionBtn(enB2TableFunTab.enHighAIAuto, false);
        View.SetFunctionBtn(enB2TableFunTab.enSetting, true);
        View.SetStickerBtnActive(true);
        View.SetRobotBtnActive(false);
        // Exit is first disabled, then re-enabled for every table type except classic four-player,
        // which shows the waiting indicator instead.
        View.SetExitBtnActive(false);
        if (m_tableMgr.GetTableType() == TableType.ClassicFourPlayerRoom)
        {
            View.SetWaitingPlayer(true);
        }
        else
        {
            View.SetExitBtnActive(true);
        }
    }



    /// <summary>
    /// 定义游戏中的按钮显示
    /// </summary>
    private void SetButton_Playing()
    {
        CommonTableProxy commonTableProxy = (CommonTableProxy)AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME);

        //功能按钮
        View.SetFunctionBtn(enB2TableFunTab.enRecordCard, commonTableProxy.me.countCard);
        View.SetFunctionBtn(enB2TableFunTab.enHistoryRecord, commonTableProxy.me.historyRecord);
        View.SetFunctionBtn(enB2TableFunTab.enHighAIAuto, commonTableProxy.me.highLevelAiAuto);

        //聊天按钮
        View.SetFunctionBtn(enB2TableFunTab.enSetting, true);
        View.SetStickerBtnActive(true);

        View.SetAIAutoPlay(GameCacheData.IsUseHighLevelAI);

        View.SetRobotBtnActive(false);
        View.SetExitBtnActive(false);
        View.SetWaitingPlayer(false);
    }




    /// <summary>
    /// 该局游戏开始自动把状态设置为等待可以发牌了
    /// </summary>
    private void OnStartGame()
    {
        m_tableMgr.State = enTableState.Waiting;
    }

    public void GameStart()
    {
        SetPlayerView_Playing();
        SetButton_Playing();
        // Restarts the count that OnMoved uses to decide on auto play.
        m_myOperator = 0;
    }


    private void OnInitTable()
    {
        CommonTableProxy commonTableProxy = (CommonTableProxy)AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME);
        Debug.LogFormat("StatusRespondStatus state {0}", commonTableProxy.state);

        // Re-reads State from the proxy. A finished round shows a red tip and returns to the hall
        // after 1 second, skipping all seat setup.
        m_tableMgr.State = B2TableUtil.GetTabelState(commonTableProxy.state);
        if (m_tableMgr.State == enTableState.ResultEnd)
        {
            //退出牌局
            TipsNoticeView.Instance.ShowTipsRed("牌局已結束!");
            Sequence seq = DOTween.Sequence();
            seq.AppendInterval(1.0f);
            seq.OnComplete(() =>
            {
                SceneUtil.GameGotoHall(GameConst.EntranceType.type_fromGame);
            });
            return;
        }

        // Seat info is refreshed for every listed player before the move phase is rebuilt.
        foreach (var info in commonTableProxy.players)
        {
            enTableSite site = m_tableMgr.GetPlayerSite(info.player);
            View.InitUserInfo(site, info);
        }
        // In the move phase, the deal is replayed, the turn timer restored and the plays since the
        // current player's last move redrawn.
        if (m_tableMgr.State == enTableState.RequestMove)
        {
            // 刷新GUI
            PlayMediator playMediator = (PlayMediator)AppFacade.Instance.RetrieveMediator(PlayMediator.NAME);
            playMediator.DoDeal();
            View.UpdateRevengeEff();
            View.SetTaskInfoActive(true);
            enTableSite site = m_tableMgr.GetPlayerSite(commonTableProxy.stateData.player);
            // Buttons are built only when the local seat is to move; other seats get a null ctrl.
            GameBtnCtrl ctrl = site == enTableSite.Me ? GetBtnCtrl(commonTableProxy.stateData) : null;
            // The remaining time is stateData.timeout minus the current server time. Example:
            // timeout 1000 at server time 985 gives 15 seconds.
            playMediator.SetGameInit(site, commonTableProxy.stateData.timeout - TJTimeMgr.Instance.GetServerTime(), ctrl, IsLastOneTips(site));

            // Redraws the table plays from history before InitHistory stores the same list in the
            // manager.
            InitPlayCards(commonTableProxy.stateData.player, commonTableProxy.history);

            m_tableMgr.InitHistory(commonTableProxy.history);
        }
    }

    /// <summary>
    /// 添加玩家
    /// </summary>
    /// <param name="info"></param>
    private void OnAddPlayer(TablePlayerInfo info)
    {
        // AddPlayer must come before GetPlayerSite and GetPlayer so the new id has a seat.
        m_tableMgr.AddPlayer(info.player, info.profile);
        enTableSite site = m_tableMgr.GetPlayerSite(info.player);
        View.InitUserInfo(site, info);
        Player player = m_tableMgr.GetPlayer(info.player);
        player.GameState = enPlayerGameState.Ready;
        View.SetUserState(site, enPlayerGameState.Ready, 0);
    }

    /// <summary>
    /// 移除玩家
    /// </summary>
    /// <param name="playerId"></param>
    private void OnRemovePlayer(int playerId)
    {
        // The seat is read before RemovePlayer at the end, while the id is still registered.
        enTableSite site = m_tableMgr.GetPlayerSite(playerId);
        // Classic four-player rooms keep the profile and show Empty; personal rooms show Empty and
        // clear the profile; other types clear the profile and show Nothing.
        if (m_tableMgr.GetTableType() == TableType.ClassicFourPlayerRoom)
        {
            View.SetUserState(site, enPlayerGameState.Empty, 0);
        }
        else if (m_tableMgr.GetTableType() == TableType.PersonaRoom)
        {
            View.SetUserState(site, enPlayerGameState.Empty, 0);
            View.UpdateUserInfo(site, null);
        }
        else
        {
            View.SetUserState(site, enPlayerGameState.Nothing, 0);
            View.UpdateUserInfo(site, null);
        }
        m_tableMgr.RemovePlayer(playerId);
    }

    /// <summary>
    /// 设置玩家信息
    /// </summary>
    /// <param name="kval"></param>
    private void UpdateUserInfo(KeyValuePair<int, TablePlayerInfo> kval)
    {
        int playerId = kval.Key;
        TablePlayerInfo info = kval.Value;
        // Updates both the player model and the view; the player must already be seated, as
        // GetPlayer's result is used unchecked.
        enTableSite site = m_tableMgr.GetPlayerSite(playerId);
        Player player = m_tableMgr.GetPlayer(site);
        player.InitUserInfo(info.profile);
        View.UpdateUserInfo(site, info);
    }

    /// <summary>
    /// 重连牌局中的牌面还原
    /// </summary>
    /// <param name="logList"></param>
    /// <param name="curPlayer"></param>
    private void InitPlayCards(int curPlayer, List<PlayerCardSuit> logList)
    {
        // Walks history from newest to oldest, redrawing each entry until it reaches the current
        // player's own last entry. Example: history A, B, C, D with current player B redraws D,
        // then C, and stops at B.
        if (logList == null || logList.Count == 0)
        {
            return;
        }
        for (int i = logList.Count - 1; i >= 0; i--)
        {
            PlayerCardSuit log = logList[i];
            //当是重连玩家的上一把牌，结束循环（因为此时该玩家已经出牌了，还原的时候不应该包含）
            if (log.player == curPlayer)
            {
                break;
            }
            enTableSite site = m_tableMgr.GetPlayerSite(log.player);
            // An entry with no meld or no cards is drawn as a pass.
            if (log.meld != null
                && log.meld.cards != null
                && log.meld.cards.Count > 0)
            {
                List<CardVo> list = CommonTableProxy.Msg2Card(log.meld.cards);
                CardListVo suit = new CardListVo(list);
                PlayMediator playMediator = (PlayMediator)AppFacade.Instance.RetrieveMediator(PlayMediator.NAME);
                playMediator.DoPlayCards(site, m_tableMgr.GetPlayer(site), suit);
            }
            else
            {
                //pass
                PlayMediator playMediator = (PlayMediator)AppFacade.Instance.RetrieveMediator(PlayMediator.NAME);
                playMediator.Pass(site, m_tableMgr.GetPlayer(site));
            }
        }
    }


    /// <summary>
    /// VIE_B2_TABLE_ON_VS_EFFECT
    /// </summary>
    private void OnVSEffect(ClassicTableRespondStatus status)
    {
        //设置头像血条
        UIMgr.Instance.Show<RevengeEffectView>(status);
    }




    /// <summary>
    /// 开始游戏
    /// </summary>
    private void OnStart()
    {
        // 刷新GUI
        PlayMediator playMediator = (PlayMediator)AppFacade.Instance.RetrieveMediator(PlayMediator.NAME);
        // OnInitTable refreshes State and seats from the proxy before the deal animation starts.
        OnInitTable();
        playMediator.DoDeal();
        View.UpdateRevengeEff();
        View.SetTaskInfoActive(true);

        m_startTime = TJTimeMgr.Instance.GetServerTime();

        CommonTableProxy commonTableProxy = (CommonTableProxy)AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME);

        // Turns off the cached high-level AI preference when this player lacks that feature for
        // the round.
        if (!commonTableProxy.me.highLevelAiAuto && GameCacheData.IsUseHighLevelAI)
        {
            GameCacheData.IsUseHighLevelAI = false;
        }
    }

    public void SetHighAutoLevelNum(int time)
    {
        View.propTipArea.SetHighAutoLevelNum((int)time);
    }

    /// <summary>
    /// 判断是不是有一张的警告
    /// </summary>
    /// <returns></returns>
    private bool IsLastOneTips(enTableSite site)
    {
        // True only on the local player's turn while the Next seat holds exactly one card, and
        // then only if the local player owns the last play, nobody has played yet, or the front
        // play is a single card. Example: Next has 1 card and Front played a pair, so the result
        // is false.
        if (site != enTableSite.Me)
        {
            return false;
        }
        if (m_tableMgr.GetPlayer(enTableSite.Next).GetHandCardCount() != 1)
        {
            return false;
        }
        Player me = m_tableMgr.GetPlayer(enTableSite.Me);
        //我的出牌，并且桌子上最后两手必须不是自己的牌
        if (me == m_tableMgr.FrontPlayer || m_tableMgr.FrontPlayer == null)
        {
            return true;
        }
        if (m_tableMgr.FrontCards != null && m_tableMgr.FrontCards.GetCards().Count == 1)
        {
            return true;
        }
        return false;
    }

    private void OnCancleAutoPlay()
    {

        Player me = m_tableMgr.GetPlayer(enTableSite.Me);
        // Only while the local player is TablePlaying are the play and pass buttons rebuilt from
        // the current state data and handed back to PlayMediator; the robot indicator is cleared
        // either way.
        if (me != null && me.State == enPlayerState.TablePlaying)
        {
            CommonTableProxy commonTableProxy = (CommonTableProxy)AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME);
            GameBtnCtrl ctrl = GetBtnCtrl(commonTableProxy.stateData);
            PlayMediator playMediator = (PlayMediator)AppFacade.Instance.RetrieveMediator(PlayMediator.NAME);
            playMediator.SetMyGameCtrl(ctrl);
        }
        View.SetRobing(false);
    }

    /// <summary>
    /// 设置是否下一局自动开始播放
    /// </summary>
    /// <param name="auto"></param>
    private void SendUserUpdateAutoNextGame(bool auto)
    {
        UserProxy userProxy = (UserProxy)AppFacade.Instance.RetrieveProxy(UserProxy.NAME);
        // Sends the setting to the server and updates the view immediately, without waiting for a
        // reply.
        userProxy.SendUserUpdateAutoNextGame(auto);
        View.ChangeNextOpenGameState(auto);
    }

    /// <summary>
    /// 可能包含要3
    /// </summary>
    /// <param name="data2"></param>
    private void OnReqMove(StateDataVo data2)
    {
        Debug.Log("--- OnReqMove data");
        // All pending turn sequences are stopped first. The clear-pass one is completed rather
        // than dropped, so an earlier pending ClearPass runs now.
        StopPassSequence();
        StopReqSequence();
        StopClearPassSequence();
        StopFirstPlayDelaySequence();
        //移除上一把牌和提示上一把PASS
        enTableSite site = m_tableMgr.GetPlayerSite(data2.player);
        GameBtnCtrl ctrl = null;
        // Computed before any delay, so the tip reflects the table as it is when the request
        // arrives.
        bool nextPlayerOneCardsTips = IsLastOneTips(site);
        // When the seat to move is the current front player, ClearPass for that seat runs one
        // second later.
        if (m_tableMgr.GetPlayer(site) == m_tableMgr.FrontPlayer) {
            m_clearPassSequence = DOTween.Sequence();
            m_clearPassSequence.AppendInterval(1f);
            m_clearPassSequence.OnComplete(() =>
            {
                m_clearPassSequence = null;
                PlayMediator playMediator = (PlayMediator)AppFacade.Instance.RetrieveMediator(PlayMediator.NAME);
                playMediator.ClearPass(site);
            });
            View.AddToCacheSequenceList(m_clearPassSequence);
        }

        // timeClock starts at data2.timeout and is the countdown handed to SetGameInit.
        int timeClock = data2.timeout;
        if (site == enTableSite.Me)
        {
            Debug.Log("\u00A0我--- OnReqMove");
            // Buttons are built only for the local seat; m_myOperator counts this turn.
            ctrl = GetBtnCtrl(data2);

            m_myOperator++;

            //没有牌，启动PASS倒计时
            if (!ctrl.play)
            {
                // The cap also shortens the countdown passed to SetGameInit below, since timeClock
                // is reused. Example: timeout 15 with m_passTimeOut 5 gives an auto pass and a
                // shown countdown of 5 s.
                if (timeClock > m_passTimeOut)
                {
                    timeClock = m_passTimeOut;
                }

                m_passSequence = DOTween.Sequence();
                m_passSequence.AppendInterval(timeClock);
                // The automatic pass goes through SendMove like a manual pass, so it gets the same
                // checks and resets m_myOperator.
                m_passSequence.OnComplete(() =>
                {
                    m_passSequence = null;
                    KeyValuePair<enPlayOperationType, List<CardVo>> kp = new KeyValuePair<enPlayOperationType, List<CardVo>>(enPlayOperationType.Pass, null);
                    SendMove(kp);
                });
            }
        }
        // time is the value given to m_tableMgr.OnReqMove: server time + 1 normally, 4 more on the
        // first move after dealing, and 5 more again if that first move is local with auto play
        // open. Example: server time 100 gives 101, 105 or 110.
        int time = TJTimeMgr.Instance.GetServerTime() + 1;
        //发牌动画后第一次出牌是特殊情况,为红点 + 要三
        if (data2.isFirst)
        {
            // The first move waits 4 seconds for the deal animation, and SetGameInit gets the
            // remaining countdown. Example: timeClock 20 shows 16.
            int offeset = 4;
            m_reqSequence = DOTween.Sequence();
            m_reqSequence.AppendInterval(offeset);
            m_reqSequence.OnComplete(() =>
            {
                if (m_reqSequence == null)
                {
                    return;
                }
                m_reqSequence = null;
                PlayMediator playMediator = (PlayMediator)AppFacade.Instance.RetrieveMediator(PlayMediator.NAME);
                if (playMediator != null)
                {
                playMediator.SetGameInit(site, timeClock - offeset, ctrl, nextPlayerOneCardsTips);
                }
            });
            time += 4;
            if (site == enTableSite.Me && GameCacheData.IsOpenAutoPlay)
            {
                time += 5;
            }
        }
        else
        {
            if (site == enTableSite.Me)
            {
                Player me = MgrHelper.Table.GetPlayer(enTableSite.Me);
                // When the local player's last suit is valid, time is the current server time,
                // without the +1.
                if (MgrHelper.Table.IsLastOneSuitValid(me))
                {
                    time = TJTimeMgr.Instance.GetServerTime();
                }
            }
            Debug.Log("--- 出牌 = " + site);
            PlayMediator playMediator = (PlayMediator)AppFacade.Instance.RetrieveMediator(PlayMediator.NAME);
            playMediator.SetGameInit(site, timeClock, ctrl, nextPlayerOneCardsTips);
        }
        m_tableMgr.OnReqMove(site, time);
    }

    /// <summary>
    /// 获取牌中最大的那个
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    private CardVo GetBigCard(List<CardVo> list)
    {
        // Starts from the 3 of diamonds and keeps any card that compares greater, so an empty list
        // returns that 3 of diamonds.
        CardVo card = new CardVo(enCardNum.en3, enCardColor.Diamonds);
        foreach (var item in list)
        {
            if (item.Compare(card) == enCardCompare.enGreater)
            {
                card = item;
            }
        }
        return card;
    }



    /// <summary>
    /// 发送服务器是否选牌
    /// </summary>
    /// <param name="kp"></param>
    private void SendMove(KeyValuePair<enPlayOperationType, List<CardVo>> kp)
    {
        // When the Next seat has one card left, two moves are refused with a red tip and nothing
        // is sent: a single card other than the local hand's highest, or a pass while the front
        // play is a single card below that highest card. Example: front single 9 and my highest K,
        // so the pass is refused.
        int nextCount = m_tableMgr.GetPlayer(enTableSite.Next).GetHandCardCount();
        if (nextCount == 1)
        {
            CardVo bigCard = GetBigCard(m_tableMgr.GetPlayer(enTableSite.Me).HandCard);
            // 出牌
            if (kp.Key == enPlayOperationType.Play)
            {
                List<CardVo> cardList = kp.Value;
                CardVo card = cardList[0];
                if (cardList.Count == 1 && card.Compare(bigCard) != enCardCompare.enEqual)
                {
                    TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_next_play_one_1"));
                    return;
                }
            }
            else
            {
                CardListVo front = m_tableMgr.FrontCards;
                if (front != null && front.GetCards().Count == 1)
                {
                    CardVo frontCard = front.GetCards()[0];
                    if (bigCard.Compare(frontCard) == enCardCompare.enGreater)
                    {
                        TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_next_play_one_2"));
                        return;
                    }
                }
            }
        }


        // The pending automatic pass is cancelled only after the checks above, so a refused move
        // leaves it running.
        if(m_passSequence != null)
        {
            m_passSequence.Kill(false);
            m_passSequence = null;
        }


        // Reset even if the play then fails validation below.
        m_myOperator = 0;
        CommonTableProxy commonTableProxy = (CommonTableProxy)AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME);
        if (kp.Key == enPlayOperationType.Play)
        {
            List<CardVo> list = kp.Value;
            if (commonTableProxy != null)
            {
                // Plays are validated locally against the front play. Only a valid play disables
                // the controls and is sent; otherwise the error code is shown as a red tip and the
                // turn stays open.
                CardRuleResult result = CardRule.IsValidCards(m_tableMgr.GetPlayer(enTableSite.Me), list, m_tableMgr.FrontPlayer, m_tableMgr.FrontCards);
                if (result.Valid)
                {
                    PlayMediator playMediator = (PlayMediator)AppFacade.Instance.RetrieveMediator(PlayMediator.NAME);
                    playMediator.UpdateCtrlBtnState(false);
                    commonTableProxy.SendMove(kp.Key, new CardListVo(list));
                    playMediator.SetActiveMeCtrl(false);
                }
                else
                {
                    TipsNoticeView.Instance.ShowTipsRed(result.ErrorCode);
                }
            }
        }
        else
        {
            PlayMediator playMediator = (PlayMediator)AppFacade.Instance.RetrieveMediator(PlayMediator.NAME);
            if (playMediator != null)
            {
                playMediator.UpdateCtrlBtnState(false);
                playMediator.SetActiveMeCtrl(false);
            }
            // Passes skip validation and are sent with null cards.
            commonTableProxy.SendMove(kp.Key, null);
        }
    }

    /// <summary>
    /// 服务器返回玩家出牌
    /// </summary>
    private void OnMoved(MovedViewData data)
    {
        // A confirmed move cancels any pending delayed first-move init.
        StopReqSequence();
        enTableSite site = m_tableMgr.GetPlayerSite(data.player);
        Player player = m_tableMgr.GetPlayer(site);
        // The cards leave the mover's hand and the manager records the play before anything is
        // drawn.
        player.RemoveHandCards(data.cards);
        m_tableMgr.OnPlayCards(site, data.cards);
        if (data.rule != enB2Rule.Pass)
        {
            // A 13-card play is queued as a Dragon action after 0.2 s instead of being drawn at
            // once.
            if (data.cards.GetCards().Count == 13)
            {
                Sequence seq = DOTween.Sequence();
                seq.PrependInterval(0.2f);
                seq.OnComplete(() =>
                {
                    ActionCallBack actionCB = new ActionCallBack();
                    actionCB.actionType = ActionType.Dragon;
                    actionCB.action = delegate ()
                    {
                        PlayMediator playMediator = (PlayMediator)AppFacade.Instance.RetrieveMediator(PlayMediator.NAME);
                        playMediator.DoPlayCards(site, player, data.cards);
                        actionCB.isOver = true;
                    };
                    AddAction(actionCB);
                });
            }
            else
            {
                PlayMediator playMediator = (PlayMediator)AppFacade.Instance.RetrieveMediator(PlayMediator.NAME);
                playMediator.DoPlayCards(site, player, data.cards);
            }
        }
        else
        {
            PlayMediator playMediator = (PlayMediator)AppFacade.Instance.RetrieveMediator(PlayMediator.NAME);
            playMediator.Pass(site, player);
        }
        // After a Front-seat move, InitRuleCtrl recomputes the rule tip buttons against the
        // updated front play.
        if (site == enTableSite.Front)
        {
            InitRuleCtrl();
        }
        if (site == enTableSite.Me && m_myOperator > 2 && !GameCacheData.IsOpenAutoPlay)
        {
            View.StartAutoPlay(true);
        }
    }

    /// <summary>
    /// VIEW_B2_TABEL_ALL_MOVE
    /// </summary>
    private void OnAllMove(AllMovedRes data)
    {
        View.SetLastOneWarningActive(false);
        // All four seats move to Result; each site must hold a player, as GetPlayer's result is
        // used unchecked.
        var array = new enTableSite[] { enTableSite.Me, enTableSite.Next, enTableSite.Face, enTableSite.Front };
        foreach (var site in array)
        {
            Player player = m_tableMgr.GetPlayer(site);
            player.GameState = enPlayerGameState.Result;
        }

        TaskProxy taskProxy = (TaskProxy)AppFacade.Instance.RetrieveProxy(TaskProxy.NAME);
        taskProxy.SendTaskInfo();

        PlayMediator media = (PlayMediator)AppFacade.Instance.RetrieveMediator(PlayMediator.NAME);
        media.HideAutoPlay();

        // From here on, OnNextContinue and OnRoomEnd treat the table as past its result.
        m_tableMgr.State = enTableState.ResultEnd;

        // Rounds ending within 10 s of OnStart wait 4 s before the result and others 1.5 s.
        // Example: start 100 and end 108 gives 4 s.
        float delayShowLoseTime = 1.5f;
        if (TJTimeMgr.Instance.GetServerTime() - m_startTime <= 10)
        {
            delayShowLoseTime = 4.0f;
        }

        Sequence seq = DOTween.Sequence();
        seq.PrependInterval(delayShowLoseTime);
        seq.OnComplete(() =>
        {
            ActionCallBack callback = new ActionCallBack();
            callback.actionType = ActionType.AllMove;
            // The seat that emptied its hand becomes the winner for ShowWinEffect, and first stays
            // None if none did. The local player's coin balance is also copied from the result.
            callback.action = delegate ()
            {
                enTableSite first = enTableSite.None;
                foreach (var player in data.players)
                {
                    enTableSite site = m_tableMgr.GetPlayerSite(player.player);
                    if (B2TableUtil.IsEmptyCards(player))
                    {
                        first = site;
                    }
                    if (site == enTableSite.Me)
                    {
                        UserProxy userProxy = (UserProxy)AppFacade.Instance.RetrieveProxy(UserProxy.NAME);
                        userProxy.UserInfo.coin = player.profile.coin;
                        if (B2TableUtil.IsWin(player))
                        {
                            MgrHelper.Sound.PlayRoleEffect(-1, 22);
                        }
                        else
                        {
                            MgrHelper.Sound.PlayRoleEffect(-1, 23);
                        }
                    }
                }
                float heightlightTime = 0.8f;
                float loseTime = 1.8f;
                media.ShowWinEffect(first, heightlightTime, loseTime);
                Sequence sq = DOTween.Sequence();
                // The result UI starts after the 0.8 s highlight plus the 1.8 s lose effect, 2.6 s
                // in total.
                sq.PrependInterval(heightlightTime + loseTime);
                sq.OnComplete(() =>
                {
                    callback.isOver = true;
                    View.ClearTableCards();
                    //更新玩家继续按钮状态
                    SetButton_Continue();
                    //计时转圈
                    int leftTIme = data.requestNextDateline - TJTimeMgr.Instance.GetServerTime();
                    // The continue countdown is clamped to 1 to 60 s. Example: a deadline 90 s
                    // away shows 60, and one already past shows 1.
                    leftTIme = Mathf.Min(60, Mathf.Max(1, leftTIme));
                    foreach (var player in data.players)
                    {
                        enTableSite site = m_tableMgr.GetPlayerSite(player.player);
                        TablePlayerInfo info = new TablePlayerInfo();
                        info.currency = player.resultCurrency;
                        info.profile = player.profile;
                        Player player2 = m_tableMgr.GetPlayer(site);
                        if (player2 == null)
                        {
                            continue;
                        }
                        // Seats still in Result get new info and a continue clock. Seats marked
                        // Empty in between are skipped, and any other seat only gets updated info.
                        if (player2.GameState == enPlayerGameState.Result)
                        {
                            View.UpdateUserInfo(site, info);
                            player2.GameState = enPlayerGameState.ContinueClock;
                            View.SetUserState(site, enPlayerGameState.ContinueClock, leftTIme);
                        }
                        else
                        {
                            if (player2.GameState == enPlayerGameState.Empty)
                            {
                                continue;
                            }
                            View.UpdateUserInfo(site, info);
                        }


                    }
                    // Other panels are closed and the multiple panel hidden before ResultView
                    // opens.
                    GameResultPrepared();
                    AppFacade.Instance.SendNotification(NotiConst.VIEW_B2_TABLE_HIDE_MULTIPLE_PAN);
                    UIMgr.Instance.Show<ResultView>(data);
                    MgrHelper.Sound.PlayCommonEffect(113);
                });
                View.AddToCacheSequenceList(sq);
            };
            AddAction(callback);
        });
        View.AddToCacheSequenceList(seq);
    }

    public void OnClick_Exit()
    {
        View.OnClick_Exit();
    }

    /// <summary>
    /// 初始化提示牌类型
    /// </summary>
    private void InitRuleCtrl()
    {
        // For each rule in B2Rule.cardGroupArray, a tip button is enabled only if
        // GetAllTipsCardSuit returns at least one suit for the hand against the front play.
        // Duplicate rules in that array would make Dictionary.Add throw.
        Dictionary<enB2Rule, bool> dic = new Dictionary<enB2Rule, bool>();
        Player player = m_tableMgr.GetPlayer(enTableSite.Me);
        for (int i = 0; i < B2Rule.cardGroupArray.Length; i++)
        {
            enB2Rule rule = B2Rule.cardGroupArray[i];
            List<CardListVo> list = B2AIUtil.GetAllTipsCardSuit(rule, player, player.HandCard, m_tableMgr.FrontPlayer, m_tableMgr.FrontCards,
                true);
            bool isAct = list != null && list.Count > 0;
            dic.Add(rule, isAct);
        }
        PlayMediator playMediator = (PlayMediator)AppFacade.Instance.RetrieveMediator(PlayMediator.NAME);
        playMediator.SetActiveTipsCtrl(dic);
    }

    /// <summary>
    /// 提示牌操作工作
    /// </summary>
    private void OnTipsCards()
    {
        // With no tip available, the tips button acts as a pass click; otherwise the suggested
        // cards are selected.
        CardListVo tipsCards = m_tableMgr.OnClickCardsTips();
        if (tipsCards == null)
        {
            PlayMediator playMediator = (PlayMediator)AppFacade.Instance.RetrieveMediator(PlayMediator.NAME);
            playMediator.OnClick_Pass();
        }
        else
        {
            PlayMediator playMediator = (PlayMediator)AppFacade.Instance.RetrieveMediator(PlayMediator.NAME);
            playMediator.OnClickCards(tipsCards);
        }
    }

    /// <summary>
    /// 选牌变更后外部的操作
    /// </summary>
    private void OnUpdateBtn_Play()
    {
        PlayMediator playMediator = (PlayMediator)AppFacade.Instance.RetrieveMediator(PlayMediator.NAME);
        List<CardVo> list = playMediator.GetSelectCards();
        OnUpdateBtn_Play(list);
    }

    private void OnUpdateBtn_Play(List<CardVo> cardList)
    {
        PlayMediator playMediator = (PlayMediator)AppFacade.Instance.RetrieveMediator(PlayMediator.NAME);

        // The play button is enabled only for a non-empty selection that CardRule accepts against
        // the front play.
        if (cardList == null || cardList.Count == 0)
        {
            playMediator.UpdateBtn_Play(false);
        }
        else
        {
            CardRuleResult cardRule = CardRule.IsValidCards(m_tableMgr.GetPlayer(enTableSite.Me), cardList, m_tableMgr.FrontPlayer, m_tableMgr.FrontCards);
            bool active = cardRule.Valid;
            playMediator.UpdateBtn_Play(active);
        }
    }


    /// <summary>
    /// 点击了一种规则，返回对应的牌组
    /// </summary>
    /// <param name="rule"></param>
    private void OnClickCard(enB2Rule rule)
    {
        // A null from the manager only logs, and the selection stays unchanged.
        CardListVo cards = m_tableMgr.OnClickCardsTips(rule);
        if (cards == null)
        {
            Debug.Log("Card Button Error");
            return;
        }
        PlayMediator playMediator = (PlayMediator)AppFacade.Instance.RetrieveMediator(PlayMediator.NAME);
        playMediator.OnClickCards(cards);
    }

    private void OnStraightFlush()
    {
        OnClickCard(enB2Rule.StraightFlush);
    }

    private void OnFourSingle()
    {
        OnClickCard(enB2Rule.FourWithSingle);
    }

    private void OnGourd()
    {
        OnClickCard(enB2Rule.Gourd);
    }

    private void OnStraight()
    {
        OnClickCard(enB2Rule.Straight);
    }

    private void OnFlush()
    {
        OnClickCard(enB2Rule.Flush);
    }

    private void OnPair()
    {
        OnClickCard(enB2Rule.Pair);
    }

    private void OnThree()
    {
        OnClickCard(enB2Rule.Three);
    }

    /// <summary>
    /// 手上是否有牌可以能出，红桃优先出
    /// </summary>
    /// <returns></returns>
    private bool HasCardsSuit(StateDataVo stateData)
    {
        bool firstPlay = stateData.isFirst;
        bool isRank3 = stateData.IsRestrictRank3();
        Player meInfo = m_tableMgr.GetPlayer(enTableSite.Me);
        // On the first move without the rank-3 restriction, the local player is passed as the
        // front player, so FrontCards are checked as if the local player had played them;
        // otherwise the real front player is used.
        if (firstPlay && !isRank3)
        {
            return AIUtil.HasCardsSuit(meInfo, meInfo.HandCard, meInfo, m_tableMgr.FrontCards);
        }
        else
        {
            return AIUtil.HasCardsSuit(meInfo, meInfo.HandCard, m_tableMgr.FrontPlayer, m_tableMgr.FrontCards);
        }
    }

    /// <summary>
    /// 自己是不是能启动Pass
    /// </summary>
    /// <returns></returns>
    private bool CanPass(StateDataVo stateData)
    {
        // With no front player, passing is allowed only if the state's last meld has a nonzero
        // player id. If the local player made the front play, passing is refused; any other front
        // player allows it.
        if (m_tableMgr.FrontPlayer == null)
        {
            if (stateData.lastMeld.player != 0)
            {
                return true;
            }
            return false;
        }
        if (m_tableMgr.FrontPlayer.Site == enTableSite.Me)
        {
            return false;
        }
        return true;
    }

    private GameBtnCtrl GetBtnCtrl(StateDataVo stateData)
    {
        // OnReqMove starts the automatic pass timer when play is false.
        GameBtnCtrl ctrl = new GameBtnCtrl();
        ctrl.play = HasCardsSuit(stateData);
        ctrl.pass = CanPass(stateData);
        return ctrl;
    }

    private void OnSocketDisconnect()
    {
        MgrHelper.Game.PopConnectErrorWindow(I18nCfg.GetI18nWithLang("txt_network_break"));
    }

    private void OnShowStickerView()
    {
        UIMgr.Instance.Show<MessageView>();
    }

    private void OnShowGiftView(enTableSite site)
    {
        // The player at the site must exist; its id and profile are passed to the gift view as a
        // pair.
        Player player = m_tableMgr.GetPlayer(site);
        UIMgr.Instance.Show<OtherPlayerGiftView>(new KeyValuePair<int,BriefUserInfoVo>(player.PlayerId,player.UserInfo));
    }

    private void OnShowMeDetail()
    {
        Player player = m_tableMgr.GetPlayer(enTableSite.Me);
        UIMgr.Instance.Show<MePlayerInfoView>(player.UserInfo);
    }

    /// <summary>
    /// VIEW_B2_TABLE_GAME_DEAL_END
    /// </summary>
    private void OnCheckFuncView()
    {
        // 0.5 s after dealing ends, reapplies the saved auto play, card record and history
        // choices, then enables the robot button.
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(0.5f);
        seq.OnComplete(delegate ()
        {
            //检测功能是否全部打开
            if (GameCacheData.IsOpenAutoPlay)
            {
                //开启自动出牌
                View.StartAutoPlay(true);
            }
            //检查记牌器
            CheckFuncRecord();
            //检查历史战绩
            CheckFuncHistory();

            View.SetRobotBtnActive(true);
        });
    }

    /// <summary>
    /// 开启记牌器
    /// </summary>
    private void CheckFuncRecord()
    {
        CommonTableProxy commonTableProxy = (CommonTableProxy)AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME);
        // The record view opens only if the player saved it as open and also has the countCard
        // feature; otherwise it is closed.
        if (GameCacheData.IsOpenCardsRecord && commonTableProxy.me.countCard)
        {
            ShowFuncRecord();
        }
        else
        {
            HideFuncRecord();
        }
    }

    public void ShowFuncRecord(bool isSaveStatus = false)
    {
        // isSaveStatus stores the choice in GameCacheData so CheckFuncRecord restores it next
        // round; the default only changes visibility.
        if (isSaveStatus)
        {
            GameCacheData.IsOpenCardsRecord = true;
        }
        UIMgr.Instance.Show<FunctionRecordView>();
    }
    public void HideFuncRecord(bool isSaveStatus = false)
    {
        if (isSaveStatus)
        {
            GameCacheData.IsOpenCardsRecord = false;
        }
        UIMgr.Instance.Close<FunctionRecordView>();
    }

    /// <summary>
    /// 开启历史战绩
    /// </summary>
    private void CheckFuncHistory()
    {
        CommonTableProxy commonTableProxy = (CommonTableProxy)AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME);
        if (GameCacheData.IsOpenHistoryRecord && commonTableProxy.me.historyRecord)
        {
            ShowFuncHistory();
        }
        else
        {
            HideFuncHistory();
        }
    }

    public void ShowFuncHistory(bool isSaveStatus = false)
    {
        // isSaveStatus stores the choice in GameCacheData so CheckFuncHistory restores it next
        // round.
        if (isSaveStatus)
        {
            GameCacheData.IsOpenHistoryRecord = true;
        }
        UIMgr.Instance.Show<FunctionHistoryView>();
    }
    public void HideFuncHistory(bool isSaveStatus = false)
    {
        if (isSaveStatus)
        {
            GameCacheData.IsOpenHistoryRecord = false;
        }
        UIMgr.Instance.Close<FunctionHistoryView>();
    }

    private void StartAutoPlay()
    {
        PlayMediator playMediator = (PlayMediator)AppFacade.Instance.RetrieveMediator(PlayMediator.NAME);
        playMediator.NotifyHandCardsRect();
    }

    private void StopPassSequence()
    {
        if(m_passSequence != null)
        {
            // Kill(false) drops the pending callback, and nulling the field lets later checks see
            // that no timer is pending.
            m_passSequence.Kill(false);
            m_passSequence = null;
        }
    }

    private void StopReqSequence()
    {
        if (m_reqSequence != null)
        {
            m_reqSequence.Kill(false);
            m_reqSequence = null;
        }
    }

    private void StopFirstPlayDelaySequence()
    {
        if (firstPlayDelaySequence != null)
        {
            firstPlayDelaySequence.Kill(false);
            firstPlayDelaySequence = null;
        }
    }

    private void StopClearPassSequence()
    {
        if(m_clearPassSequence != null)
        {
            // Kill(true) completes the sequence first, so its ClearPass callback runs now instead
            // of being lost.
            m_clearPassSequence.Kill(true);
            m_clearPassSequence = null;
        }
    }

    /// <summary>
    /// 停服公告
    /// </summary>
    /// <param name="msg"></param>
    private void OnMaintenanceMsg(string msg)
    {
        View.OnMaintenanceMsg(msg);
    }

    /// <summary>
    /// 倍率计算
    /// </summary>
    /// <param name="multiple"></param>
    private void OnMultipleNotice(int multiple)
    {
        // Stores the new multiple in the view before the update notification reaches other
        // listeners.
        View.SetMultiple(multiple);
        //触发UI改变显示
        AppFacade.Instance.SendNotification(NotiConst.VIEW_B2_TABLE_UPDATE_MULTIPLE_INFO);
    }

    private void OnRandomMultipleNotice()
    {
        View.ShowTaskCheck();
        //触发UI改变显示
        AppFacade.Instance.SendNotification(NotiConst.VIEW_B2_TABLE_UPDATE_MULTIPLE_INFO);
    }

    public void setBetDes(LanguageVo language)
    {
        View.setBetDes(language);
    }

    /// <summary>
    /// 显示结算界面前，关闭一些界面
    /// </summary>
    private void GameResultPrepared()
    {
        // Runs just before ResultView opens. The hide calls do not save status, so the player's
        // record and history preferences carry over to the next round.
        View.SetPanToolActive(false);

        PlayMediator play = (PlayMediator)AppFacade.Instance.RetrieveMediator(PlayMediator.NAME);
        play.HideTreasurePanel();
        play.ClearTableCards();
        play.HideNodeLegend();
        HideFuncHistory();
        HideFuncRecord();
        UIMgr.Instance.Close<MePlayerInfoView>();
        UIMgr.Instance.Close<OtherPlayerGiftView>();
        TreasureDetailView.Close();
        UIMgr.Instance.Close<MessageView>();
        UIMgr.Instance.Close<SettingView>();
        UIMgr.Instance.Close<CommonTooltipView>();
    }
}
