/*
 * Counts arriving guests and unlocks level red packs as the count passes each configured Man_in
 * threshold, keeping one archived state per configured level. Enter loads the config list and
 * archive, adds missing levels as locked and refreshes the red dot. AddGuestData then updates
 * states, saves and notifies the UI. The red dot is on whenever any level is in state 1.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Framework
{
    [System.Serializable]
    public class LevelRedPackInfoList
    {
        //来的顾客总计数
        public int ItemCount;
        //数据集合
        public List<LevelRedPackInfo> levelRedPackInfos;
        public LevelRedPackInfoList()
        {
            ItemCount = 0;
            levelRedPackInfos = new List<LevelRedPackInfo>();
        }
    }

    [System.Serializable]
    public class LevelRedPackInfo
    {
        //数据索引
        public int level;
        //数据状态，0领取完了，1可领取，2不可领取，3未解锁
        public int ItemState;
        public LevelRedPackInfo()
        {
            // New entries start locked (state 3).
            ItemState = 3;
            level = 0;
        }
    }

    public class LevelRedPackSystem : BaseSystem
    {
        public LevelRedPackInfoList levelRedPackInfo;
        public List<LevelRedPackData> levelRedPackDatas;
        public override void Enter()
        {
            base.Enter();
            AddListener();
            levelRedPackInfo = SystemManager.ArchiveSystem.GetLevelRedPackInfo;
            InitLevelData();
            InitSaveData();
        }

        public override void Exit()
        {
            base.Exit();
            RemoveListener();
        }

        private void AddListener()
        {
            GameEntry.EventModule.AddListener("InitAllRed", UpdateRed);
        }

        private void RemoveListener()
        {
            GameEntry.EventModule.RemoveListener("InitAllRed", UpdateRed);
        }

        private void InitLevelData()
        {
            // The null check keeps the list built on the first Enter, so a later Enter neither
            // rebuilds nor duplicates it.
            if (levelRedPackDatas == null)
            {
                levelRedPackDatas = new List<LevelRedPackData>();
                foreach (var item in LevelRedPackConfig.LevelRedPackDic)
                {
                    levelRedPackDatas.Add(item.Value);
                }
            }
        }

        private void InitSaveData()
        {
            // Levels are matched by Level, so only missing ones are added; the count check skips
            // the scan when the archive already has as many entries as the config.
            if (levelRedPackInfo.levelRedPackInfos.Count < levelRedPackDatas.Count)
            {
                for (int i = 0; i < levelRedPackDatas.Count; i++)
                {
                    if (levelRedPackInfo.levelRedPackInfos.Exists(t => t.level == levelRedPackDatas[i].Level)) continue;
                    LevelRedPackInfo data = new LevelRedPackInfo();
                    data.level = levelRedPackDatas[i].Level;
                    data.ItemState = 3;
                    levelRedPackInfo.levelRedPackInfos.Add(data);
                }
                SaveLevelRedPack();
            }
            // The red dot is refreshed on every Enter, even when nothing was added.
            UpdateRed();
        }

        public void AddGuestData()
        {
            ++levelRedPackInfo.ItemCount;
            for (int i = 0; i < levelRedPackDatas.Count; i++)
            {
                // Every level whose threshold has been reached is revisited on each guest. With
                // Man_in 10, the level's state turns to 1 when the count reaches 10, and on later
                // guests any such entry not in state 2 is set to 1 again.
                if (levelRedPackInfo.ItemCount >= levelRedPackDatas[i].Man_in)
                {
                    // Find returns null for a level without a save entry, so this relies on
                    // InitSaveData having added every configured level.
                    var t = levelRedPackInfo.levelRedPackInfos.Find(t => t.level == levelRedPackDatas[i].Level);
                    if (t.ItemState != 2)
                    {
                        t.ItemState = 1;
                        UpdateRed();
                    }
                }
            }
            SaveLevelRedPack();
            GameEntry.EventModule.Dispatch("UpdateLevelRedPackUI");
        }

        public void SaveLevelRedPack()
        {
            SystemManager.ArchiveSystem.SaveLevelRedPackAechive();
        }
        
        public void UpdateRed()
        {
            // Dispatches true at the first entry in state 1 and false otherwise; it reads
            // SystemManager.LevelRedPackSystem rather than this.
            for (int i = 0; i < SystemManager.LevelRedPackSystem.levelRedPackInfo.levelRedPackInfos.Count; i++)
            {
                if (SystemManager.LevelRedPackSystem.levelRedPackInfo.levelRedPackInfos[i].ItemState == 1)
                {
                    GameEntry.EventModule.Dispatch("LevelBtnRed", true);
                    return;
                }
            }
            GameEntry.EventModule.Dispatch("LevelBtnRed", false);
        }
    }
}
