/*
 * Runs processes as a state machine. ProcessModule's Awake creates one instance of every concrete
 * ProcessBase subclass in its assembly, keyed by ProcessName. CutProcess exits the current process
 * before entering the next. A process that overrides IsUpdate to true is ticked by GameEntry
 * between Enter and Exit.
 */
using System;
using System.Collections.Generic;

namespace Framework
{
    /// <summary>
    /// 流程基类
    /// </summary>
    public abstract class ProcessBase : IUpdateComponent
    {
        public abstract string ProcessName { get; }

        /// <summary>
        /// 是否为启动流程
        /// </summary>
        public virtual bool IsStart => false;

        protected virtual bool IsUpdate => false;

        public virtual void Enter(object param)
        {
            // Overrides must call base.Enter and base.Exit to keep this registration paired.
            if (IsUpdate) GameEntry.RegisterUpdateComponent(this);
        }

        public virtual void Exit()
        {
            if (IsUpdate) GameEntry.RemoveUpdateComponent(this);
        }

        public virtual void OnUpdate()
        {
        }

        protected void CutProcess(string processName, object param = null)
        {
            GameEntry.ProcessModule.CutProcess(processName, param);
        }
    }

    /// <summary>
    /// 流程模块：同一时间只运行一个流程
    /// </summary>
    public class ProcessModule : ModuleBase
    {
        private Dictionary<string, ProcessBase> m_ProcessDic = new Dictionary<string, ProcessBase>();

        private ProcessBase m_CurProcess;

        protected override void Awake()
        {
            base.Awake();
            foreach (Type t in typeof(ProcessBase).Assembly.GetTypes())
            {
                if (t.IsAbstract || !t.IsSubclassOf(typeof(ProcessBase))) continue;
                // Needs a public parameterless constructor; Add throws if two processes share a
                // ProcessName.
                ProcessBase process = Activator.CreateInstance(t) as ProcessBase;
                m_ProcessDic.Add(process.ProcessName, process);
            }
        }

        /// <summary>
        /// 进入启动流程
        /// </summary>
        internal void StartProcess()
        {
            foreach (ProcessBase process in m_ProcessDic.Values)
            {
                // If several processes report IsStart, whichever the dictionary enumerates first
                // wins; if none does, no process starts.
                if (process.IsStart)
                {
                    CutProcess(process.ProcessName);
                    return;
                }
            }
        }

        public void CutProcess(string processName, object param = null)
        {
            m_CurProcess?.Exit();
            // An unknown name throws KeyNotFoundException after the old process has already
            // exited.
            m_CurProcess = m_ProcessDic[processName];
            m_CurProcess.Enter(param);
        }
    }
}
