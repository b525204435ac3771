/*
 * Overrides the synchronous getters of six loaders. Each getter first checks that class's own
 * name-keyed dictionary, one for bundle assets and one for Resources assets. Only on a miss does
 * it fall back to ResourceLoaderBase's cache and loader.
 */
namespace Framework
{
    //各资源加载类的同步获取：先取初始化时加载好的，没有再按资源类型加载

    public partial class MaterialResourceLoader
    {
        /// <summary>
        /// The base callback overloads call these virtual getters, so they also see the
        /// dictionaries checked here.
        /// </summary>
        public override T GetABAsset<T>(string resName)
        {
            // When the key exists the entry is returned through an as cast, so an entry of another
            // type yields null rather than a fresh load.
            return _abDic.ContainsKey(resName) ? _abDic[resName] as T : base.GetABAsset<T>(resName);
        }

        public override T GetResourcesAsset<T>(string resName)
        {
            return _dic.ContainsKey(resName) ? _dic[resName] as T : base.GetResourcesAsset<T>(resName);
        }
    }

    public sealed partial class PrefabResourceLoader
    {
        public override T GetABAsset<T>(string resName)
        {
            return _abDic.ContainsKey(resName) ? _abDic[resName] as T : base.GetABAsset<T>(resName);
        }

        public override T GetResourcesAsset<T>(string resName)
        {
            return _dic.ContainsKey(resName) ? _dic[resName] as T : base.GetResourcesAsset<T>(resName);
        }
    }

    public partial class SoundResourceLoader
    {
        public override T GetABAsset<T>(string resName)
        {
            // Reads _abAudioDic for bundle assets and _audioDic for Resources assets before trying
            // the base caches.
            return _abAudioDic.ContainsKey(resName) ? _abAudioDic[resName] as T : base.GetABAsset<T>(resName);
        }

        public override T GetResourcesAsset<T>(string resName)
        {
            return _audioDic.ContainsKey(resName) ? _audioDic[resName] as T : base.GetResourcesAsset<T>(resName);
        }
    }

    public partial class TextResourceLoader
    {
        public override T GetABAsset<T>(string resName)
        {
            return _abTextDic.ContainsKey(resName) ? _abTextDic[resName] as T : base.GetABAsset<T>(resName);
        }

        public override T GetResourcesAsset<T>(string resName)
        {
            return _textDic.ContainsKey(resName) ? _textDic[resName] as T : base.GetResourcesAsset<T>(resName);
        }
    }

    public sealed partial class TextureResourceLoader
    {
        public override T GetABAsset<T>(string resName)
        {
            // Bundle and Resources lookups use separate dictionaries, so a name present only in
            // _iconDic is not found by GetABAsset.
            return _abIconDic.ContainsKey(resName) ? _abIconDic[resName] as T : base.GetABAsset<T>(resName);
        }

        public override T GetResourcesAsset<T>(string resName)
        {
            return _iconDic.ContainsKey(resName) ? _iconDic[resName] as T : base.GetResourcesAsset<T>(resName);
        }
    }

    public sealed partial class UIResourceLoader
    {
        public override T GetABAsset<T>(string resName)
        {
            return _abUIDic.ContainsKey(resName) ? _abUIDic[resName] as T : base.GetABAsset<T>(resName);
        }

        public override T GetResourcesAsset<T>(string resName)
        {
            return _uiDic.ContainsKey(resName) ? _uiDic[resName] as T : base.GetResourcesAsset<T>(resName);
        }
    }
}
