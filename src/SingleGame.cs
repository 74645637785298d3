using System.Collections.Generic;

/// <summary>
/// The single-player side of SocketMgr: in single mode every send is queued here instead of going
/// to the socket. Nothing selects single mode, so the queue is only filled, never answered.
/// </summary>
public class SingleGame
{
    private static readonly SingleGame m_instance = new SingleGame();

    public static SingleGame Instance
    {
        get { return m_instance; }
    }

    private readonly Queue<SingleGameRecvVo> m_recvQueue = new Queue<SingleGameRecvVo>();

    /// <summary>
    /// Same shape as SocketMgr's send queue, so SetSocketQueue can hand it either.
    /// </summary>
    public void AddRecvQueue(string msgId, string action, object payload)
    {
        SingleGameRecvVo vo = new SingleGameRecvVo();
        vo.messageId = msgId;
        vo.action = action;
        vo.payload = payload;
        lock (m_recvQueue)
        {
            m_recvQueue.Enqueue(vo);
        }
    }
}
