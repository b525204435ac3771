/*
 * Boots the framework from one scene object. Awake publishes the object and each module through
 * static properties. Building a module registers it with ModuleBase, so AwakeAll then wakes them
 * in construction order, with project modules from NewModule last. Start, which Unity runs after
 * every Awake, enters the start process. Each frame Update ticks the registered IUpdateComponent
 * list, and OnDestroy tears every module down and empties that list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Framework
{
    /// <summary>
    /// 框架入口：创建各模块并驱动每帧更新
    /// </summary>
    public class GameEntry : MonoBehaviour
    {
        public static Transform Transform { get; private set; }
        public static GameObject GameObject { get; private set; }
        /// <summary>
        /// Exposed so that modules, which are not MonoBehaviours, can start coroutines, as
        /// LoadSceneModule does.
        /// </summary>
        public static MonoBehaviour MonoBehaviour { get; private set; }
        public static bool IsTestAB { get; set; }

        public static EventModule EventModule { get; private set; }
        public static TimeModule TimeModule { get; private set; }
        public static DataModule DataModule { get; private set; }
        public static PoolModule PoolModule { get; private set; }
        public static AssetBundleModule AssetBundleModule { get; private set; }
        public static ResourceModule ResourceModule { get; private set; }
        public static UIModule UIModule { get; private set; }
        public static SoundModule SoundModule { get; private set; }
        public static ConfigModule ConfigModule { get; private set; }
        public static SystemModule SystemModule { get; private set; }
        public static LoadSceneModule LoadSceneModule { get; private set; }
        public static ProcessModule ProcessModule { get; private set; }

        /// <summary>
        /// 需要每帧更新的组件
        /// </summary>
        private static List<IUpdateComponent> m_UpdateList = new List<IUpdateComponent>();

        private void Awake()
        {
            Transform = transform;
            GameObject = gameObject;
            MonoBehaviour = this;
            // Keeps this object alive across scene loads, together with the UI root that
            // UIModule.UIInit parents under it.
            DontDestroyOnLoad(gameObject);

            EventModule = new EventModule();
            TimeModule = new TimeModule();
            DataModule = new DataModule();
            PoolModule = new PoolModule();
            AssetBundleModule = new AssetBundleModule();
            ResourceModule = new ResourceModule();
            UIModule = new UIModule();
            SoundModule = new SoundModule();
            ConfigModule = new ConfigModule();
            SystemModule = new SystemModule();
            LoadSceneModule = new LoadSceneModule();
            ProcessModule = new ProcessModule();
            // Runs after the built-in modules exist and before AwakeAll, so modules created here
            // are woken in the same pass.
            NewModule();

            ModuleBase.AwakeAll();
        }

        private void Start()
        {
            ProcessModule.StartProcess();
        }

        /// <summary>
        /// 创建项目自己的模块
        /// </summary>
        public virtual void NewModule()
        {
        }

        private void Update()
        {
            // Iterates a snapshot so components may register or remove themselves inside OnUpdate;
            // the Contains check skips any removed earlier this frame, and new ones wait until the
            // next frame.
            foreach (IUpdateComponent item in m_UpdateList.ToArray())
            {
                if (m_UpdateList.Contains(item))
                {
                    item.OnUpdate();
                }
            }
        }

        private void OnDestroy()
        {
            ModuleBase.DestroyAll();
            m_UpdateList.Clear();
        }

        public static void RegisterUpdateComponent(IUpdateComponent component)
        {
            if (!m_UpdateList.Contains(component))
            {
                m_UpdateList.Add(component);
            }
        }

        public static void RemoveUpdateComponent(IUpdateComponent component)
        {
            m_UpdateList.Remove(component);
        }
    }
}
