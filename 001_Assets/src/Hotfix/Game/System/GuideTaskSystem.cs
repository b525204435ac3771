/*
 * Tracks progress on the guide tasks defined in TaskConfig, keeping one archived GuideTaskInfo per
 * task in guideInfo. Enter loads the config and archive and appends entries for tasks not yet
 * saved. Gameplay then reports events through UpdateDWCManagerData, which updates progress,
 * refreshes the red dot and saves. guideInfo.TaskId marks the current task, and the red dot shows
 * while that task's progress has reached its Condition_value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Random = UnityEngine.Random;

namespace Framework
{
    [Serializable]
    public class GuideTaskInfo {
        //任务id
        public int TaskId;
        //任务类型
        public int TaskType;
        //任务进度
        public int TaskSchedule;
    }
    [Serializable]
    public class GuideTaskListInfo
    {
        //当前流程任务Id
        public int TaskId;
        //任务信息集
        public List<GuideTaskInfo> InfoList;
        /// <summary>
        /// A new archive starts on task 1, which is the value IsShowGuideTask checks.
        /// </summary>
        public GuideTaskListInfo()
        {
            TaskId = 1;
            InfoList = new List<GuideTaskInfo>();
        }    
    }
    public class GuideTaskSystem : BaseSystem
    {
        //新手引导任务
        public Dictionary<int, TaskData> guideTaskDic;
        public GuideTaskListInfo guideInfo;
        //是否显示过新手引导界面
        public bool IsShowPanel = false;
        public override void Enter()
        {
            base.Enter();
            GameEntry.EventModule.AddListener("InitAllRed",UpdateGuideTaskRed);
            guideTaskDic = TaskConfig.TaskDic;
            guideInfo = SystemManager.ArchiveSystem.GetGuideTaskListInfo;
            InitTaskData();
        }


        public override void Exit()
        {
            GameEntry.EventModule.RemoveListener("InitAllRed",UpdateGuideTaskRed);
            base.Exit();
        }
        private void InitTaskData() 
        {
            // Saved entries are matched to config tasks by position, not by id: with 3 saved and 5
            // configured, only the 4th and 5th tasks in enumeration order are appended.
            if (guideInfo.InfoList.Count < guideTaskDic.Count)
            {
                int index = 0;
                foreach (var item in guideTaskDic)
                {
                    index += 1;
                    if (index > guideInfo.InfoList.Count)
                    {
                        GuideTaskInfo guideInfoSon = new GuideTaskInfo();
                        guideInfoSon.TaskId = item.Value.Id;
                        guideInfoSon.TaskSchedule = 0;
                        guideInfoSon.TaskType = item.Value.Condition_type;
                        guideInfo.InfoList.Add(guideInfoSon);
                    }
                }
                SaveTaskList();
            }
        }

        public void SaveTaskList()
        {
            SystemManager.ArchiveSystem.SaveGuideTaskListInfoArchive();
        }

        public void UpdateDWCManagerData(GuideTaskEnum taskType, int decoration_id, int level)
        {
            //各种累计
            if (taskType >= GuideTaskEnum.AddSpeedGuest)
            {
                var taskInfos = guideInfo.InfoList.FindAll(t => t.TaskType == (int)taskType);
                for (int i = 0; i < taskInfos.Count; i++)
                {
                    taskInfos[i].TaskSchedule += 1;
                }
            }
            else if (taskType == GuideTaskEnum.Waiter_UpLevel)
            {
                // Waiter level tasks store the level itself, not a count, for every task whose
                // Condition_param matches decoration_id.
                List<int> idList = new List<int>();
                foreach (var item in this.guideTaskDic)
                {
                    if (item.Value.Condition_type == (int)taskType && item.Value.Condition_param == decoration_id)
                    { 
                        idList.Add(item.Value.Id);
                    }
                }
                for (int i = 0;i < idList.Count;i++)
                {
                    var t = guideInfo.InfoList.Find(t => t.TaskId == idList[i]);
                    if (t != null)
                        t.TaskSchedule = level;
                }
            }
            else
            {
                // Any other type adds 1 to the first task matching type, decoration_id and level.
                // GetTaskId returns -1 when nothing matches, and then no entry is found unless one
                // has that id.
                int id = GetTaskId(taskType, decoration_id, level);
                var t = guideInfo.InfoList.Find(t => t.TaskId == id);
                if (t != null)
                    t.TaskSchedule += 1;
            }
            UpdateGuideTaskRed();
            SaveTaskList();
        }

        private int GetTaskId(GuideTaskEnum taskType, int decoration_id, int level)
        {
            foreach (var item in guideTaskDic)
            {
                if (item.Value.Condition_type == (int)taskType && item.Value.Condition_param == decoration_id && item.Value.Condition_param2 == level)
                {
                    return item.Value.Id;
                }
            }
            return -1;
        }

        public void UpdateGuideTaskRed() 
        {
            // The result depends on the instance held by SystemManager.GuideTaskSystem, not on
            // this one.
            GuideTaskSystem taskSystem = SystemManager.GuideTaskSystem;
            if (taskSystem.guideTaskDic.ContainsKey(taskSystem.guideInfo.TaskId))
            {
                TaskData taskData = taskSystem.guideTaskDic[taskSystem.guideInfo.TaskId];
                var taskInfo = taskSystem.guideInfo.InfoList.Find(t => t.TaskId == taskSystem.guideInfo.TaskId);
                if (taskInfo != null)
                {
                    // With Condition_value 5, progress 5 sends true. A missing config row or save
                    // entry falls through to false.
                    if (taskInfo.TaskSchedule >= taskData.Condition_value)
                    {
                        GameEntry.EventModule.Dispatch("GuideTaskRed", true);
                        return;
                    }
                }
            }
            GameEntry.EventModule.Dispatch("GuideTaskRed", false);
        }  
        
        public bool IsShowGuideTask()
        {
           // True only while the current task is still the first one.
           if (guideInfo.TaskId == 1)
            {
              return true;
            }
           return false;
        }
    }
}
