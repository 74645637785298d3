using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

/// <summary>
/// One background thread that runs queued work in order: socket sends, reply parsing, downloads.
/// Results that touch the game go back through MainThreadQueueMgr.
/// </summary>
public class TaskThread
{
    private static readonly TaskThread m_instance = new TaskThread();

    public static TaskThread Instance
    {
        get { return m_instance; }
    }

    private readonly Queue<Action> m_tasks = new Queue<Action>();

    private TaskThread()
    {
        Thread thread = new Thread(Run);
        thread.IsBackground = true;
        thread.Name = "TaskThread";
        thread.Start();
    }

    public void AddTask(Action task)
    {
        lock (m_tasks)
        {
            m_tasks.Enqueue(task);
            Monitor.Pulse(m_tasks);
        }
    }

    /// <summary>
    /// Drops the work still waiting; a task already running finishes.
    /// </summary>
    public void StopThreadTask()
    {
        lock (m_tasks)
        {
            m_tasks.Clear();
        }
    }

    /// <summary>
    /// A task that throws is logged and the thread goes on with the next.
    /// </summary>
    private void Run()
    {
        while (true)
        {
            Action task;
            lock (m_tasks)
            {
                while (m_tasks.Count == 0)
                {
                    Monitor.Wait(m_tasks);
                }
                task = m_tasks.Dequeue();
            }
            try
            {
                task();
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.ToString());
            }
        }
    }
}
