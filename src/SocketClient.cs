/*
 * Wraps one TcpClient in a framed protocol where each message is JSON, gzip-compressed and
 * prefixed with a 4-byte big-endian length. Outgoing frames are appended to mStreamToNet under a
 * lock, and UpdateMsg, called repeatedly from outside, writes them out with BeginWrite and then
 * hands queued messages to CallBack. Incoming bytes arrive through a chain of BeginRead callbacks
 * into m_recvBuffer. RecvOk cuts them into whole frames and enqueues each decoded MsgRes in
 * m_msgQueue. Connection outcomes are pushed into the same queue as synthetic messages whose
 * action is a status string, so consumers receive them in order with server traffic.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using UnityEngine;


public class OldVersionData
{
    public OldVersionData()
    {

    }

    public OldVersionMessage error_data { get; set; }
}

public class ErrorData
{
       public ErrorData()
       {
       }

       public int ttl { get; set; }
}
public class SocketClient
{
    /// <summary>
    /// Invoked from OnConnected on the thread that completes the asynchronous connect, not on the
    /// thread that pumps UpdateMsg.
    /// </summary>
    public delegate void ConnectedCallBack();

    private TcpClient m_client;

    /// <summary>
    /// 4 MiB. This is the size of m_recvBuffer and the count requested by every BeginRead, so a
    /// single read delivers at most this many bytes.
    /// </summary>
    private const int MAX_NET_BUFFER_SIZE = 1024 * 1024 * 4;

    private string m_ip = string.Empty;

    /// <summary>
    /// Reused by every read. RecvOk copies the received bytes out before RecvThread posts the next
    /// BeginRead, so the buffer is never overwritten while its data is still needed.
    /// </summary>
    private byte[] m_recvBuffer = new byte[MAX_NET_BUFFER_SIZE];

    /// <summary>
    /// Written by the receive callback thread and by status pushes, and drained by OnRecv. Every
    /// mutation locks the queue object itself. The 500 is only an initial capacity.
    /// </summary>
    private Queue<MsgRes> m_msgQueue = new Queue<MsgRes>(500);

    /// <summary>
    /// Holds outgoing frames until the next SendBufUpdate. It is null while disconnected, and both
    /// send paths treat that as a reason to return early.
    /// </summary>
    private BinaryStream mStreamToNet;

    /// <summary>
    /// Keeps received bytes across reads until a whole frame is present, so a frame split over two
    /// reads is decoded once its tail arrives.
    /// </summary>
    private BinaryStream mStreamToGame;

    public ProcessNetMessage CallBack;

    public ConnectedCallBack OnConnectedCallBack;

    private int m_port;

    public SocketClient()
    {
        mStreamToNet = null;
        mStreamToGame = null;
    }

    //更新连接网络的状态
    public void OnConnected()
    {
        PushConnectMsg("CONNECT_SUCCESS");
        if (OnConnectedCallBack != null)
        {
            OnConnectedCallBack();
        }
    }

    public void OnConnectFailed()
    {
        PushConnectMsg("CONNECT_FAILED");
    }

    /// <summary>
    /// Both the endpoint recorded by the last Connect or BeginConnect and the live socket must
    /// match. For example, the same ip with a different port returns false even while connected.
    /// </summary>
    public bool IsConnected(string ip, int port)
    {
        if (m_ip != ip || m_port != port)
        {
            return false;
        }
        if (m_client != null && m_client.Connected)
        {
            return true;
        }

        return false;
    }

    public bool IsConnected()
    {
        if (m_client != null && m_client.Connected)
        {
            return true;
        }

        return false;
    }

    private bool m_lastConnected;
    /// <summary>
    /// One pump step. Pending output is flushed only while the socket is connected, but queued
    /// messages are delivered regardless, so a CONNECT_BREAK_OFF status still reaches CallBack
    /// after the link drops.
    /// </summary>
    public void UpdateMsg()
    {
        if (m_client == null)
        {
            return;
        }
        if (m_client.Connected)             //socket狀態連通（請求中或通訊中）
        {
            SendBufUpdate();
        }
        OnRecv();

        m_lastConnected = m_client == null ? false : m_client.Connected;
    }

    /// <summary>
    /// Copies everything buffered so far into a fresh array and starts one asynchronous write. It
    /// holds the same lock as the private SendMessage, so a frame is never copied half-written.
    /// Shrink runs in finally whether or not BeginWrite threw.
    /// </summary>
    public void SendBufUpdate()
    {
        if (m_client == null || mStreamToNet == null)
        {
            return;
        }

        var stream = m_client.GetStream();

        if (!stream.CanWrite)
        {
            return;
        }

        lock (mStreamToNet)
        {
            if (mStreamToNet.Length > 0)
            {
                int sendLen = mStreamToNet.Length;
                byte[] buf = new byte[sendLen];
                mStreamToNet.Read(buf, 0, sendLen);
                try
                {
                    stream.BeginWrite(buf, 0, sendLen, new AsyncCallback(SendThread), this);
                }
                catch (Exception ex)
                {
                    Debug.LogError($"{sendLen},{ex}");
                }
                finally
                {
                    mStreamToNet.Shrink();
                }
            }
        }
    }

    /// <summary>
    /// Each frame is a 4-byte length followed by that many gzip bytes. The loop treats Length as
    /// the count of unread bytes. With 14 bytes buffered (00 00 00 0A plus 10 bytes), len is 10,
    /// the frame is read and the loop ends. With only 12 bytes buffered, 10 &gt; 8, so the read
    /// position rewinds 4 bytes and the loop waits for more data.
    /// </summary>
    private void RecvOk(int size)
    {
        BinaryStream streamToGame = mStreamToGame;
        if (streamToGame == null)
        {
            return;
        }
        streamToGame.Write(m_recvBuffer, 0, size);

        bool flag = false;

        while (streamToGame.Length >= 4)  //優化數據包接收方式，有數據就進行解析（解決斷線重連數據包接收不完整的問題）
        {
            int len = Endian.IsBigEndian ? streamToGame.ReadInt32() : Endian.SwapInt32(streamToGame.ReadInt32());
            if (len < 0)
            {
                // A negative length ends the loop with an exception. RecvThread catches it and
                // reports the link as broken.
                throw new System.IO.InvalidDataException($"Invalid packet length: {len}");
            }
            if (len > streamToGame.Length)
            {
                streamToGame.AddReadPos(-4);
                break;
            }

            flag = true;

            byte[] meg = new byte[len];
            streamToGame.Read(meg, 0, len);
            string str = GZipHelper.DecompressString(meg);
            Debug.LogFormat("<color=#32CD32>{0} ------收到Socket數據包:</color> \n{1}\n\n", len, str);
            MsgRes msgRes = JsonUtil.DeserializeJsonToObject<MsgRes>(str);
            if (msgRes != null)
            {
                lock (m_msgQueue)
                {
                    // A synthetic pong carrying the server's dateline is queued just ahead of
                    // every decoded message, so the pong handler resyncs time on any server
                    // traffic, not only on heartbeat replies.
                    PushConnectMsg("pong", msgRes.dateline);
                    m_msgQueue.Enqueue(msgRes);
                }
            }
        }
        if (flag)
        {
            streamToGame.Shrink();
        }
    }

    /// <summary>
    /// Completes BeginConnect on a thread-pool thread. It starts the read chain before reporting
    /// success. An exception from EndConnect or the first BeginRead reports CONNECT_FAILED instead.
    /// </summary>
    private static void ConnectionThread(IAsyncResult ar)
    {
        SocketClient client = (SocketClient)ar.AsyncState;
        try
        {
            client.m_client.EndConnect(ar);
            client.m_client.GetStream().BeginRead(client.m_recvBuffer, 0, MAX_NET_BUFFER_SIZE, new AsyncCallback(RecvThread), client);
            client.OnConnected();
        }
        catch (Exception)
        {
            client.OnConnectFailed();
        }
    }

    /// <summary>
    /// Completes a write. If the client has been closed or cleared in the meantime, EndWrite is
    /// skipped.
    /// </summary>
    private static void SendThread(IAsyncResult ar)
    {
        SocketClient client = (SocketClient)ar.AsyncState;
        TcpClient tcpClient = client.m_client;
        if (tcpClient == null || !tcpClient.Connected)
        {
            return;
        }

        tcpClient.GetStream().EndWrite(ar);
    }

    /// <summary>
    /// Each completion handles one read and then posts the next one, so exactly one read is
    /// outstanding per connection. Returning early ends the chain with no further reads and no
    /// status message.
    /// </summary>
    private static void RecvThread(IAsyncResult ar)
    {
        SocketClient client = (SocketClient)ar.AsyncState;
        TcpClient tcpClient = client.m_client;
        if (tcpClient == null || !tcpClient.Connected)
        {
            return;
        }

        //NOTE:解決在大廳Socket中斷後，在返回遊戲，服務器傳送大量數據包時可能引起的bug
        //会导致panel已销毁，而unity尝试进行操作
        if (NetHelper.GameType == enGameNetType.None)
        {
            return;
        }

        NetworkStream ns = null;
        int recv = 0;
        try
        {
            ns = tcpClient.GetStream();
            recv = ns.EndRead(ar);
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
            // A failure on a connection that has since been replaced stops here. Otherwise recv
            // stays 0 and falls into the break-off branch below.
            if (client.m_client != tcpClient)
            {
                return;
            }
        }
        if (recv > 0)
        {
            try
            {
                client.RecvOk(recv);
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.Message);
                // A bad frame is treated as a broken link. The status is queued, the error window
                // is scheduled on the main thread, and no further read is posted.
                client.PushConnectMsg( "CONNECT_BREAK_OFF" );
                MgrHelper.MainThreadQueueMgr.AddTask( () =>
                {
                    MgrHelper.Game.PopConnectErrorWindow( I18nCfg.NetNotavailable );
                } );
                return;
            }
            ns.BeginRead(client.m_recvBuffer, 0, MAX_NET_BUFFER_SIZE, new AsyncCallback(RecvThread), client);
            SocketMgr.lastRecvTime = TJTimeMgr.Instance.GetServerTime();
        }
        else
        {
            string warm = "網絡連接已中斷2";
            Debug.Log( warm );

            client.PushConnectMsg( "CONNECT_BREAK_OFF" );
            MgrHelper.MainThreadQueueMgr.AddTask( () =>
            {
                MgrHelper.Game.PopConnectErrorWindow( I18nCfg.NetNotavailable );
            } );
        }
    }

    /// <summary>
    /// Takes either a literal address or a host name. For a name, the first address DNS returns is
    /// used. The endpoint is recorded before connecting.
    /// </summary>
    public bool Connect(string ip, int port)
    {
        IPAddress addr = null;
        try
        {
            addr = IPAddress.Parse(ip);
        }
        catch (Exception e1)
        {
            Debug.Log(e1.Message);
            try
            {
                addr = Dns.GetHostAddresses(ip)[0];
            }
            catch (Exception e2)
            {
                Debug.Log(e2.Message);
                return false;
            }
        }
        m_ip = ip;
        m_port = port;
        return Connect(addr, port);
    }

    /// <summary>
    /// Connects synchronously inside the TcpClient constructor, with 10 s timeouts. On failure it
    /// shows a message box and flags the game as abnormal. On success it starts the read chain
    /// directly, without queuing CONNECT_SUCCESS.
    /// </summary>
    private bool Connect(IPAddress addr, int port)
    {
        IPAddress aDDress = addr;
        IPEndPoint iPEndPoint = new IPEndPoint(aDDress, port);

        try
        {
            m_client = new TcpClient(iPEndPoint.Address.ToString(), port);
            m_client.SendTimeout = 10000;
            m_client.ReceiveTimeout = 10000;
            m_client.NoDelay = true; //这个参数设置了是否延时发送的状态。

            mStreamToGame = new BinaryStream();
            mStreamToNet = new BinaryStream();
            Debug.LogFormat("Client connected _ {0}:{1}", iPEndPoint.Address.ToString(), port);
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
            UIHelper.ShowMsgBoxWithMiddleBtn(I18nCfg.NetNotavailable, false);
            MgrHelper.Updater.SetIsGameAbnormal(true);
            return false;
        }

        m_client.GetStream().BeginRead(m_recvBuffer, 0, MAX_NET_BUFFER_SIZE, new AsyncCallback(RecvThread), this);

        return true;
    }

    /// <summary>
    /// Tears down any previous connection first, which also clears the queue. It creates fresh
    /// buffers before the connect starts, so the read chain begun in ConnectionThread writes into
    /// the new streams. The result is reported later from ConnectionThread.
    /// </summary>
    public void BeginConnect(string ip, int port)
    {
        Disconnect();
        m_ip = ip;
        m_port = port;
        m_lastConnected = false;
        mStreamToGame = new BinaryStream();
        mStreamToNet = new BinaryStream();

        Debug.LogFormat( "ipv4, ip : {0}", ip );
        m_client = new TcpClient();
        m_client.SendTimeout = 1000;
        m_client.ReceiveTimeout = 1000;
        m_client.NoDelay = true; //这个参数设置了是否延时发送的状态。
        m_client.BeginConnect( ip, port, new AsyncCallback( ConnectionThread ), this );
    }

    /// <summary>
    /// Closes the socket, drops undelivered messages and nulls the client and both streams. Pending
    /// callbacks of the closed connection then find a null client and return. With no client
    /// present, nothing changes.
    /// </summary>
    public void Disconnect()
    {
        Debug.Log( "~~~~~ Disconnect " );
        if( m_client == null )
        {
            Debug.Log( "~~~~~ Disconnect 2" );
            return;
        }
        m_client.Close();
        lock (m_msgQueue)
        {
            m_msgQueue.Clear();
        }
        m_client = null;
        mStreamToGame = null;
        mStreamToNet = null;
    }

    /// <summary>
    /// The payload is serialized separately into a JSON string. When message.reply is set,
    /// replyMessageId repeats messageId. The whole request is serialized again by the private
    /// SendMessage.
    /// </summary>
    public void SendMessage( string messageId, SocketTempVo message )
    {
        MsgReq msgReq = new MsgReq();
        msgReq.action = message.action;
        msgReq.messageId = messageId;
        msgReq.payload = JsonUtil.SerializeObject( message.payload );
        msgReq.messageId = messageId;
        msgReq.replyMessageId = message.reply ? messageId : string.Empty;
        msgReq.dateline = TJTimeMgr.Instance.GetServerTime();
        msgReq.hash = CryptHelper.md5( Engine.StringHelper.SortePayload( msgReq ) );
        //NOTE: hash算法改為payload，防止action建值對順序改變引起hash改變
        SendMessage(msgReq );
    }

    public void SendMessageNow( string messageId, SocketTempVo message )
    {
    }

    /// <summary>
    /// The unlocked Count check is only a quick exit. The drain itself runs under the lock and
    /// invokes CallBack while still holding it, so enqueues from the receive thread wait until the
    /// callbacks return.
    /// </summary>
    private void OnRecv()
    {
        if (m_msgQueue.Count == 0)
        {
            return;
        }
        lock (m_msgQueue)
        {
            while (m_msgQueue.Count > 0)
            {
                MsgRes msgRes = m_msgQueue.Dequeue();
                if (CallBack != null)
                {
                    CallBack(new NetMsg(msgRes));
                }
            }
            return;
        }
    }

    /// <summary>
    /// Only appends to the buffer; SendBufUpdate performs the actual write on the next UpdateMsg.
    /// For example, 200 compressed bytes get the header 00 00 00 C8. When disconnected, the message
    /// is dropped.
    /// </summary>
    private void SendMessage(object msg)
    {
        if (m_client == null || mStreamToNet == null)
        {
            return;
        }

        lock (mStreamToNet)
        {
            string headstr = JsonUtil.SerializeObject(msg);
            Debug.LogFormat( "<color=#FFFF00>------發送:</color> \n{0}", headstr );
            byte[] sendBytes;
            sendBytes = sendBytes = GZipHelper.CompressString( headstr);
            mStreamToNet.Write((Endian.IsBigEndian ? sendBytes.Length : Endian.SwapInt32(sendBytes.Length)));
            mStreamToNet.Write(sendBytes, 0, sendBytes.Length);
        }
    }

    /// <summary>
    /// Synthetic status message stamped with the current server time. Its empty replyMessageId
    /// routes it to action-registered handlers rather than reply callbacks.
    /// </summary>
    private void PushConnectMsg(string action)
    {
        lock (m_msgQueue)
        {
            MsgRes msgRes = new MsgRes();
            msgRes.action = action;
            msgRes.payload = System.String.Empty;
            msgRes.dateline = TJTimeMgr.Instance.GetServerTime();
            msgRes.messageId = System.String.Empty;
            msgRes.replyMessageId = System.String.Empty;
            msgRes.hash = System.String.Empty;
            m_msgQueue.Enqueue(msgRes);
        }
    }
    /// <summary>
    /// Same as the other overload, but uses the dateline supplied by the caller, which RecvOk takes
    /// from the server message.
    /// </summary>
    private void PushConnectMsg(string action, int dateline)     //註冊網絡連接狀態的消息隊列
    {
        lock (m_msgQueue)
        {
            MsgRes msgRes = new MsgRes();
            msgRes.action = action;
            msgRes.payload = System.String.Empty;
            msgRes.dateline = dateline;
            msgRes.messageId = System.String.Empty;
            msgRes.replyMessageId = System.String.Empty;
            msgRes.hash = System.String.Empty;
            m_msgQueue.Enqueue(msgRes);
        }
    }
}
