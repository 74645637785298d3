/*
 * Drives a single SocketClient session: the connection lifecycle, one-shot reply callbacks keyed
 * by messageId, handlers registered per action, and heartbeats. A dedicated thread (HeartUpdate)
 * pumps SocketClient.UpdateMsg, so OnCallBack runs on that thread; handler and reply work then
 * moves to TaskThread and MainThreadQueueMgr. Sends go through the socketQueue delegate, which
 * SetSocketQueue points at the network path or at SingleGame, so it must be set before any
 * SendMessage. The state goes Offline, then Connected when TCP comes up, then Online when the
 * CONNECT_SUCCESS status is handled. Only the Online state enables pings and timeout checks.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

public class SocketMgr
{
    /// <summary>
    /// Seconds. Used both as the deadline for a ping reply and as the longest allowed silence since
    /// the last received data.
    /// </summary>
    int disconnectTimeout = 30;
    /// <summary>
    /// Seconds between pings while Online.
    /// </summary>
    public int HearBeatCd = 5;
    private string m_ip = string.Empty;
    private int m_port;

    SocketQueue socketQueue;

    private enSocketState m_socketState;

    /// <summary>
    /// Actions awaiting a response, each with the server time of its last allowed send. Used to
    /// suppress repeated requests.
    /// </summary>
    private HashSet<MessageWaitingResVo> m_msgWaitingRes = new HashSet<MessageWaitingResVo>();

    private Queue<SocketTempMsgVo> m_msgSendQueue = new Queue<SocketTempMsgVo>();

    /// <summary>
    /// Reply callbacks keyed by outgoing messageId. Each one is removed when its reply arrives, and
    /// all are cleared on Disconnect. Several threads use the dictionary, always under its own
    /// lock.
    /// </summary>
    private Dictionary<string, ProcessNetMessage> m_msgRecvCallBack = new Dictionary<string, ProcessNetMessage>();

    private Dictionary<string, ProcessNetMessage> m_msgRegister = new Dictionary<string, ProcessNetMessage>();

    private Dictionary<string, ProcessNetErrorMessage> m_msgError = new Dictionary<string, ProcessNetErrorMessage>();

    private int m_tryConnectTime;

    private int m_lastHeartTime;

    /// <summary>
    /// Absolute server-time deadline for the pending ping, or 0 when none is pending.
    /// </summary>
    private int m_recvHeartTimeOut;

    /// <summary>
    /// Server time of the last received data or ping reply, reset to 0 on disconnects. The
    /// SocketClient receive thread also writes it.
    /// </summary>
    public static int lastRecvTime = 0;

    /// <summary>
    /// A 30 s DOTween timer for BeginConnect. The connect callback kills it; if it completes
    /// instead, the failure window pops up.
    /// </summary>
    private Sequence m_connectSeq;

    private SocketClient m_socketClient;

    private bool HEART_LOOP = true;

    private Thread m_thread;

    private int m_genMessageId;

    /// <summary>
    /// The heartbeat thread starts here, so pumping begins as soon as the manager exists.
    /// </summary>
    public SocketMgr()
    {
        m_socketState = enSocketState.Offline;
        m_socketClient = new SocketClient();
        m_socketClient.CallBack = new ProcessNetMessage(OnCallBack);
        StartHeartLoop();
        m_msgRegister.Clear();
        RegisterMessage();
    }
    /// <summary>
    /// A foreground thread. It runs until HEART_LOOP is cleared and then ends after its current
    /// iteration.
    /// </summary>
    void StartHeartLoop()
    {
        HEART_LOOP = true;
        m_thread = new Thread(HeartUpdate);
        m_thread.IsBackground = false;
        m_thread.Start();
    }

    public void Update()
    {
    }

    /// <summary>
    /// Registering an action again replaces its handler.
    /// </summary>
    public void RegisterMessage(string action, ProcessNetMessage callback)
    {
        if (m_msgRegister.ContainsKey(action))
        {
            m_msgRegister[action] = callback;
            return;
        }
        m_msgRegister.Add(action, callback);
    }

    /// <summary>
    /// Unlike RegisterMessage, this keeps the first handler and only logs a duplicate.
    /// </summary>
    public void RegisterErrorMessage(string action, ProcessNetErrorMessage callback)
    {
        if (m_msgError.ContainsKey(action))
        {
            UnityEngine.Debug.LogFormat("RegisterErrorMessage Error, action = {0}", action);
            return;
        }
        m_msgError.Add(action, callback);
    }

    public void RemoveMessage(string action)
    {
        if (m_msgRegister.ContainsKey(action))
        {
            m_msgRegister.Remove(action);
            return;
        }
    }

    /// <summary>
    /// Fire-and-forget: no reply callback is registered.
    /// </summary>
    public void SendMessage(string action, string messageId, object payload)
    {
        UnityEngine.Debug.Log("action :" + action);
        socketQueue(messageId, action, payload);
    }

    /// <summary>
    /// With waitingRes, a repeat of the same action within 10 s of its last allowed send returns
    /// before anything is registered or sent. For example, a send at 100 followed by a retry at 108
    /// is dropped; a retry at 111 sets the timestamp to 111 and goes out.
    /// </summary>
    public void SendMessage<T1>(string action, string messageId, object payload, SocketCallBackOne<T1> callback, bool waitingRes = false, SocketCallBackError<NetMsgError> errorCallback = null) where T1 : class
    {
        string actionMsg = action;
        SocketCallBackOne<T1> actionCallback = callback;
        SocketCallBackError<NetMsgError> errorCb = errorCallback;

        //请求等待
        MessageWaitingResVo msgWaitVo = null;
        if (waitingRes)
        {
            foreach (MessageWaitingResVo each in m_msgWaitingRes)
            {
                if (each.action == actionMsg)
                {
                    if (TJTimeMgr.Instance.GetServerTime() - each.timestamp <= 10)
                    {
                        return;
                    }
                    each.timestamp = TJTimeMgr.Instance.GetServerTime();
                    msgWaitVo = each;
                }
            }
            if (msgWaitVo == null)
            {
                msgWaitVo = new MessageWaitingResVo();
                msgWaitVo.action = actionMsg;
                msgWaitVo.timestamp = TJTimeMgr.Instance.GetServerTime();
                m_msgWaitingRes.Add(msgWaitVo);
            }
        }



        //服务器回调
        if (actionCallback != null)
        {
            // messageIds must be unique among pending requests, because Dictionary.Add throws on a
            // duplicate key.
            lock (m_msgRecvCallBack)
            m_msgRecvCallBack.Add(messageId, (msg) =>
            {
                // A reply counts as an error if its payload text contains "error" anywhere; the
                // payload is then parsed as NetMsgError.
                bool result = msg.res.payload.IndexOf("error") == -1;
                NetMsgError errorMsg = null;
                if (!result)
                {
                    errorMsg = JsonUtil.DeserializeJsonToObject<NetMsgError>(msg.res.payload);
                    UnityEngine.Debug.LogWarning(string.Format("error msg：{0}", msg.res.payload));
                }

                //执行具体业务逻辑的区分
                if (typeof(T1) == typeof(string))
                {
                    // Ping replies skip both queues. The callback runs immediately on the
                    // dispatching heartbeat thread and receives the whole NetMsg cast to T1.
                    if (action == "ping")
                    {
                        if (result)
                            actionCallback(msg as T1);
                        else if (!result && errorCb != null)
                            errorCb(errorMsg);
                        else
                            UIHelper.ShowNetMsgError(errorMsg);
                    }
                    else
                        MgrHelper.MainThreadQueueMgr.AddTask(() =>
                        {
                            if (result)
                                actionCallback(msg.res.payload as T1);
                            else if (!result && errorCb != null)
                                errorCb(errorMsg);
                            else
                                UIHelper.ShowNetMsgError(errorMsg);
                        });
                }
                else
                {
                    if (action == "ping")
                    {
                        if (result)
                            actionCallback(msg as T1);
                        else if (!result && errorCb != null)
                            errorCb(errorMsg);
                        else
                            UIHelper.ShowNetMsgError(errorMsg);
                    }
                    else
                        TaskThread.Instance.AddTask(() =>
                        {
                            try
                            {
                                T1 res = JsonUtil.DeserializeObject<T1>(msg.res.payload);
                                MgrHelper.MainThreadQueueMgr.AddTask(() =>
                                {
                                    if (result)
                                        actionCallback(res);
                                    else if (!result && errorCb != null)
                                        errorCb(errorMsg);
                                    else
                                        UIHelper.ShowNetMsgError(errorMsg);
                                });
                            }
                            catch (Exception ex)
                            {
                                UnityEngine.Debug.LogError(ex);
                            }
                        });
                }

            });
        }

        socketQueue(messageId, actionMsg, payload);
    }

    /// <summary>
    /// Does not use m_msgSendQueue. It schedules SocketClient.SendMessage on TaskThread, which only
    /// buffers the frame; the write happens at the next UpdateMsg pump.
    /// </summary>
    private void AddSocketSendQueue(string msgId, string action, object payload)
    {
        SocketTempVo vo = new SocketTempVo();
        vo.action = action;
        vo.payload = payload;
        SocketTempMsgVo msgVo = new SocketTempMsgVo();
        msgVo.msgId = msgId;
        msgVo.vo = vo;
        TaskThread.Instance.AddTask(() =>
        {
            try
            {
                m_socketClient.SendMessage(msgVo.msgId, msgVo.vo);
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.LogError(ex);
            }
        });
    }

    /// <summary>
    /// Discards pending reply callbacks, so requests in flight never get their callback. It also
    /// zeroes the timers so the next session's timeout checks start fresh.
    /// </summary>
    public void Disconnect()
    {
        m_recvHeartTimeOut = 0;
        lastRecvTime = 0;
        m_socketState = enSocketState.Offline;
        m_msgSendQueue.Clear();
        lock (m_msgRecvCallBack)
            m_msgRecvCallBack.Clear();
        m_socketClient.Disconnect();
    }

    /// <summary>
    /// Does nothing if already connected to the same endpoint. The callback set below runs on the
    /// connect thread, sets Connected, restarts the ping timer and disarms the 30 s timer.
    /// </summary>
    public void BeginConnect(string ip, int port)
    {
        if (m_socketClient.IsConnected(ip, port))
        {
            return;
        }

        Disconnect();
        m_ip = ip;
        m_port = port;
        if (m_connectSeq != null)
        {
            m_connectSeq.Kill(false);
            m_connectSeq = null;
        }

        m_connectSeq = DOTween.Sequence();
        m_connectSeq.AppendInterval(30f);
        m_connectSeq.OnComplete(() =>
        {
            m_connectSeq = null;
            MgrHelper.Game.PopConnectErrorWindow(I18nCfg.ConnectServerFailed);
        });
        UnityEngine.Debug.LogFormat("嘗試連接服：{0}:{1} 1/3", ip, port);
        m_socketClient.OnConnectedCallBack = () =>
        {
            UnityEngine.Debug.LogFormat("連接服成功：{0}:{1} 等待身份驗證 2/3", ip, port);
            m_socketState = enSocketState.Connected;
            m_lastHeartTime = TJTimeMgr.Instance.GetServerTime();
            lastRecvTime = 0;
            if (m_connectSeq != null)
            {
                m_connectSeq.Kill(false);
                m_connectSeq = null;
            }
        };
        m_socketClient.BeginConnect(ip, port);
    }

    ~SocketMgr()
    {
        UnityEngine.Debug.Log("SocketMgr Destroy");
        RemoveMessage();
    }

    /// <summary>
    /// Only clears the flag. The thread exits after its current iteration, and the reference is
    /// dropped without waiting for it.
    /// </summary>
    public void DestoryThread()
    {
        UnityEngine.Debug.Log("SocketMgrThread Destroy");
        HEART_LOOP = false;
        if (m_thread != null)
        {
            m_thread = null;
        }
    }

    /// <summary>
    /// Routing order: an empty action carries a server error, routed by its inner action to
    /// m_msgError or shown as a red tip. A non-empty replyMessageId goes to its one-shot callback,
    /// removed under the lock before being invoked on this thread. Anything else goes to the action
    /// handler on the main thread. Replies with no pending callback, and unregistered actions, are
    /// dropped.
    /// </summary>
    public void OnCallBack(NetMsg msg)
    {
        string action = msg.res.action;
        AppFacade.Instance.SendNotification("view_waiting_noti", action);
        string replyMessageId = msg.res.replyMessageId;
        if (action == string.Empty)
        {
            SocketErrorMsg socketErrorMsg = JsonUtil.DeserializeJsonToObject<SocketErrorMsg>(msg.res.payload);
            if (m_msgError.ContainsKey(socketErrorMsg.action))
            {
                m_msgError[socketErrorMsg.action](socketErrorMsg.code);
            }
            else
            {
                string codeStr = socketErrorMsg.error_data.message;
                TipsNoticeView.Instance.ShowTipsRed(codeStr);
            }
            return;
        }
        if (replyMessageId != string.Empty)
        {
            ProcessNetMessage replyCallBack = null;
            lock (m_msgRecvCallBack)
            {
                if (m_msgRecvCallBack.TryGetValue(replyMessageId, out replyCallBack))
                    m_msgRecvCallBack.Remove(replyMessageId);
            }
            if (replyCallBack != null)
            {
                replyCallBack(msg);
                return;
            }
            UnityEngine.Debug.LogFormat("尚未註冊回調");
            return;
        }

        if (m_msgRegister.ContainsKey(action))
        {
            TaskThread.Instance.AddTask(() =>
            {
                try
                {
                    MgrHelper.MainThreadQueueMgr.AddTask(() =>
                    {
                        // The handler is looked up when the task runs on the main thread, not when
                        // the message arrived.
                        m_msgRegister[action](msg);
                    });
                }
                catch (Exception ex)
                {
                    UnityEngine.Debug.LogError(ex);
                }

            });
            return;
        }
    }

    /// <summary>
    /// While Online, at most one queued message is handed to TaskThread per call.
    /// </summary>
    private void SendQueueUpdate()
    {
        if (m_socketState != enSocketState.Online)
        {
            return;
        }
        if (m_msgSendQueue.Count == 0)
        {
            return;
        }
        SocketTempMsgVo msgVo = m_msgSendQueue.Dequeue();
        TaskThread.Instance.AddTask(() =>
        {
            try
            {
                m_socketClient.SendMessage(msgVo.msgId, msgVo.vo);
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.LogError(ex);
            }
        });
    }

    /// <summary>
    /// The deadline is set only when none is pending, so unanswered pings do not push it back: a
    /// first ping at 100 sets 130, and a ping at 105 leaves it at 130. The reply clears it, stamps
    /// lastRecvTime and stores the round trip in milliseconds as NetworkSignal.level.
    /// </summary>
    private void SendHeartbeat()
    {
        if (m_recvHeartTimeOut == 0)
        {
            m_recvHeartTimeOut = TJTimeMgr.Instance.GetServerTime() + disconnectTimeout;
        }

        Stopwatch sw = new Stopwatch(); sw.Start();
        m_genMessageId++;
        SendMessage("ping", m_genMessageId.ToString(), null, (NetMsg res) =>
        {
            m_recvHeartTimeOut = 0;
            lastRecvTime = TJTimeMgr.Instance.GetServerTime();
            sw.Stop();
            int level = (int)sw.ElapsedMilliseconds;
            UnityEngine.Debug.Log(string.Format("SendHeartbeat total: {0} ms", level));
            UserProxy userProxy = (UserProxy)(AppFacade.Instance.RetrieveProxy(UserProxy.NAME));
            userProxy.NetworkSignal.level = level;
        });
    }

    /// <summary>
    /// Each iteration pumps UpdateMsg first, even when not Online, so connect status messages still
    /// get dispatched. When not Online the loop sleeps 50 ms; when Online it pauses only 1 ms per
    /// iteration.
    /// </summary>
    private void HeartUpdate()
    {
        while (HEART_LOOP)
        {
            if (m_socketClient != null)
            {
                m_socketClient.UpdateMsg();
            }

            if (m_socketState != enSocketState.Online)
            {
                Thread.Sleep(50);
                continue;
            }
            GameMgr gameMgr = MgrHelper.Game;
            if (gameMgr.NeedSendDissFocus())
            {
                gameMgr.SendAppFocus(false);
            }
            if (gameMgr.NeedDissFocusInHall())
            {
                // Losing focus disconnects fully and schedules the error window. The continue
                // makes the next iteration see Offline.
                Disconnect();
                MgrHelper.MainThreadQueueMgr.AddTask(() =>
                {
                    MgrHelper.Game.PopConnectErrorWindow(I18nCfg.NetNotavailable);
                });
                continue;
            }


            if (gameMgr.NeedDissFocusInGame())
            {
                Disconnect();
                MgrHelper.MainThreadQueueMgr.AddTask(() =>
                {
                    MgrHelper.Game.PopConnectErrorWindow(I18nCfg.NetNotavailable);
                });
                continue;
            }

            int now = TJTimeMgr.Instance.GetServerTime();
            Thread.Sleep(1);
            // Both must hold. With deadline 130, lastRecvTime 95 and now 131, 131 > 130 and 131 -
            // 95 = 36 > 30, so the state goes Offline and the socket is closed.
            bool noHeartErr = m_recvHeartTimeOut > 0 && now > m_recvHeartTimeOut;
            bool noPackageErr = TJTimeMgr.Instance.GetServerTime() - lastRecvTime > disconnectTimeout;

            if (noHeartErr && noPackageErr)
            {
                UnityEngine.Debug.Log("過長時間未收到心跳包和数据包，認定為斷網");
                m_recvHeartTimeOut = 0;
                lastRecvTime = 0;
                m_socketState = enSocketState.Offline;
                // Calls the client's Disconnect directly, so pending reply callbacks and the send
                // queue are kept, unlike this class's Disconnect.
                m_socketClient.Disconnect();
                MgrHelper.MainThreadQueueMgr.AddTask(() =>
                {
                    MgrHelper.Game.PopConnectErrorWindow(I18nCfg.NetNotavailable);
                });
                continue;
            }

            // With m_lastHeartTime at 100 and HearBeatCd at 5, the next ping goes out once now
            // reaches 105.
            if (now >= m_lastHeartTime + HearBeatCd)
            {
                m_lastHeartTime = now;
                SendHeartbeat();
            }
        }
    }

    /// <summary>
    /// Reached through the synthetic pong that precedes every server message, so each message's
    /// dateline resyncs server time.
    /// </summary>
    private void OnRecvHeartBeat(NetMsg msg)
    {
        TJTimeMgr.Instance.OnSyncServerTime(msg.res.dateline);
    }

    /// <summary>
    /// Runs on the main thread via OnCallBack. This is the only place the state becomes Online.
    /// </summary>
    private void OnRecvConnectSuccess(NetMsg msg)
    {
        UnityEngine.Debug.Log("connect success");
        m_socketState = enSocketState.Online;
        AppFacade.Instance.SendNotification("SOCKET_CONNECT_SUCCESS");
    }

    private void OnRecvConnectFalid(NetMsg msg)
    {
        UnityEngine.Debug.Log("connect falid server");
        m_socketState = enSocketState.Offline;
        m_recvHeartTimeOut = 0;
        lastRecvTime = 0;
        AppFacade.Instance.SendNotification("SOCKET_CONNECT_FAILED");
    }

    /// <summary>
    /// Acts only when not already Offline, so repeated break-off statuses send one notification.
    /// </summary>
    private void OnRecvConnectBreakOff(NetMsg msg)
    {
        if (m_socketState != enSocketState.Offline)
        {
            UnityEngine.Debug.Log("网络中断");
            m_socketState = enSocketState.Offline;
            m_recvHeartTimeOut = 0;
            lastRecvTime = 0;
            AppFacade.Instance.SendNotification("SOCKET_CONNECT_DISCONNECT");
        }
        UnityEngine.Debug.Log("网络中断OnRecvConnectBreakOff->m_socketState:" + m_socketState);
    }

    /// <summary>
    /// Wires up the four status actions that SocketClient pushes into its queue.
    /// </summary>
    private void RegisterMessage()
    {
        RegisterMessage("pong", OnRecvHeartBeat);
        RegisterMessage("CONNECT_SUCCESS", OnRecvConnectSuccess);
        RegisterMessage("CONNECT_FAILED", OnRecvConnectFalid);
        RegisterMessage("CONNECT_BREAK_OFF", OnRecvConnectBreakOff);
    }

    private void RemoveMessage()
    {

    }

    /// <summary>
    /// Join waits for a previous heartbeat thread to finish before a new one starts, so two loops
    /// never pump the client at once. If DestoryThread has already dropped the reference, the Join
    /// is skipped.
    /// </summary>
    public void SetSocketQueue(enGameNetType type)
    {
        if (type == enGameNetType.Online)
        {
            socketQueue = AddSocketSendQueue;
            if (!HEART_LOOP)
            {
                if (m_thread != null)
                {
                    m_thread.Join();
                }
                StartHeartLoop();
            }
        }
        else
        {
            socketQueue = SingleGame.Instance.AddRecvQueue;
            // Clearing HEART_LOOP ends the heartbeat thread; switching back to Online
            // later starts it again.
            HEART_LOOP = false;
        }
    }
}
