using System.Threading;
using UnityEngine;

/// <summary>
/// The game's one entry to the network: requests and pushes on the socket (SocketMgr, which holds
/// the queues, the heartbeat and the reply matching), the HTTP config call (HttpMgr) and the
/// device's network state.
/// </summary>
public class NetHelper
{
    private static NetHelper m_instance;

    public static NetHelper Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new NetHelper();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Online from the connect on; None after a disconnect, which stops SocketClient's read loop.
    /// </summary>
    public static enGameNetType GameType = enGameNetType.None;

    private readonly SocketMgr m_socketMgr;

    private readonly HttpMgr m_httpMgr;

    private int m_genMessageId;

    private NetHelper()
    {
        m_socketMgr = new SocketMgr();
        m_httpMgr = AppFacade.Instance.AddMgr<HttpMgr>("HttpMgr");
    }

    /// <summary>
    /// Ping ids are SocketMgr's plain numbers; these carry a prefix and count up from any thread,
    /// so no id is reused while its reply is pending.
    /// </summary>
    private string GenMessageId()
    {
        return "c" + Interlocked.Increment(ref m_genMessageId);
    }

    public bool NetAvailable
    {
        get { return Application.internetReachability != NetworkReachability.NotReachable; }
    }

    public bool IsWifi
    {
        get { return Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork; }
    }

    /// <summary>
    /// Only starts the connect; SocketMgr reports the result as CONNECT_SUCCESS or CONNECT_FAILED.
    /// </summary>
    public void TcpConnectAsync(string host, int port)
    {
        GameType = enGameNetType.Online;
        m_socketMgr.SetSocketQueue(enGameNetType.Online);
        m_socketMgr.BeginConnect(host, port);
    }

    public void Disconnect()
    {
        GameType = enGameNetType.None;
        m_socketMgr.Disconnect();
    }

    /// <summary>
    /// A request whose reply is not wanted.
    /// </summary>
    public void Send(string action, object payload)
    {
        m_socketMgr.SendMessage(action, GenMessageId(), payload);
    }

    /// <summary>
    /// The reply's payload is parsed as T (T string: the raw payload) and handed to callback; a
    /// reply holding an error goes to errorCallback, or without one to the error tip.
    /// </summary>
    public void Send<T>(string action, object payload, SocketCallBackOne<T> callback, bool waitingRes = false, SocketCallBackError<NetMsgError> errorCallback = null) where T : class
    {
        m_socketMgr.SendMessage<T>(action, GenMessageId(), payload, callback, waitingRes, errorCallback);
    }

    /// <summary>
    /// A push handler by action; a later one for the same action replaces it.
    /// </summary>
    public void Register(string action, ProcessNetMessage callback)
    {
        m_socketMgr.RegisterMessage(action, callback);
    }

    public void StartCoroutinePost<T>(string action, string payload, HttpPostCallback<T> callback)
    {
        m_httpMgr.StartCoroutinePost<T>(action, payload, callback);
    }
}
