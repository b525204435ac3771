/*
 * Stores the background music and sound effect switches in the archived SoundInfo and mirrors them
 * onto GameEntry.SoundModule. Enter copies both saved values across, and each setter changes the
 * record, the module and the archive together, so the three stay in step.
 */
using System;

namespace Framework
{
    [Serializable]
    public class SoundInfo
    {
        //背景音乐开关
        public bool IsBgm;
        //音效开关
        public bool IsAe;
        /// <summary>
        /// Both switches start on for any record built by this constructor.
        /// </summary>
        public SoundInfo()
        {
            IsBgm = true;
            IsAe = true;
        }
    }

    /// <summary>
    /// 声音设置，存档并应用到SoundModule
    /// </summary>
    public class SoundSystem : SystemBase
    {
        private SoundInfo soundInfo;

        public override void Enter()
        {
            base.Enter();
            soundInfo = SystemManager.ArchiveSystem.SoundInfo;
            GameEntry.SoundModule.IsBgm = soundInfo.IsBgm;
            GameEntry.SoundModule.IsAe = soundInfo.IsAe;
        }

        public void SetBgm(bool isOn)
        {
            soundInfo.IsBgm = isOn;
            GameEntry.SoundModule.IsBgm = isOn;
            SystemManager.ArchiveSystem.SaveSoundArchive();
        }

        public void SetAe(bool isOn)
        {
            soundInfo.IsAe = isOn;
            GameEntry.SoundModule.IsAe = isOn;
            SystemManager.ArchiveSystem.SaveSoundArchive();
        }

        public bool GetBgm()
        {
            return soundInfo.IsBgm;
        }

        public bool GetAe()
        {
            return soundInfo.IsAe;
        }
    }
}
