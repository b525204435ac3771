/*
 * Tracks daily task and achievement progress against the config tables and the archived TaskInfo.
 * Enter reads the daily config, groups achievement rows by type and loads info. It then reconciles
 * info so every configured daily task and achievement type has an entry. Each progress update
 * finds the entry by type, adds to its schedule, saves, dispatches a UI refresh event and
 * recomputes the "DayTaskRed" flag. That flag is true when any daily task or achievement stage can
 * be claimed.
 */
using System;
using System.Collections.Generic;

namespace Framework
{
    [Serializable]
    public class DailyTaskInfo
    {
        //任务id(即任务类型)
        public int TaskId;
        //任务进度
        public int TaskSchedule;
        //已经领取
        public bool IsReward;
    }

    [Serializable]
    public class AchievementTaskInfo
    {
        //成就类型
        public int TaskType;
        //成就进度
        public int TaskSchedule;
        //当前领取到的下标
        public int receiveIndex;
    }

    [Serializable]
    public class TaskInfo
    {
        //每日任务的日期
        public int DayTime;
        public List<DailyTaskInfo> dailyTaskInfos;
        public List<AchievementTaskInfo> achievementTaskInfos;
        public TaskInfo()
        {
            DayTime = 0;
            dailyTaskInfos = new List<DailyTaskInfo>();
            achievementTaskInfos = new List<AchievementTaskInfo>();
        }
    }

    public class ArchivementItem
    {
        public int task_Value;
        public int reward_value;
        public string info;
    }

    public enum DayTaskEnum
    {
        OneClickCustomers = 3,
    }

    /// <summary>
    /// 每日任务与成就
    /// </summary>
    public class TaskSystem : SystemBase
    {
        //每日任务
        public Dictionary<int, DailyTaskData> DaliyTaskDic;
        //成就：类型 -> 依次完成的成就
        public Dictionary<int, List<ArchivementItem>> ArchivementDic;
        /// <summary>
        /// In each achievement entry, receiveIndex is the position of the next unclaimed stage in
        /// ArchivementDic's list for that type.
        /// </summary>
        public TaskInfo info;

        public override void Enter()
        {
            base.Enter();
            GameEntry.EventModule.AddListener("InitAllRed", UpdateTaskRed);
            DaliyTaskDic = DailyTaskConfig.DailyTaskDic;
            initArchivementData();
            info = SystemManager.ArchiveSystem.GetTaskInfo;
            InitTaskInfo();
        }

        public override void Exit()
        {
            base.Exit();
            GameEntry.EventModule.RemoveListener("InitAllRed", UpdateTaskRed);
        }

        /// <summary>
        /// Stages of a type keep the order in which AchievementDic.Values yields them, and
        /// receiveIndex walks that order.
        /// </summary>
        private void initArchivementData()
        {
            ArchivementDic = new Dictionary<int, List<ArchivementItem>>();
            foreach (var data in AchievementConfig.AchievementDic.Values)
            {
                if (!ArchivementDic.ContainsKey(data.Task_type))
                    ArchivementDic.Add(data.Task_type, new List<ArchivementItem>());
                ArchivementItem item = new ArchivementItem();
                item.task_Value = data.Task_value;
                item.reward_value = data.Reward_value;
                item.info = data.Info;
                ArchivementDic[data.Task_type].Add(item);
            }
        }

        private void InitTaskInfo()
        {
            //新的一天重置每日任务
            int nowTime = TimeTool.GetNowDayTimeInt();
            // On a new day the whole daily list is dropped, progress and reward flags included,
            // and refilled below with zeroed entries.
            if (info.DayTime != nowTime)
            {
                info.DayTime = nowTime;
                info.dailyTaskInfos.Clear();
            }
            // Entries are added only for missing ids, so saved progress survives, and entries
            // whose ids are no longer configured stay in the list.
            foreach (var item in DaliyTaskDic.Keys)
            {
                if (info.dailyTaskInfos.Find(t => t.TaskId == item) == null)
                {
                    DailyTaskInfo dailyTaskInfo = new DailyTaskInfo();
                    dailyTaskInfo.TaskId = item;
                    info.dailyTaskInfos.Add(dailyTaskInfo);
                }
            }
            foreach (var item in ArchivementDic.Keys)
            {
                if (info.achievementTaskInfos.Find(t => t.TaskType == item) == null)
                {
                    AchievementTaskInfo achievementTaskInfo = new AchievementTaskInfo();
                    achievementTaskInfo.TaskType = item;
                    info.achievementTaskInfos.Add(achievementTaskInfo);
                }
            }
            SaveTaskInfo();
        }

        /// <summary>
        /// 每日任务进度
        /// </summary>
        public void UpdateDailyData(int type, int count)
        {
            // A type without an entry is ignored. IsReward is not checked, so progress keeps
            // growing after a claim.
            var t = info.dailyTaskInfos.Find(d => d.TaskId == type);
            if (t == null) return;
            t.TaskSchedule += count;
            SaveTaskInfo();
            GameEntry.EventModule.Dispatch("UpdateDailyTaskUI");
            UpdateTaskRed();
        }

        /// <summary>
        /// 成就进度，IsEndless为1时该类成就全部领取后仍继续累计
        /// </summary>
        public void UpdateArchivementData(int type, int count = 1, int IsEndless = 0)
        {
            var t = info.achievementTaskInfos.Find(a => a.TaskType == type);
            if (t == null) return;
            // Counting stops once every stage of the type is claimed, unless IsEndless is
            // non-zero; any non-zero value works, not only 1.
            if (IsEndless == 0 && t.receiveIndex >= ArchivementDic[type].Count) return;
            t.TaskSchedule += count;
            SaveTaskInfo();
            GameEntry.EventModule.Dispatch("UpdateAchitvementUI");
            UpdateTaskRed();
        }

        /// <summary>
        /// 是否有可领取的成就
        /// </summary>
        public bool GetArchivementIsOk()
        {
            foreach (var t in info.achievementTaskInfos)
            {
                // Example: with stages 10 and 50, receiveIndex 1 and schedule 60 gives true;
                // receiveIndex 2 is past the end and gives false.
                if (ArchivementDic.TryGetValue(t.TaskType, out var list) && t.receiveIndex < list.Count && t.TaskSchedule >= list[t.receiveIndex].task_Value)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 是否有可领取的每日任务
        /// </summary>
        public bool GetDaliyIsOk()
        {
            foreach (var t in info.dailyTaskInfos)
            {
                // Needs an unclaimed entry whose id is still configured and whose schedule reaches
                // Condition_value.
                if (!t.IsReward && DaliyTaskDic.TryGetValue(t.TaskId, out var data) && t.TaskSchedule >= data.Condition_value)
                {
                    return true;
                }
            }
            return false;
        }

        public void SaveTaskInfo()
        {
            SystemManager.ArchiveSystem.SaveTaskInfoAechive();
        }

        public void UpdateTaskRed()
        {
            // One bool covers both kinds, so the red dot stays lit while either has something to
            // claim.
            GameEntry.EventModule.Dispatch("DayTaskRed", GetDaliyIsOk() || GetArchivementIsOk());
        }
    }
}
