/*
 * Keeps two name-to-Material lookups for the Material resource kind. Init fills one from the
 * Resources folder "Material", and ABInit fills the other on Android from the asset-bundle path.
 * The callback overloads hand a looked-up result to the caller. The two tables are filled
 * independently, so either init can run without the other.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Framework
{
    /// <summary>
    /// 材质管理类
    /// </summary>
    public partial class MaterialResourceLoader : ResourceLoaderBase
    {
        /// <summary>
        /// 材质是从Resources中加载的资源
        /// </summary>
        private Dictionary<string, Material> _dic = new Dictionary<string, Material>();
        /// <summary>
        /// 材质是从AB包中加载的资源
        /// </summary>
        private Dictionary<string, Material> _abDic = new Dictionary<string, Material>();

        public override ResourcesEnum ResourcesEnum => ResourcesEnum.Material;

        public override void Init()
        {
            _dic.Clear();
            Material[] materials = Resources.LoadAll<Material>("Material");
            foreach (Material material in materials)
            {
                // Add throws ArgumentException if two materials share a name, so names under the
                // folder must be unique.
                _dic.Add(material.name, material);
            }
        }

        public override void ABInit()
        {
            _abDic.Clear();
            if (Application.platform == RuntimePlatform.Android)
            {
                _abDic = GameEntry.ResourceModule.GetPathAssetDic<Material>($"Assets/ResourcesAB/Material");
            }
        }
        public override void GetABAsset<T>(string resName, Action<T> callback = null)
        {
            // With no callback there is nothing to deliver, so the lookup is skipped entirely.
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
