/*
 * Builds name-to-prefab lookups for the Prefab resource kind, one from the Resources folder
 * "Prefab" in Init and one from the asset-bundle path in ABInit. Callers reach them through
 * callback overloads that forward to the single-argument GetABAsset and GetResourcesAsset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Framework
{
    public sealed partial class PrefabResourceLoader : ResourceLoaderBase
    {
        /// <summary>
        /// 预设体是从Resources中加载的资源
        /// </summary>
        private Dictionary<string, GameObject> _dic = new Dictionary<string, GameObject>();
        /// <summary>
        /// 预制体是从AB包中加载的资源
        /// </summary>
        private Dictionary<string, GameObject> _abDic = new Dictionary<string, GameObject>();

        public override ResourcesEnum ResourcesEnum => ResourcesEnum.Prefab;

        public override void Init()
        {
            _dic.Clear();
            GameObject[] gos = Resources.LoadAll<GameObject>("Prefab");
            foreach (GameObject go in gos)
            {
                _dic.Add(go.name, go);
            }
        }

        public override void ABInit()
        {
            _abDic.Clear();
            // Off Android the bundle table stays empty after the Clear above; on Android the field
            // is pointed at the dictionary the resource module returns rather than copied.
            if (Application.platform == RuntimePlatform.Android)
            {
                _abDic = GameEntry.ResourceModule.GetPathAssetDic<GameObject>($"Assets/ResourcesAB/Prefab");
            }
        }
        public override void GetABAsset<T>(string resName, Action<T> callback = null)
        {
            if (callback == null) return;
            callback(GetABAsset<T>(resName));
        }

        public override void GetResourcesAsset<T>(string resName, Action<T> callback = null)
        {
            if (callback == null) return;
            callback(GetResourcesAsset<T>(resName));
        }
    }
}
