/*
 * Wraps the lobby matchmaking traffic sent through NetHelper. It covers joining the queue, leaving
 * it, sending ready and answering whether to play the next round, plus handlers for three server
 * push commands that the constructor registers. Results go into ClassicTableProxy or
 * CommonTableProxy and are then announced as PureMVC notifications for the table views. A retry
 * timer can resend a continue request after a failure, with a limited number of attempts. Zone
 * helpers check coin against the zone limits in ServCfgProxy's game config.
 */
using DG.Tweening;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using Game;

public class LobbyProxy : Proxy, IProxy
{
    public static string NAME = "LobbyProxy";

    // 重試發送延續遊戲時間用的
    private Sequence gameContinueSeq;
    private int gameContinueTestCount = 0; // 尝试继续游戏次数
    private int gameContinueTestCountTotal = 2; // 尝试继续游戏次数 总和

    private string m_gameIp;
    private int m_gamePort;

    public LobbyProxy() : base(NAME)
    {
        // The push handlers are registered here, so the three server push commands reach this
        // instance as soon as it is constructed.
        RegisterMessage();
    }

    ~LobbyProxy()
    {
        RemoveMessage();
    }

    public void SendLobbyQueue(int zone)
    {
        // 發送匹配
        LobbyQueueReq req = new LobbyQueueReq();
        req.zone = zone;

        // On success, the queue snapshot is loaded into ClassicTableProxy before
        // VIEW_B2_TABLE_ENTER_QUEUE is sent, so views that react to the notification already read
        // the new table state. A failure is only logged.
        NetHelper.Instance.Send("playerQueue", req, (LobbyQueueRes res) =>
        {
            var result = res.result;
            Debug.LogFormat("進入匹配隊列 當前玩家:{0}", result.players.Count);
            
            ClassicTableProxy mClassicTableProxy = AppFacade.Instance.RetrieveProxy(ClassicTableProxy.NAME) as ClassicTableProxy;
            mClassicTableProxy.OnInit(result);
            AppFacade.Instance.SendNotification(NotiConst.VIEW_B2_TABLE_ENTER_QUEUE);
            // 重置嘗試次數
            gameContinueTestCount = 0;
        }, false, (NetMsgError errorMsg) =>
        {
            Debug.Log(string.Format("進入匹配隊列失败。NetMsgError:{0}", errorMsg.error.message));
        });
    }

    /// <summary>
    /// 处理继续游戏失败
    /// </summary>
    private void DealGameContinueFailed()
    {
        // Any pending retry timer is killed first, so repeated failures never leave two timers
        // that would each resend.
        if (this.gameContinueSeq != null)
        {
            this.gameContinueSeq.Kill();
            this.gameContinueSeq = null;
        }
        // With gameContinueTestCountTotal at 2, counts 0, 1 and 2 each schedule a resend and a
        // count of 3 stops here. Within this class, only a successful SendLobbyQueue resets the
        // count to 0.
        if (gameContinueTestCount > gameContinueTestCountTotal)
        {
            return;
        }
        this.gameContinueSeq = DOTween.Sequence();
        // The count grows when the 3-second interval completes, not when it is scheduled, so a
        // timer killed early does not use up an attempt.
        gameContinueSeq.AppendInterval(3).OnComplete(() =>
        {
            // 設定一個計時器，3秒之後重發延續遊戲
            AppFacade.Instance.SendNotification(NotiConst.VIEW_BT_TABLE_ON_CLICK_CONTINUE);
            gameContinueTestCount += 1;
            Debug.Log("重新申请继续游戏");
        });
    }

    /// <summary>
    /// 主动退出匹配队列
    /// </summary>
    public void SendLobbyQueueExit(bool needErrorTip = true)
    {
        // When needErrorTip is false, a callback that only logs is passed. Otherwise the error
        // callback stays null and NetHelper receives none.
        SocketCallBackError<NetMsgError> cbError = null;
        if (!needErrorTip)
        {
            cbError = (NetMsgError msg) =>
            {
                Debug.LogError(msg.error);
            };
        }
        NetHelper.Instance.Send<LobbyQueueExitRes>("playerExitRoom", null, (LobbyQueueExitRes res) =>
        {
            // VIEW_B2_TABLE_EXIT_SUCCESS is sent whenever a response arrives, even when res.result
            // is false.
            Debug.Log(res.result ? "退出成功" : "退出失敗");
            AppFacade.Instance.SendNotification(NotiConst.VIEW_B2_TABLE_EXIT_SUCCESS);
        }, false, cbError);
    }

