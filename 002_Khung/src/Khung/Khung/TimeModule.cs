/*
 * Runs delayed and repeating callbacks against Time.time, which is scaled game time. Tasks sit in
 * a list, and OnUpdate fires each task whose due time has passed. GameEntry ticks OnUpdate once
 * Awake has registered the module.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Framework
{
    public enum PETimeUnit
    {
        Millisecond,
        Second
    }

    /// <summary>
    /// 定时任务模块（按引擎的Time计时）
    /// </summary>
    public class TimeModule : ModuleBase, IUpdateComponent
    {
        private class TimeTask
        {
            public int Id;
            public Action<int> Callback;
            public float Delay;
            public float DestTime;
            public int Count;
        }

        private int m_TaskId;

        private List<TimeTask> m_TaskList = new List<TimeTask>();

        protected override void Awake()
        {
            base.Awake();
            GameEntry.RegisterUpdateComponent(this);
        }

        /// <summary>
        /// 添加定时任务
        /// </summary>
        /// <param name="callback">回调（参数为任务id）</param>
        /// <param name="delay">延时</param>
        /// <param name="timeUnit">延时单位</param>
        /// <param name="count">执行次数，0为一直执行</param>
        /// <returns>任务id</returns>
        public int AddTimeTask(Action<int> callback, float delay, PETimeUnit timeUnit = PETimeUnit.Millisecond, int count = 1)
        {
            if (timeUnit == PETimeUnit.Millisecond)
            {
                // Example: a delay of 500 in milliseconds becomes 0.5 seconds, due at Time.time +
                // 0.5.
                delay /= 1000f;
            }
            m_TaskId++;
            m_TaskList.Add(new TimeTask { Id = m_TaskId, Callback = callback, Delay = delay, DestTime = Time.time + delay, Count = count });
            return m_TaskId;
        }

        public void DeleteTimeTask(int taskId)
        {
            m_TaskList.RemoveAll(a => a.Id == taskId);
        }

        public void OnUpdate()
        {
            foreach (TimeTask task in m_TaskList.ToArray())
            {
                // Contains skips a task deleted by an earlier callback in this frame; a due task
                // fires at most once per frame, even if several periods have elapsed.
                if (Time.time < task.DestTime || !m_TaskList.Contains(task)) continue;
                if (task.Count == 1)
                {
                    m_TaskList.Remove(task);
                }
                else
                {
                    task.DestTime += task.Delay;
                    // Count 3 fires three times, going 3, 2, 1, and is removed on the third
                    // firing; a count of 0 or less is never decremented, so it repeats until
                    // DeleteTimeTask.
                    if (task.Count > 1) task.Count--;
                }
                task.Callback?.Invoke(task.Id);
            }
        }
    }
}
