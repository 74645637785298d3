using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's PureMVC facade. Besides commands, mediators and proxies it keeps the named managers
/// that MgrHelper hands out. A manager that is a component gets a GameObject of its own, named
/// after it and kept across scene loads; any other manager is a plain object.
/// </summary>
public class AppFacade : Facade
{
    public const string COMMAND_SOCIAL = Hall.NotiConst.COMMAND_SOCIAL;

    private static AppFacade m_instance;

    /// <summary>
    /// Managers are read from worker threads too (the socket heartbeat, TaskThread), so the map is
    /// only touched under its lock.
    /// </summary>
    private readonly Dictionary<string, object> m_mgrs = new Dictionary<string, object>();

    /// <summary>
    /// Built on first use; notifications sent by commands, mediators and proxies go to it.
    /// </summary>
    public static AppFacade Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new AppFacade();
                Notifier.Facade = m_instance;
            }
            return m_instance;
        }
    }

    /// <summary>
    /// A manager already kept under the name is replaced; call RemoveMgr first to dispose of it.
    /// </summary>
    public T AddMgr<T>(string name) where T : class
    {
        object mgr;
        if (typeof(Component).IsAssignableFrom(typeof(T)))
        {
            GameObject go = new GameObject(name);
            UnityEngine.Object.DontDestroyOnLoad(go);
            mgr = go.AddComponent(typeof(T));
        }
        else
        {
            mgr = Activator.CreateInstance(typeof(T));
        }
        lock (m_mgrs)
        {
            m_mgrs[name] = mgr;
        }
        return (T)mgr;
    }

    /// <summary>
    /// Null when nothing is kept under the name or it is of another type.
    /// </summary>
    public T GetMgr<T>(string name) where T : class
    {
        object mgr;
        lock (m_mgrs)
        {
            m_mgrs.TryGetValue(name, out mgr);
        }
        return mgr as T;
    }

    /// <summary>
    /// Does nothing for an unknown name. A component manager's GameObject is destroyed with it.
    /// </summary>
    public void RemoveMgr(string name)
    {
        object mgr;
        lock (m_mgrs)
        {
            if (!m_mgrs.TryGetValue(name, out mgr))
            {
                return;
            }
            m_mgrs.Remove(name);
        }
        Component component = mgr as Component;
        if (component != null)
        {
            UnityEngine.Object.Destroy(component.gameObject);
        }
    }
}