    /// <summary>
    /// 通知服务器玩家主动退出匹配队列
    /// </summary>
    public void SendLobbyQueueExitNotice()
    {
        // Sends the same playerExitRoom request as SendLobbyQueueExit, but the success handler is
        // empty, so no notification follows. Errors are only logged.
        NetHelper.Instance.Send<LobbyQueueExitRes>("playerExitRoom", null, (LobbyQueueExitRes res) =>
        {
        }, false, (msg) =>
        {
            Debug.LogError(msg.error.message);
        });
    }

    /// <summary>
    /// 匹配胜利，发送准备继续游戏完成
    /// </summary>
    public void SendReady()
    {
        // A response sends VIEW_B2_TABLE_READY. No error callback is passed.
        NetHelper.Instance.Send<LobbyReadyRes>("playerReady", null, (LobbyReadyRes res) =>
        {
            Debug.Log("牌局 Ready");
            AppFacade.Instance.SendNotification(NotiConst.VIEW_B2_TABLE_READY);
        }, false, null);
    }





    /// <summary>
    /// 匹配胜利之后，请求继续游戏。可能因为服务器返回问题，遊戲先結束。準備下一局時需要如此。
    /// is continue
    /// </summary>
    /// This is becauce the client's game over but the server's still
    /// playing.
    public void SendRequestNext(bool bContinue, bool needErrorTip = true)
    {
        var req = new LobbyRequestNextReq();
        req.next = bContinue;

        SocketCallBackError<NetMsgError> cbError = null;
        // Uses the same error-callback choice as SendLobbyQueueExit.
        if (!needErrorTip)
        {
            cbError = (NetMsgError msg) =>
            {
                Debug.LogError(msg.error);
            };
        }

        NetHelper.Instance.Send("playerRequestNext", req, (LobbyRequestNextRes ret) =>
        {
            Debug.Log("SendRequestNext");
            // Only an accepted continue (bContinue true) sends VIEW_B2_TABLE_REQUEST_CONTINUE_RES.
            // A decline gets a response but no follow-up notification.
            if (bContinue)
            {
                AppFacade.Instance.SendNotification(NotiConst.VIEW_B2_TABLE_REQUEST_CONTINUE_RES);
            }

        }, false, cbError
        );
    }

    /// <summary>
    /// 通知服务器退出，不需要需要返回
    /// </summary>
    public void SendRequestNextNotice()
    {
        // Always sends next = false with an empty success handler, so it declines without raising
        // any notification.
        var req = new LobbyRequestNextReq();
        req.next = false;

        NetHelper.Instance.Send("playerRequestNext", req, (LobbyRequestNextRes ret) =>
        {
        }, false, (msg) =>
        {
            Debug.LogError(msg.error.message);
        }
        );
    }

    /// <summary>
    /// cmd=playerQueue_s 有新玩家排队导致人数变化的推送
    /// </summary>
    /// <param name="msg"></param>
    private void OnRecvLobbyQueueUpdateNotify(NetMsg msg)
    {
        // A new TablePlayerInfo is built from the deserialized one. That same object is both
        // stored in CommonTableProxy and sent as the body of VIEW_B2_TABLE_UPDATE_ADD_PLAYER.
        var info = JsonUtil.DeserializeJsonToObject<TablePlayerInfo>(msg.res.payload);

        Debug.LogFormat("新玩家進入: player = {0}, name = {1}", info.player, info.profile.name);

        var tableInfo = new TablePlayerInfo(info);
        CommonTableProxy classicTableProxy = AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME) as CommonTableProxy;
        classicTableProxy.PustTablePlayerInfo(tableInfo);

