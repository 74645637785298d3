using System;
using System.Collections.Generic;

/// <summary>
/// Publish and subscribe by topic name, for list rows and views that are no mediators.
/// </summary>
public class TJTopicMgr
{
    private static readonly TJTopicMgr m_instance = new TJTopicMgr();

    public static TJTopicMgr Instance
    {
        get { return m_instance; }
    }

    private readonly Dictionary<string, List<Action<object>>> m_topics = new Dictionary<string, List<Action<object>>>();

    public void Subscribe(string topic, Action<object> handler)
    {
        List<Action<object>> handlers;
        if (!m_topics.TryGetValue(topic, out handlers))
        {
            handlers = new List<Action<object>>();
            m_topics[topic] = handlers;
        }
        handlers.Add(handler);
    }

    public void Unsubscribe(string topic, Action<object> handler)
    {
        List<Action<object>> handlers;
        if (m_topics.TryGetValue(topic, out handlers))
        {
            handlers.Remove(handler);
        }
    }

    /// <summary>
    /// Handlers run in the order they subscribed; one that subscribes or unsubscribes while the
    /// topic is published takes effect from the next publish.
    /// </summary>
    public void Publish(string topic, object data = null)
    {
        List<Action<object>> handlers;
        if (!m_topics.TryGetValue(topic, out handlers))
        {
            return;
        }
        foreach (Action<object> handler in handlers.ToArray())
        {
            handler(data);
        }
    }
}
