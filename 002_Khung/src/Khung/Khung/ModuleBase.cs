/*
 * Keeps a static registry of every module constructed, so GameEntry can wake them all after
 * construction and destroy them together on shutdown.
 */
using System.Collections.Generic;

namespace Framework
{
    /// <summary>
    /// 模块基类：创建时登记，由GameEntry统一唤醒和销毁
    /// </summary>
    public abstract class ModuleBase
    {
        private static List<ModuleBase> m_ModuleList = new List<ModuleBase>();

        protected ModuleBase()
        {
            m_ModuleList.Add(this);
        }

        protected virtual void Awake()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        internal static void AwakeAll()
        {
            // A snapshot: a module constructed inside another module's Awake is registered but not
            // woken in this pass.
            foreach (ModuleBase module in m_ModuleList.ToArray())
            {
                module.Awake();
            }
        }

        internal static void DestroyAll()
        {
            foreach (ModuleBase module in m_ModuleList.ToArray())
            {
                module.OnDestroy();
            }
            // Cleared after the OnDestroy calls, so a later AwakeAll only reaches modules built
            // afterwards.
            m_ModuleList.Clear();
        }
    }
}