        //更新桌册牌局UI人數變更
        AppFacade.Instance.SendNotification(NotiConst.VIEW_B2_TABLE_UPDATE_ADD_PLAYER, tableInfo);
        // a player enter the game.
    }


    /// <summary>
    /// 有玩家退出匹配对列的推送
    /// </summary>
    /// <param name="msg"></param>
    private void OnRecvLobbyQueueExitNotify(NetMsg msg)
    {
        // lobby.QueueExitNotify
        QueueExitNotify queueExitNotify = JsonUtil.DeserializeJsonToObject<QueueExitNotify>(msg.res.payload);

        // The table proxy is updated before the view is told, so the view sees the changed roster
        // when VIEW_B2_TABLE_UPDATE_REMOVE_PLAYER arrives. The notification body is the player
        // value from the payload.
        CommonTableProxy classicTableProxy = AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME) as CommonTableProxy;
        classicTableProxy.ExitTablePlayer(queueExitNotify.player);

        AppFacade.Instance.SendNotification(NotiConst.VIEW_B2_TABLE_UPDATE_REMOVE_PLAYER, queueExitNotify.player);
    }

    /// <summary>
    /// 玩家满四人，进入准备钢铁，服务器的推送
    /// </summary>
    /// <param name="msg"></param>
    private void OnRecvWaitingNotify(NetMsg msg)
    {
        // The waiting push is answered at once with playerReady, with no user action in between.
        SendReady();
    }

    #region 其他静态方法
    /// <summary>
    /// 计算出可以进入的zone
    /// </summary>
    /// <param name="curCoin"></param>
    /// <returns></returns>
    public enZoneId GetQuickZone(int curCoin)
    {
        // Zones are tried in the order enExtreme, enPeak, enMaster, enFree, and the first zone
        // whose coin range holds curCoin is returned. A zone with no config is logged and skipped,
        // and enNone is returned when no zone fits.
        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        var gameCfg = servCfgProxy.Cfg.Game;

        var selectIdxArray = new enZoneId[] { enZoneId.enExtreme, enZoneId.enPeak, enZoneId.enMaster, enZoneId.enFree };

        for (int i = 0; i < selectIdxArray.Length; ++i)
        {
            var zoneId = selectIdxArray[i];
            var zone = gameCfg.GetZone((int)zoneId);
            if (zone == null)
            {
                Debug.LogFormat("Select Zone Error, lost zone cfg = {0}", zoneId);
                continue;
            }
            // A max_coin of 0 or below means no upper limit. Example: curCoin 5000 matches min
            // 2000 with max 0, but does not match min 2000 with max 4000.
            if (curCoin >= zone.min_coin)
            {
                if (zone.max_coin > 0)
                {
                    if (curCoin <= zone.max_coin)
                    {
                        return zoneId;
                    }
                }
                else if (zone.max_coin <= 0)
                {
                    return zoneId;
                }
            }
        }

        return enZoneId.enNone;
    }

    public bool IsValidZone(enZoneId zone, int curCoin)
    {
        // Applies the same range rule as GetQuickZone to a single zone. A zone with no config
        // gives false.
        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        var gameCfg = servCfgProxy.Cfg.Game;
        var zoneId = zone;
        var zoneVo = gameCfg.GetZone((int)zoneId);
        if (zoneVo == null)
        {
            Debug.LogFormat("Select Zone Error, lost zone cfg = {0}", zoneId);
            return false;
        }
        if (curCoin >= zoneVo.min_coin)
        {
            if (zoneVo.max_coin > 0)
            {
                if (curCoin <= zoneVo.max_coin)
                {
                    return true;
                }
            }
            else if (zoneVo.max_coin <= 0)
            {
                return true;
            }
        }
        return false;
    }

    #endregion

    void RegisterMessage()
    {
        // playerQueue_s adds a player, playerQueueExit_s removes one, and waiting_s triggers
        // SendReady.
        NetHelper.Instance.Register("playerQueue_s", OnRecvLobbyQueueUpdateNotify);
        NetHelper.Instance.Register("playerQueueExit_s", OnRecvLobbyQueueExitNotify);
        NetHelper.Instance.Register("waiting_s", OnRecvWaitingNotify);
    }

    void RemoveMessage()
    {
    }
}
