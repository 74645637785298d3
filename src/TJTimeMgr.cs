using System;
using System.Threading;

/// <summary>
/// Server time in Unix seconds: the local clock plus the offset from the last server time the
/// heartbeat reply carried. Safe to read from any thread.
/// </summary>
public class TJTimeMgr
{
    private static readonly TJTimeMgr m_instance = new TJTimeMgr();

    public static TJTimeMgr Instance
    {
        get { return m_instance; }
    }

    /// <summary>
    /// Server seconds minus local seconds; zero until the first sync.
    /// </summary>
    private long m_offset;

    public int GetServerTime()
    {
        return (int)(DateTimeOffset.UtcNow.ToUnixTimeSeconds() + Interlocked.Read(ref m_offset));
    }

    public void OnSyncServerTime(int serverTime)
    {
        Interlocked.Exchange(ref m_offset, serverTime - DateTimeOffset.UtcNow.ToUnixTimeSeconds());
    }
}
