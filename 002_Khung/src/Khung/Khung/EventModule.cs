/*
 * Keeps one multicast delegate per event name. Add and Remove combine or strip a callback with
 * Delegate.Combine and Delegate.Remove. Dispatch casts the stored delegate to the Action shape of
 * its arguments before invoking it.
 */
using System;
using System.Collections.Generic;

namespace Framework
{
    /// <summary>
    /// 事件模块：按事件名添加、移除和派发监听
    /// </summary>
    public class EventModule : ModuleBase
    {
        private Dictionary<string, Delegate> m_EventDic = new Dictionary<string, Delegate>();

        public void AddListener(string eventName, Action callback)
        {
            Add(eventName, callback);
        }

        public void AddListener<T>(string eventName, Action<T> callback)
        {
            Add(eventName, callback);
        }

        public void AddListener<T1, T2>(string eventName, Action<T1, T2> callback)
        {
            Add(eventName, callback);
        }

        public void RemoveListener(string eventName, Action callback)
        {
            Remove(eventName, callback);
        }

        public void RemoveListener<T>(string eventName, Action<T> callback)
        {
            Remove(eventName, callback);
        }

        public void RemoveListener<T1, T2>(string eventName, Action<T1, T2> callback)
        {
            Remove(eventName, callback);
        }

        /// <summary>
        /// A name with no listeners, or whose listeners take a different signature, fails the cast
        /// and dispatches nothing. Dispatch&lt;T&gt; needs the exact T the listeners were added
        /// with.
        /// </summary>
        public void Dispatch(string eventName)
        {
            (Get(eventName) as Action)?.Invoke();
        }

        public void Dispatch<T>(string eventName, T arg)
        {
            (Get(eventName) as Action<T>)?.Invoke(arg);
        }

        public void Dispatch<T1, T2>(string eventName, T1 arg1, T2 arg2)
        {
            (Get(eventName) as Action<T1, T2>)?.Invoke(arg1, arg2);
        }

        private void Add(string eventName, Delegate callback)
        {
            // Combining with a stored null yields the callback itself. Adding a different delegate
            // type under a name that already has listeners makes Combine throw.
            m_EventDic[eventName] = Delegate.Combine(Get(eventName), callback);
        }

        private void Remove(string eventName, Delegate callback)
        {
            // Removing the last listener leaves the name mapped to null, which Dispatch treats as
            // no listeners.
            m_EventDic[eventName] = Delegate.Remove(Get(eventName), callback);
        }

        private Delegate Get(string eventName)
        {
            m_EventDic.TryGetValue(eventName, out Delegate callback);
            return callback;
        }
    }
}
