/*
 * StateBase instances are registered in an FSM under their StateName. Switching exits the current
 * state before entering the next one. States with IsUpdate set are in GameEntry's update list
 * between Enter and Exit.
 */
using System.Collections.Generic;

namespace Framework
{
    /// <summary>
    /// 状态基类
    /// </summary>
    public abstract class StateBase : IUpdateComponent
    {
        internal FSM FSM;

        public abstract string StateName { get; }

        protected virtual bool IsUpdate => false;

        public virtual void Enter(object param)
        {
            // Overrides must call base.Enter and base.Exit to keep the OnUpdate registration
            // balanced.
            if (IsUpdate) GameEntry.RegisterUpdateComponent(this);
        }

        public virtual void Exit()
        {
            if (IsUpdate) GameEntry.RemoveUpdateComponent(this);
        }

        public virtual void OnUpdate()
        {
        }

        /// <summary>
        /// Works only after RegistState has set FSM.
        /// </summary>
        protected void CutState(string stateName, object param = null)
        {
            FSM.CutState(stateName, param);
        }
    }

    /// <summary>
    /// 有限状态机
    /// </summary>
    public class FSM
    {
        private Dictionary<string, StateBase> m_StateDic = new Dictionary<string, StateBase>();

        private StateBase m_CurState;

        public string CurStateName => m_CurState?.StateName;

        public void RegistState(StateBase state)
        {
            state.FSM = this;
            // A second state with the same name replaces the first.
            m_StateDic[state.StateName] = state;
        }

        public StateBase GetState(string stateName)
        {
            m_StateDic.TryGetValue(stateName, out StateBase state);
            return state;
        }

        /// <summary>
        /// 播放状态（退出当前状态后进入）
        /// </summary>
        public void PlayState(string stateName, object param = null)
        {
            m_CurState?.Exit();
            // An unregistered name throws KeyNotFoundException after the current state has already
            // exited.
            m_CurState = m_StateDic[stateName];
            m_CurState.Enter(param);
        }

        /// <summary>
        /// 切换到另一个状态
        /// </summary>
        public void CutState(string stateName, object param = null)
        {
            // Unlike PlayState, switching to the current state does nothing instead of re-entering
            // it.
            if (stateName == CurStateName) return;
            PlayState(stateName, param);
        }
    }
}
