/*
 * Loads one AssetBundle per ResourcesEnum member, using the member name as the file name, and
 * serves assets from them. OnLoadManifest loads synchronously and skips bundles that are already
 * held or that fail to load. It invokes the callback whatever failed. LoadAsset returns null for a
 * type whose bundle is not held.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Framework
{
    /// <summary>
    /// AB包模块：每个资源类型一个包（Application.dataPath/ResourcesAB/类型名）
    /// </summary>
    public class AssetBundleModule : ModuleBase
    {
        /// <summary>
        /// 是否为单机状态
        /// </summary>
        public bool IsStandAloneGame { get; set; }

        private Dictionary<ResourcesEnum, AssetBundle> m_BundleDic = new Dictionary<ResourcesEnum, AssetBundle>();

        /// <summary>
        /// 加载所有AB包后回调
        /// </summary>
        public void OnLoadManifest(Action callback)
        {
            foreach (ResourcesEnum item in Enum.GetValues(typeof(ResourcesEnum)))
            {
                // Because held bundles are skipped, a repeated call loads only those that were
                // missing before.
                if (m_BundleDic.ContainsKey(item)) continue;
                AssetBundle bundle = AssetBundle.LoadFromFile($"{Application.dataPath}/ResourcesAB/{item}");
                if (bundle != null)
                {
                    m_BundleDic.Add(item, bundle);
                }
            }
            callback?.Invoke();
        }

        /// <summary>
        /// 从资源类型的AB包中加载资源（包未加载时为null）
        /// </summary>
        public T LoadAsset<T>(ResourcesEnum resourcesEnum, string assetName) where T : UnityEngine.Object
        {
            if (!m_BundleDic.TryGetValue(resourcesEnum, out AssetBundle bundle)) return null;
            return bundle.LoadAsset<T>(assetName);
        }
    }
}
