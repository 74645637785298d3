using System;

/// <summary>
/// A protocol of the login batch whose reply is parsed as T and handed to one proxy, in the way
/// of ProtocolUserRes: parsed on a worker thread, handed over on the main thread. Completion is
/// reported even when the parse gives null.
/// </summary>
public class ProtocolRes<T> : AppProtocol where T : class
{
    private readonly string m_action;

    private readonly object m_payload;

    private readonly Action<T> m_onRecv;

    public ProtocolRes(string action, object payload, Action<T> onRecv)
    {
        m_action = action;
        m_payload = payload;
        m_onRecv = onRecv;
    }

    public sealed override string GetAction()
    {
        return m_action;
    }

    public sealed override object GetPayLoad()
    {
        return m_payload;
    }

    public sealed override void OnRecv(string payload)
    {
        TaskThread.Instance.AddTask(() =>
        {
            T res = JsonUtil.DeserializeObject<T>(payload);
            MgrHelper.MainThreadQueueMgr.AddTask(() =>
            {
                if (res != null)
                {
                    m_onRecv(res);
                }
                CompleteCallBack(this);
            });
        });
    }
}
