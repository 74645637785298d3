using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs work handed in from any thread (socket replies, config loading) on the main thread, in
/// the order it came, during the next frame's Update.
/// </summary>
public class MainThreadQueueMgr : MonoBehaviour
{
    private readonly Queue<Action> m_tasks = new Queue<Action>();

    public void AddTask(Action task)
    {
        lock (m_tasks)
        {
            m_tasks.Enqueue(task);
        }
    }

    /// <summary>
    /// Tasks added while these run wait for the next frame.
    /// </summary>
    void Update()
    {
        int count;
        lock (m_tasks)
        {
            count = m_tasks.Count;
        }
        for (int i = 0; i < count; i++)
        {
            Action task;
            lock (m_tasks)
            {
                task = m_tasks.Dequeue();
            }
            task();
        }
    }
}
