/*
 * Keeps UI prefabs in two tables keyed by prefab name. One table is filled from the Resources "UI"
 * folder. The other is filled only on Android, by scanning Assets/ResourcesAB/UI through
 * ResourceModule.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Framework
{
    /// <summary>
    /// UI资源
    /// </summary>
    public sealed partial class UIResourceLoader : ResourceLoaderBase
    {
        /// <summary>
        /// UI是从Resources中加载的资源
        /// </summary>
        private Dictionary<string, GameObject> _uiDic = new Dictionary<string, GameObject>();
        /// <summary>
        /// UI从AB包中加载的资源
        /// </summary>
        private Dictionary<string, GameObject> _abUIDic = new Dictionary<string, GameObject>();

        public override ResourcesEnum ResourcesEnum => ResourcesEnum.UI;

        public override void Init()
        {
            _uiDic.Clear();
            GameObject[] prefabs = Resources.LoadAll<GameObject>("UI");
            foreach (GameObject prefab in prefabs)
            {
                // Dictionary.Add throws on a repeated key, so every prefab loaded here must have a
                // distinct name.
                _uiDic.Add(prefab.name, prefab);
            }
        }

        public override void ABInit()
        {
            _abUIDic.Clear();
            if (Application.platform == RuntimePlatform.Android)
            {
                // On other platforms the table stays empty after the Clear above.
                _abUIDic = GameEntry.ResourceModule.GetPathAssetDic<GameObject>($"Assets/ResourcesAB/UI");
            }
        }

        public override void GetResourcesAsset<T>(string resName, Action<T> callback = null)
        {
            // Without a callback nothing is looked up, because the result would have nowhere to
            // go.
            if (callback == null) return;
            callback(GetResourcesAsset<T>(resName));
        }
    }
}
