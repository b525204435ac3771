/*
 * Manages screen panels and reusable items. UIInit must run first: it builds a scaling canvas
 * under GameEntry with one child per UILayerEnum, which CreatePanel needs. A panel is loaded from
 * the UI resource type by its class name, instantiated, moved under its layer and kept in
 * m_PanelDic, one per type, so later requests just reactivate it. Hidden items are parked in
 * m_FreeItemList and reused by type. Every new instance defers Show and the callback to its
 * FirstShow action, which PanelBase runs on its first Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Framework
{
    /// <summary>
    /// UI模块：按UIName加载界面，放到所属层级下，并管理界面子项的复用
    /// </summary>
    public class UIModule : ModuleBase
    {
        private Transform m_UIRoot;

        private Dictionary<UILayerEnum, Transform> m_LayerDic = new Dictionary<UILayerEnum, Transform>();

        /// <summary>
        /// 已打开（含隐藏）的界面
        /// </summary>
        private Dictionary<Type, PanelBase> m_PanelDic = new Dictionary<Type, PanelBase>();

        /// <summary>
        /// 回收待用的界面子项
        /// </summary>
        private List<PanelBase> m_FreeItemList = new List<PanelBase>();

        /// <summary>
        /// 创建UI根节点（挂在GameEntry下）和各层级
        /// </summary>
        /// <param name="x">设计分辨率宽</param>
        /// <param name="y">设计分辨率高</param>
        public void UIInit(float x, float y)
        {
            GameObject root = new GameObject("UIRoot");
            root.transform.SetParent(GameEntry.Transform, false);
            root.AddComponent<Canvas>();
            CanvasScaler scaler = root.AddComponent<CanvasScaler>();
            scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
            scaler.referenceResolution = new Vector2(x, y);
            m_UIRoot = root.transform;
            // Enum.GetValues lists members in ascending value order, so the layer objects follow
            // the enum's declaration order.
            foreach (UILayerEnum layer in Enum.GetValues(typeof(UILayerEnum)))
            {
                Transform tran = new GameObject(layer.ToString()).transform;
                tran.SetParent(m_UIRoot, false);
                m_LayerDic.Add(layer, tran);
            }
        }

        /// <summary>
        /// 显示AB包中的界面
        /// </summary>
        public void ShowPanel<T>(Action<T> callback = null) where T : PanelBase
        {
            if (ReShowPanel(callback)) return;
            // The prefab must be named after the panel class, because typeof(T).Name is the asset
            // name.
            GameEntry.ResourceModule.GetABAsset<GameObject>(ResourcesEnum.UI, typeof(T).Name, prefab => CreatePanel(prefab, callback));
        }

        /// <summary>
        /// 显示Resources中的界面
        /// </summary>
        public void ShowResPanel<T>(Action<T> callback = null) where T : PanelBase
        {
            if (ReShowPanel(callback)) return;
            GameEntry.ResourceModule.GetResAsset<GameObject>(ResourcesEnum.UI, typeof(T).Name, prefab => CreatePanel(prefab, callback));
        }

        /// <summary>
        /// 获取已打开的界面
        /// </summary>
        /// <param name="isActive">是否只要显示中的界面</param>
        public T GetPanel<T>(bool isActive = false) where T : PanelBase
        {
            m_PanelDic.TryGetValue(typeof(T), out PanelBase panel);
            // With isActive set, a panel that exists but is hidden yields null.
            if (isActive && panel != null && !panel.active) return null;
            return panel as T;
        }

        public void HidePanel(PanelBase panel)
        {
            panel.Hide();
            // The panel stays in m_PanelDic, so the next ShowPanel reactivates it instead of
            // loading it again.
            panel.gameObject.SetActive(false);
        }

        public void HideAllPanel()
        {
            foreach (PanelBase panel in m_PanelDic.Values.ToArray())
            {
                if (panel.active) HidePanel(panel);
            }
        }

        /// <summary>
        /// 销毁界面或界面子项
        /// </summary>
        public void Destroy(PanelBase panel)
        {
            m_PanelDic.Remove(panel.GetType());
            m_FreeItemList.Remove(panel);
            UnityEngine.Object.Destroy(panel.gameObject);
        }

        /// <summary>
        /// 在父节点下显示一个界面子项（优先复用回收的）
        /// </summary>
        public void ShowItem<T>(Transform parent, Action<T> callback = null) where T : PanelBase
        {
            m_FreeItemList.RemoveAll(a => a == null);
            // Matches T or any subclass of it, taking the first one parked.
            T item = m_FreeItemList.FirstOrDefault(a => a is T) as T;
            if (item != null)
            {
                m_FreeItemList.Remove(item);
                item.transform.SetParent(parent, false);
                item.gameObject.SetActive(true);
                Show(item, callback);
                return;
            }
            GameEntry.ResourceModule.GetABAsset<GameObject>(ResourcesEnum.UI, typeof(T).Name, prefab =>
            {
                //子项已唤醒则立即显示并回调（调用方在循环中使用子项）
                item = Create(prefab, parent, callback);
                // Instantiating under an active parent has already run Awake, so FirstShow runs
                // here and the callback fires inside this load callback rather than on the next
                // Update; under an inactive parent it stays pending.
                if (item != null && item.gameObject.activeInHierarchy) item.RunFirstShow();
            });
        }

        /// <summary>
        /// 隐藏并回收界面子项
        /// </summary>
        public void HideItem(PanelBase item)
        {
            // Hiding an item that is already parked is ignored, so it cannot enter the free list
            // twice.
            if (m_FreeItemList.Contains(item)) return;
            item.Hide();
            item.gameObject.SetActive(false);
            m_FreeItemList.Add(item);
        }

        private bool ReShowPanel<T>(Action<T> callback) where T : PanelBase
        {
            if (!m_PanelDic.TryGetValue(typeof(T), out PanelBase panel)) return false;
            // Moved to the last sibling so it draws over the other panels of its layer.
            panel.transform.SetAsLastSibling();
            panel.gameObject.SetActive(true);
            Show(panel as T, callback);
            return true;
        }

        private void CreatePanel<T>(GameObject prefab, Action<T> callback) where T : PanelBase
        {
            T panel = Create(prefab, m_UIRoot, callback);
            if (panel == null) return;
            panel.transform.SetParent(m_LayerDic[panel.UILayerEnum], false);
            // Add throws if a panel of type T is already registered.
            m_PanelDic.Add(typeof(T), panel);
        }

        /// <summary>
        /// 实例化界面，在Start之后的第一帧显示并回调
        /// </summary>
        private T Create<T>(GameObject prefab, Transform parent, Action<T> callback) where T : PanelBase
        {
            if (prefab == null)
            {
                GameLog.LogError($"界面资源不存在={typeof(T).Name}");
                // The callback is never invoked when the prefab is missing.
                return null;
            }
            GameObject go = UnityEngine.Object.Instantiate(prefab, parent);
            T panel = go.GetComponent<T>();
            if (panel == null)
            {
                panel = go.AddComponent<T>();
            }
            go.name = panel.UIName;
            panel.FirstShow = () => Show(panel, callback);
            return panel;
        }

        private void Show<T>(T panel, Action<T> callback) where T : PanelBase
        {
            // Example: two ShowPanel calls before the first Update leave FirstShow as Show(cb1)
            // plus cb2. RunFirstShow clears it, so Show(cb1) runs panel.Show and cb1, then cb2
            // runs, each once.
            if (panel.FirstShow != null)
            {
                panel.FirstShow += () => callback?.Invoke(panel);
                return;
            }
            panel.Show();
            callback?.Invoke(panel);
        }
    }
}
