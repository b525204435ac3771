/*
 * Plays background music and effects through two AudioSources on one created object, each with its
 * own on/off switch and volume. Awake must run before any other member, since it creates the
 * sources that the switches and play methods use. The play methods ask the resource module for a
 * clip by name, from bundles or from Resources. The callback assigns the clip and plays it only
 * when its switch is on.
 */
using UnityEngine;

namespace Framework
{
    /// <summary>
    /// 声音模块（主要用于播放UI音效）
    /// </summary>
    public class SoundModule : ModuleBase
    {
        private Transform soundRoot = null;
        private bool isBgm;
        public AudioSource BgmAudio { get; private set; }
        public AudioSource AeAudio { get; private set; }
        /// <summary>
        /// Setting the switch acts immediately: true restarts BgmAudio with whatever clip it holds,
        /// and false stops it.
        /// </summary>
        public bool IsBgm { get => isBgm; set { isBgm = value; if (isBgm) { BgmAudio.Play(); } else { BgmAudio.Stop(); } } }
        public bool IsAe { get; set; }

        protected override void Awake()
        {
            base.Awake();
            //创建声音物体
            GameObject soundObj = new GameObject();
            soundObj.name = "SoundRoot";
            soundRoot = soundObj.transform;
            // Carries the AudioListener, so sounds are heard relative to this object.
            soundObj.AddComponent<AudioListener>();
            BgmAudio = soundObj.AddComponent<AudioSource>();
            AeAudio = soundObj.AddComponent<AudioSource>();
            soundRoot.SetParent(GameEntry.Transform);

            // Must follow the AudioSource creation above, because the IsBgm setter calls BgmAudio.
            IsBgm = true;
            IsAe = true;

        }

        /// <summary>
        /// 播放背景音
        /// </summary>
        /// <param name="soundName">音频包名字</param>
        public void BgmPlay(string soundName)
        {
            if (string.IsNullOrEmpty(soundName)) return;

            // Requesting the track already assigned does nothing, so it keeps playing without
            // restarting; the check compares clip names only.
            if (BgmAudio.clip != null && BgmAudio.clip.name == soundName) return;

            GameEntry.ResourceModule.GetABAsset<AudioClip>(ResourcesEnum.Sound, soundName, (sound) =>
             {
                 if (sound == null) return;
                 // The clip is assigned even while music is off, so setting IsBgm to true later
                 // plays it.
                 BgmAudio.clip = sound;
                 BgmAudio.loop = true;


                 if (!IsBgm) return;
                 BgmAudio.Play();
             });
        }
        public void BgmResPlay(string soundName)
        {
            if (string.IsNullOrEmpty(soundName)) return;

            if (BgmAudio.clip != null && BgmAudio.clip.name == soundName) return;

            GameEntry.ResourceModule.GetResAsset<AudioClip>(ResourcesEnum.Sound, soundName, (sound) =>
            {
                if (sound == null) return;
                BgmAudio.clip = sound;
                BgmAudio.loop = true;


                if (!IsBgm) return;

                BgmAudio.Play();
            });
        }

        /// <summary>
        /// 设置背景音声音大小
        /// </summary>
        /// <param name="size">0-1之间的小数</param>
        public void BgmSize(float size)
        {
            // Clamps to 0..1; for example 1.5 becomes 1 and -0.2 becomes 0.
            if (size > 1) size = 1;
            if (size < 0) size = 0;

            BgmAudio.volume = size;

        }
        /// <summary>
        /// 播放音效
        /// </summary>
        /// <param name="soundName">音频包名字</param>
        public void AePlay(string soundName)
        {
            if (string.IsNullOrEmpty(soundName)) return;
            GameEntry.ResourceModule.GetABAsset<AudioClip>(ResourcesEnum.Sound, soundName, (sound) =>
            {
                if (sound == null) return;
                // Effects share a single source, so a new effect replaces the one playing.
                AeAudio.clip = sound;
                AeAudio.loop = false;

                if (!IsAe) return;
                AeAudio.Play();
            });
        }
        public void AeResPlay(string soundName)
        {
            if (string.IsNullOrEmpty(soundName)) return;
            GameEntry.ResourceModule.GetResAsset<AudioClip>(ResourcesEnum.Sound, soundName, (sound) =>
            {

                if (sound == null) return;
                AeAudio.clip = sound;
                AeAudio.loop = false;

                if (!IsAe) return;
                AeAudio.Play();
            });
        }

        /// <summary>
        /// 设置音效音声大小
        /// </summary>
        /// <param name="size">0-1之间的小数</param>
        public void AeSize(float size)
        {
            if (size > 1) size = 1;
            if (size < 0) size = 0;

            AeAudio.volume = size;
        }
    }
}
