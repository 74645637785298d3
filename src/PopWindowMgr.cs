using System;
using System.Collections.Generic;

/// <summary>
/// The hall's popup queue: windows queued by the hall and the proxies (sign-in, VIP, level-up,
/// rating, bankruptcy…) open one at a time, in the order they were queued, while the hall is in
/// front. Each is shown through VIEW_HALL_POP_WINDOW, which only an active hall answers; closing
/// one (OnPopWindowClose) opens the next.
/// </summary>
public class PopWindowMgr
{
    private static readonly PopWindowMgr m_instance = new PopWindowMgr();

    public static PopWindowMgr Instance
    {
        get { return m_instance; }
    }

    private readonly Queue<Action> m_views = new Queue<Action>();
    private bool m_isShowing;

    public void OnPustViewQueue<T>(object data) where T : UIView, new()
    {
        m_views.Enqueue(() =>
        {
            SingletonMonoBehaviour<UIMgr>.Instance.Show<T>(data);
        });
        AppFacade.Instance.SendNotification("VIEW_HALL_POP_WINDOW");
    }

    public int GetViewCount()
    {
        return m_views.Count;
    }

    /// <summary>
    /// Opens the next window unless one is open or none waits.
    /// </summary>
    public void OnCheckShowView()
    {
        if (m_isShowing || m_views.Count == 0)
        {
            return;
        }
        m_isShowing = true;
        m_views.Dequeue()();
    }

    public void OnPopWindowClose()
    {
        m_isShowing = false;
        AppFacade.Instance.SendNotification("VIEW_HALL_POP_WINDOW");
    }

    /// <summary>
    /// The hall came to the front: a window left open when it last went away no longer blocks
    /// the queue.
    /// </summary>
    public void OnActive()
    {
        m_isShowing = false;
        AppFacade.Instance.SendNotification("VIEW_HALL_POP_WINDOW");
    }

    /// <summary>
    /// The hall closed; queued windows wait for it to open again.
    /// </summary>
    public void OnClose()
    {
        m_isShowing = false;
    }

    /// <summary>
    /// The game restarts: the windows queued for the old hall are dropped.
    /// </summary>
    public void Clear()
    {
        m_views.Clear();
        m_isShowing = false;
    }
}
