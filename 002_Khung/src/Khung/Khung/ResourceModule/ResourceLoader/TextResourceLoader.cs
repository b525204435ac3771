/*
 * Indexes TextAssets by name for the Text resource kind, from the Resources folder "Text" in Init
 * and, on Android, from the asset-bundle path in ABInit; the callback overloads then forward each
 * request to the single-argument lookups.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Framework
{
    public partial class TextResourceLoader : ResourceLoaderBase
    {
        private Dictionary<string, TextAsset> _textDic = new Dictionary<string, TextAsset>();
        /// <summary>
        /// 文本是从AB包加载的资源
        /// </summary>
        private Dictionary<string, TextAsset> _abTextDic = new Dictionary<string, TextAsset>();

        public override ResourcesEnum ResourcesEnum => ResourcesEnum.Text;

        public override void Init()
        {
            _textDic.Clear();
            TextAsset[] ts = Resources.LoadAll<TextAsset>("Text");
            foreach (TextAsset t in ts)
            {
                _textDic.Add(t.name, t);
            }
        }

        public override void ABInit()
        {
            _abTextDic.Clear();
            if (Application.platform == RuntimePlatform.Android)
            {
                // Unlike the material and prefab loaders, entries are copied one by one into the
                // loader's own dictionary, so later changes to the returned dictionary are not
                // seen here.
                Dictionary<string, TextAsset> dic = GameEntry.ResourceModule.GetPathAssetDic<TextAsset>($"Assets/ResourcesAB/Text");
                foreach (string key in dic.Keys)
                {
                    _abTextDic.Add(key, dic[key]);
                }
            }
        }
        public override void GetABAsset<T>(string resName, Action<T> callback = null)
        {
            // A null callback returns at once.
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
