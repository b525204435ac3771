/*
 * Reads the AchievementJsonTable text asset from the SA_Config resources, turns each row into an
 * AchievementData and stores it in a static dictionary keyed by Id. The dictionary is shared by
 * every AchievementConfig instance and stays empty until Init has run. Init only adds entries, so
 * a second call skips ids already present and removes nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// 成就表：同一 Task_type 按表中顺序逐个完成(1接待顾客 3购买游戏 4购买10-15号装饰 5购买装饰)
/// </summary>
[System.Serializable]
public class AchievementData
{
    public int Id { get; private set; }

    public int Task_type { get; private set; }

    public int Task_value { get; private set; }

    public int Reward_value { get; private set; }

    public string Info { get; private set; }

    public AchievementData(int id, int task_type, int task_value, int reward_value, string info)
    {
        this.Id = id;

        this.Task_type = task_type;

        this.Task_value = task_value;

        this.Reward_value = reward_value;

        this.Info = info;
    }
}
public class AchievementConfig : IConfig
{
    /// <summary>
    /// Hands out the live dictionary, not a copy, so a caller that adds or removes entries changes
    /// it for every reader.
    /// </summary>
    public static Dictionary<int, AchievementData> AchievementDic
    {
        get
        {
            return achievementDic;
        }
    }

    public void Init()
    {
        JSONNode jsonNode = JSONNode.Parse(MainEntry.ResourceModule.GetABAsset<TextAsset>(ResourcesEnum.SA_Config, ("AchievementJsonTable")).text);
        for (int i = 0; i < jsonNode.Count; i++)
        {
            int id = ConfigTool.ToInt(jsonNode[i]["id"]);

            int task_type = ConfigTool.ToInt(jsonNode[i]["task_type"]);

            int task_value = ConfigTool.ToInt(jsonNode[i]["task_value"]);

            int reward_value = ConfigTool.ToInt(jsonNode[i]["reward_value"]);

            string info = ConfigTool.ToString(jsonNode[i]["info"]);

            AchievementData achievementData = new AchievementData(id, task_type, task_value, reward_value, info);

            // When two rows share an Id, the first one wins and the later one is dropped without a
            // warning.
            if (!achievementDic.ContainsKey(achievementData.Id))
            {
                achievementDic.Add(achievementData.Id, achievementData);
            }
        }
    }

    private static Dictionary<int, AchievementData> achievementDic = new Dictionary<int, AchievementData>();
}
