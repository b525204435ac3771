/*
 * Defines the per-type loader contract and a base class that serves assets synchronously. A bundle
 * lookup goes through AssetBundleModule, and a Resources lookup reads "<ResourcesEnum>/<resName>".
 * Each successful result is cached by name, in a separate dictionary per source. The callback
 * overloads just call the synchronous getter and hand over its result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Framework
{
    /// <summary>
    /// 资源加载类接口（每个资源类型一个）
    /// </summary>
    public interface IResourceLoader
    {
        ResourcesEnum ResourcesEnum { get; }

        void Init();

        void ABInit();

        void GetABAsset<T>(string resName, Action<T> callback = null) where T : UnityEngine.Object;

        T GetABAsset<T>(string resName) where T : UnityEngine.Object;

        void GetResourcesAsset<T>(string resName, Action<T> callback = null) where T : UnityEngine.Object;

        T GetResourcesAsset<T>(string resName) where T : UnityEngine.Object;

        void UnloadAsset(string resName);

        void UnloadAllAssets();

        void OnDestroy();
    }

    /// <summary>
    /// 资源加载类基类：AB资源从资源类型的AB包加载，Resources资源从同名文件夹加载，加载过的缓存起来
    /// </summary>
    public abstract class ResourceLoaderBase : IResourceLoader
    {
        private Dictionary<string, UnityEngine.Object> m_ABAssetDic = new Dictionary<string, UnityEngine.Object>();

        private Dictionary<string, UnityEngine.Object> m_ResAssetDic = new Dictionary<string, UnityEngine.Object>();

        public abstract ResourcesEnum ResourcesEnum { get; }

        public virtual void Init()
        {
        }

        public virtual void ABInit()
        {
        }

        public virtual void GetABAsset<T>(string resName, Action<T> callback = null) where T : UnityEngine.Object
        {
            // With no callback nothing is loaded at all; when one is given, it runs before this
            // method returns.
            if (callback == null) return;
            callback(GetABAsset<T>(resName));
        }

        public virtual T GetABAsset<T>(string resName) where T : UnityEngine.Object
        {
            if (!m_ABAssetDic.TryGetValue(resName, out UnityEngine.Object asset))
            {
                asset = GameEntry.AssetBundleModule.LoadAsset<T>(ResourcesEnum, resName);
                // Null results are not cached, so a missing asset is looked up again on every
                // request.
                if (asset != null) m_ABAssetDic.Add(resName, asset);
            }
            // The cache is keyed by name only; asking for a cached name with a different T returns
            // null from the as cast.
            return asset as T;
        }

        public virtual void GetResourcesAsset<T>(string resName, Action<T> callback = null) where T : UnityEngine.Object
        {
            if (callback == null) return;
            callback(GetResourcesAsset<T>(resName));
        }

        public virtual T GetResourcesAsset<T>(string resName) where T : UnityEngine.Object
        {
            if (!m_ResAssetDic.TryGetValue(resName, out UnityEngine.Object asset))
            {
                // Example: ResourcesEnum.UI with "LoginPanel" loads the path "UI/LoginPanel".
                asset = Resources.Load<T>($"{ResourcesEnum}/{resName}");
                if (asset != null) m_ResAssetDic.Add(resName, asset);
            }
            return asset as T;
        }

        public virtual void UnloadAsset(string resName)
        {
            // Only the cache entries are dropped; nothing here unloads the objects themselves, so
            // a later request loads them again.
            m_ABAssetDic.Remove(resName);
            m_ResAssetDic.Remove(resName);
        }

        public virtual void UnloadAllAssets()
        {
            m_ABAssetDic.Clear();
            m_ResAssetDic.Clear();
        }

        public virtual void OnDestroy()
        {
            UnloadAllAssets();
        }
    }
}
