/*
 * Tracks a daily check-in record that is stored through ArchiveSystem. On entry it resets the
 * per-day fields when the stored day is not today. It counts check-in actions toward the day's
 * goal and raises the DailyClockRed event to show whether a sign-in reward is reachable.
 */
using System;
using UnityEngine;
namespace Framework
{
    [Serializable]
    public class DailyClockInfo
    {
        //最近一次登录时间
        public int LastLoginTime;
        //累计登陆天数
        public int GrandTotalCount;
        //打卡时间
        public int DailyCloxkTime;
        //连续打卡次数
        public int DailyCloxkCount;
        //已经打卡
        public bool IsComplete;
        //当前打卡的下标
        public int DailyCloxkIndex;
    }

    public class DailyClockSystem : SystemBase
    {

        private DailyClockInfo info;
        public override void Enter()
        {
            base.Enter();
            // The listener is registered before InitData, and Exit removes the same handler.
            GameEntry.EventModule.AddListener("InitAllRed", UpdateDailyClockRed);
            InitData();
        }

        public override void Exit()
        {
            base.Exit();
            GameEntry.EventModule.RemoveListener("InitAllRed", UpdateDailyClockRed);
        }

        private void InitData()
        {
            // This is the archive's cached instance, so changes made here reach the object that
            // SaveDailyClockInfoArchive writes.
            info = SystemManager.ArchiveSystem.GetDailyClockInfo;
            int nowTime = TimeTool.GetNowDayTimeInt();
            // Runs only when the two day values are not exactly one apart. For example, nowTime 12
            // and LastLoginTime 11 skip this block.
            if (nowTime - info.LastLoginTime != 1)
            {
                // This reads DailyCloxkTime before the block below sets it to today, so the two
                // blocks must stay in this order.
                if (info.DailyCloxkTime != nowTime)
                {
                    info.GrandTotalCount = 0;
                    info.LastLoginTime = 0;
                    info.DailyCloxkIndex = 0;
                    SystemManager.ArchiveSystem.SaveDailyClockInfoArchive();
                }
            }
            if (info.DailyCloxkTime != nowTime)
            {
                info.DailyCloxkCount = 0;
                info.DailyCloxkTime = nowTime;
                info.IsComplete = false;
                SystemManager.ArchiveSystem.SaveDailyClockInfoArchive();
            }
        }

        public void AddDailyClockCount()
        {
            info.DailyCloxkCount++;

            // The fifth call on a given day completes it; IsComplete stops calls six and later
            // from adding to GrandTotalCount again.
            if (info.DailyCloxkCount >= 5)
            {
                if (!info.IsComplete)
                {
                    info.IsComplete = true;
                    info.GrandTotalCount++;
                    UpdateDailyClockRed();
                }
            }
            SystemManager.ArchiveSystem.SaveDailyClockInfoArchive();
        }

        public void UpdateDailyClockRed()
        {
            DailyClockInfo info = SystemManager.ArchiveSystem.GetDailyClockInfo;
            // The event sends true only when the current index has an entry in SignDic and
            // GrandTotalCount has reached that entry's DaySign; in every other case it sends
            // false.
            if (SignConfig.SignDic.ContainsKey(info.DailyCloxkIndex))
            {
                if (info.GrandTotalCount >= SignConfig.SignDic[info.DailyCloxkIndex].DaySign)
                {
                    GameEntry.EventModule.Dispatch("DailyClockRed", true);
                    return;
                }
            }
            GameEntry.EventModule.Dispatch("DailyClockRed", false);
        }

    }
}
