using System;
using DG.Tweening;

/// <summary>
/// Runs an action on the main thread after a delay in seconds.
/// </summary>
public class TJScheduleMgr
{
    private static readonly TJScheduleMgr m_instance = new TJScheduleMgr();

    public static TJScheduleMgr Instance
    {
        get { return m_instance; }
    }

    public void RunAfterTime(float seconds, Action action)
    {
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(seconds);
        seq.OnComplete(() =>
        {
            action();
        });
    }
}
