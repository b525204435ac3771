/*
 * Keeps a two-day red packet piggy bank in the archived PiggyBankInfo. SavePiggyBank adds to
 * BrightRed, and UpdateDay moves BrightRed into NowRed once the stored day differs from today.
 * LoadPiggyBank pays out NowRed through the red packet animation. Each change is saved through
 * ArchiveSystem and followed by a "RedPackStorageRed" dispatch carrying whether NowRed is above
 * zero.
 */
using System;
using UnityEngine;

namespace Framework
{
    [Serializable]
    public class PiggyBankInfo
    {
        //今日可领取的红包
        public int NowRed;
        //明日可领取的红包
        public int BrightRed;
        //最近一次存入的日期
        public int SaveTime;
    }

    /// <summary>
    /// 存钱罐：当天看视频存入的红包次日可领取
    /// </summary>
    public class PiggyBankSystem : SystemBase
    {
        public PiggyBankInfo PiggyBankInfo { get; private set; }

        public override void Enter()
        {
            base.Enter();
            GameEntry.EventModule.AddListener("InitAllRed", UpdateRed);
            PiggyBankInfo = SystemManager.ArchiveSystem.PiggyBankInfo;
            UpdateDay();
        }

        public override void Exit()
        {
            base.Exit();
            GameEntry.EventModule.RemoveListener("InitAllRed", UpdateRed);
        }

        //跨天后，之前存入的红包转为今日可领取
        private void UpdateDay()
        {
            int nowTime = TimeTool.GetNowDayTimeInt();
            // Any difference counts as a new day, not only a later one. Example: 30 saved on one
            // day sits in BrightRed, and the first call on a later day gives NowRed +30 and
            // BrightRed 0.
            if (PiggyBankInfo.SaveTime != nowTime)
            {
                PiggyBankInfo.NowRed += PiggyBankInfo.BrightRed;
                PiggyBankInfo.BrightRed = 0;
                PiggyBankInfo.SaveTime = nowTime;
                SystemManager.ArchiveSystem.SavePiggyBankAechive();
            }
        }

        public bool IsNowPiggyBank()
        {
            return PiggyBankInfo.NowRed > 0;
        }

        /// <summary>
        /// 存入红包
        /// </summary>
        public void SavePiggyBank(int red)
        {
            // Rolling the day first stops yesterday's deposit from being merged with today's and
            // released together.
            UpdateDay();
            PiggyBankInfo.BrightRed += red;
            SystemManager.ArchiveSystem.SavePiggyBankAechive();
            UpdateRed();
        }

        /// <summary>
        /// 领取今日红包
        /// </summary>
        public void LoadPiggyBank(Action callback, Vector3 pos)
        {
            if (!IsNowPiggyBank()) return;
            int red = PiggyBankInfo.NowRed;
            // Zeroed and saved before the animation, so a repeated call returns at the guard.
            PiggyBankInfo.NowRed = 0;
            SystemManager.ArchiveSystem.SavePiggyBankAechive();
            UpdateRed();
            SystemManager.UITipsSystem.RedAnim(red, pos, callback);
        }

        public void UpdateRed()
        {
            GameEntry.EventModule.Dispatch("RedPackStorageRed", IsNowPiggyBank());
        }
    }
}
