/*
 * Reads the DailyTaskJsonTable text asset from the SA_Config resources and stores one
 * DailyTaskData per row in a static dictionary keyed by Id. The dictionary is shared by all
 * instances and stays empty until Init runs. Because rows are keyed by Id alone, each Id keeps
 * only the first row in the table, and later duplicates are skipped without notice.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// 每日任务表：Id 即任务类型(1领取任务 2接待顾客 3一键揽客 4领取充值金额 5召唤大款)
/// </summary>
[System.Serializable]
public class DailyTaskData
{
    public int Id { get; private set; }

    public int Condition_value { get; private set; }

    public int Reward_value { get; private set; }

    public string Info { get; private set; }

    public DailyTaskData(int id, int condition_value, int reward_value, string info)
    {
        this.Id = id;

        this.Condition_value = condition_value;

        this.Reward_value = reward_value;

        this.Info = info;
    }
}
public class DailyTaskConfig : IConfig
{
    /// <summary>
    /// Returns the shared dictionary itself, so entries a caller adds or removes are seen
    /// everywhere.
    /// </summary>
    public static Dictionary<int, DailyTaskData> DailyTaskDic
    {
        get
        {
            return dailytaskDic;
        }
    }

    public void Init()
    {
        JSONNode jsonNode = JSONNode.Parse(MainEntry.ResourceModule.GetABAsset<TextAsset>(ResourcesEnum.SA_Config, ("DailyTaskJsonTable")).text);
        for (int i = 0; i < jsonNode.Count; i++)
        {
            int id = ConfigTool.ToInt(jsonNode[i]["id"]);

            int condition_value = ConfigTool.ToInt(jsonNode[i]["condition_value"]);

            int reward_value = ConfigTool.ToInt(jsonNode[i]["reward_value"]);

            string info = ConfigTool.ToString(jsonNode[i]["info"]);

            DailyTaskData dailytaskData = new DailyTaskData(id, condition_value, reward_value, info);

            if (!dailytaskDic.ContainsKey(dailytaskData.Id))
            {
                dailytaskDic.Add(dailytaskData.Id, dailytaskData);
            }
        }
    }

    private static Dictionary<int, DailyTaskData> dailytaskDic = new Dictionary<int, DailyTaskData>();
}
