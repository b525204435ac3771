/*
 * Maps sprite names to Sprites for the Texture resource kind. Init loads every Sprite under the
 * Resources folder "Texture", and ABInit on Android copies the table from the module's
 * sprite-specific path lookup. Both tables start empty and are cleared before each refill. The
 * callback overloads pass the one-argument lookup result straight to the caller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Framework
{
    /// <summary>
    /// 贴图管理类
    /// </summary>
    public sealed partial class TextureResourceLoader : ResourceLoaderBase
    {
        /// <summary>
        /// Icon是从Resources中加载的资源
        /// </summary>
        private Dictionary<string, Sprite> _iconDic = new Dictionary<string, Sprite>();
        /// <summary>
        /// Icon是从AB包中加载的资源
        /// </summary>
        private Dictionary<string, Sprite> _abIconDic = new Dictionary<string, Sprite>();

        public override ResourcesEnum ResourcesEnum => ResourcesEnum.Texture;

        public override void Init()
        {
            _iconDic.Clear();
            // Loading as Sprite means only textures imported as sprites appear, and a texture
            // sliced into several sprites contributes each slice under its own name.
            Sprite[] sprites = Resources.LoadAll<Sprite>("Texture");
            foreach (Sprite sprite in sprites)
            {
                _iconDic.Add(sprite.name, sprite);
            }
        }

        public override void ABInit()
        {
            _abIconDic.Clear();
            if (Application.platform == RuntimePlatform.Android)
            {
                Dictionary<string, Sprite> dic = GameEntry.ResourceModule.GetPathAssetSpriteDic($"Assets/ResourcesAB/Texture");
                foreach (string key in dic.Keys)
                {
                    _abIconDic.Add(key, dic[key]);
                }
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
