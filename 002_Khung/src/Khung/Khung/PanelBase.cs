/*
 * Base for panels and reusable panel items that UIModule instantiates. Awake calls InitComponent.
 * UIModule leaves a FirstShow action on each new instance, and Update runs it once, so Show and
 * the caller's callback fire on the first frame after Start. The ShowPanel, HidePanel and item
 * helpers only forward to GameEntry.UIModule.
 */
using System;
using UnityEngine;

namespace Framework
{
    /// <summary>
    /// UI层级（UI根节点下按此顺序排列）
    /// </summary>
    public enum UILayerEnum
    {
        /// <summary>
        /// UIModule.UIInit makes one child per member in declaration order, and later children draw
        /// over earlier ones, so MessageLayer is on top and Normal is lowest.
        /// </summary>
        Normal,
        BGLayer,
        TopLayer,
        TOPMOST,
        MIDDLE,
        Layer2,
        Layer3,
        MessageLayer
    }

    /// <summary>
    /// 界面和界面子项的基类
    /// </summary>
    public abstract class PanelBase : MonoBehaviour
    {
        public abstract string UIName { get; }

        public virtual UILayerEnum UILayerEnum => UILayerEnum.Normal;

        protected virtual bool IsUpdate => false;

        /// <summary>
        /// Uses activeSelf, so a panel counts as active even when a parent object is hidden.
        /// </summary>
        public bool active => gameObject.activeSelf;

        /// <summary>
        /// 首次显示（在Start之后的第一帧执行）
        /// </summary>
        internal Action FirstShow;

        public abstract void InitComponent();

        public virtual void Awake()
        {
            InitComponent();
        }

        public virtual void Start()
        {
        }

        public virtual void OnEnable()
        {
        }

        public virtual void OnDisable()
        {
        }

        public virtual void Show()
        {
        }

        public virtual void Hide()
        {
        }

        public virtual void OnUpdate()
        {
        }

        private void Update()
        {
            RunFirstShow();
            if (IsUpdate) OnUpdate();
        }

        /// <summary>
        /// 执行首次显示（只执行一次）
        /// </summary>
        internal void RunFirstShow()
        {
            if (FirstShow == null) return;
            Action show = FirstShow;
            // Cleared before the call, so the Show that FirstShow invokes sees no pending action
            // and runs panel.Show directly instead of queuing again.
            FirstShow = null;
            show();
        }

        public void ShowPanel<T>(Action<PanelBase> callback = null) where T : PanelBase
        {
            // Wraps the callback because UIModule expects an Action<T>, not an Action<PanelBase>.
            GameEntry.UIModule.ShowPanel<T>(panel => callback?.Invoke(panel));
        }

        public void ShowResPanel<T>(Action<PanelBase> callback = null) where T : PanelBase
        {
            GameEntry.UIModule.ShowResPanel<T>(panel => callback?.Invoke(panel));
        }

        public void HidePanel(PanelBase panel)
        {
            GameEntry.UIModule.HidePanel(panel);
        }

        public void HidePanel<T>() where T : PanelBase
        {
            GameEntry.UIModule.HidePanel(GetPanel<T>());
        }

        public T GetPanel<T>() where T : PanelBase
        {
            return GameEntry.UIModule.GetPanel<T>();
        }

        public void ShowItem<T>(Transform parent, Action<PanelBase> callback) where T : PanelBase
        {
            GameEntry.UIModule.ShowItem<T>(parent, item => callback?.Invoke(item));
        }

        public void HideItem(PanelBase item)
        {
            GameEntry.UIModule.HideItem(item);
        }
    }
}
