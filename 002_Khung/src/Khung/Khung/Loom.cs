/*
 * Queues callbacks from any thread and runs them on the main thread in the Update of a single
 * persistent Loom object, which Initialize must first create from the main thread.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 把其他线程的回调放到主线程执行
/// </summary>
public class Loom : MonoBehaviour
{
    private static Loom current;

    private static List<Action<object>> m_ActionList = new List<Action<object>>();

    public static void Initialize()
    {
        if (current != null) return;
        current = new GameObject(nameof(Loom)).AddComponent<Loom>();
        DontDestroyOnLoad(current.gameObject);
    }

    /// <summary>
    /// 下一帧在主线程执行
    /// </summary>
    public static void InvokeMain(Action<object> action)
    {
        lock (m_ActionList)
        {
            m_ActionList.Add(action);
        }
    }

    private void Update()
    {
        Action<object>[] actions;
        // The queue is copied and cleared under the lock, so callbacks run unlocked and any
        // callbacks they enqueue wait until the next frame.
        lock (m_ActionList)
        {
            actions = m_ActionList.ToArray();
            m_ActionList.Clear();
        }
        foreach (Action<object> action in actions)
        {
            action(null);
        }
    }
}
