/*
 * Caches AudioClips by name for the Sound resource kind. Init loads every clip under the Resources
 * folder "Sound", and ABInit takes the bundle table on Android only. The callback methods deliver
 * a lookup to the supplied delegate before they return.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Framework
{
    /// <summary>
    /// 音效加载类
    /// </summary>
    public partial class SoundResourceLoader : ResourceLoaderBase
    {
        private Dictionary<string, AudioClip> _audioDic = new Dictionary<string, AudioClip>();
        /// <summary>
        /// 音频是从AB包中加载的资源
        /// </summary>
        private Dictionary<string, AudioClip> _abAudioDic = new Dictionary<string, AudioClip>();

        public override ResourcesEnum ResourcesEnum => ResourcesEnum.Sound;

        public override void Init()
        {
            // Clearing first lets Init run again without duplicate-key exceptions from clips
            // already added.
            _audioDic.Clear();
            AudioClip[] clips = Resources.LoadAll<AudioClip>("Sound");
            foreach (AudioClip a in clips)
            {
                _audioDic.Add(a.name, a);
            }
        }

        public override void ABInit()
        {
            _abAudioDic.Clear();
            if (Application.platform == RuntimePlatform.Android)
            {
                _abAudioDic = GameEntry.ResourceModule.GetPathAssetDic<AudioClip>($"Assets/ResourcesAB/Sound");
            }
        }
        public override void GetABAsset<T>(string resName, Action<T> callback = null)
        {
            if (callback == null) return;
            callback(GetABAsset<T>(resName));
        }

        /// <summary>
        /// The callback is called before this method returns, with whatever the one-argument
        /// overload yields for resName.
        /// </summary>
        public override void GetResourcesAsset<T>(string resName, Action<T> callback = null)
        {
            if (callback == null) return;
            callback(GetResourcesAsset<T>(resName));
        }
    }
}
