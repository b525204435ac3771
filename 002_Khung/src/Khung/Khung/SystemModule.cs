/*
 * On Awake, creates one instance of every concrete type in the loaded assemblies that implements
 * ISystem and runs Init on each. Callers can then enter or leave all systems together, or fetch
 * one by its exact type. SystemBase registers itself for OnUpdate in Enter and removes itself in
 * Exit, but only when IsUpdate is true. A subclass that overrides Enter or Exit must therefore
 * call the base to keep its per-frame updates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Framework
{
    public class SystemBase : ISystem, IUpdateComponent
    {
        /// <summary>
        /// This getter-only property is false by default; a subclass overrides it to receive
        /// OnUpdate calls.
        /// </summary>
        public virtual bool IsUpdate { get; }

        public virtual void Init()
        {

        }

        public virtual void Enter()
        {
            if (IsUpdate) GameEntry.RegisterUpdateComponent(this);
        }

        public virtual void Exit()
        {
            if (IsUpdate) GameEntry.RemoveUpdateComponent(this);
        }
        public virtual void OnUpdate()
        {

        }
    }

    public class SystemModule : ModuleBase
    {
        /// <summary>
        /// 子系统容器
        /// </summary>
        private List<ISystem> m_SystemsList = new List<ISystem>();

        protected override void Awake()
        {
            base.Awake();
            InitSystem();
        }
        /// <summary>
        /// 初始化系统
        /// </summary>
        private void InitSystem()
        {
            m_SystemsList.Clear();

            Type[] types = AppDomain.CurrentDomain
        .GetAssemblies()
        .SelectMany(a => a.GetTypes().Where(t => t.GetInterfaces().Contains(typeof(ISystem))))
        .ToArray();
            foreach (Type t in types)
            {
                if (t.IsAbstract) continue;
                // Init runs straight after creation, before any system is entered.
                ISystem system = (Activator.CreateInstance(t) as ISystem);
                system.Init();
                m_SystemsList.Add(system);
            }
        }

        /// <summary>
        /// 初始化所有系统
        /// </summary>
        public void EnterSystem()
        {
            //执行初始化函数
            foreach (ISystem item in m_SystemsList)
            {
                // Enter runs in the order the systems were discovered.
                item.Enter();
            }
        }

        /// <summary>
        /// 离开登陆场景
        /// </summary>
        public void LeaveSystem()
        {
            //执行卸载函数
            foreach (var item in m_SystemsList)
            {
                item.Exit();
            }
        }

        /// <summary>
        /// 获取子系统
        /// </summary>
        /// <returns></returns>
        public T GetSystem<T>() where T : class, ISystem, new()
        {
            Type type = typeof(T);
            // The match is on the exact runtime type, so asking for a base class returns null
            // unless that exact class was created.
            return m_SystemsList.FirstOrDefault(a => a.GetType() == type) as T;
        }
    }
}
