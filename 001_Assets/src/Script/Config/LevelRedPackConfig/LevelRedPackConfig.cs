/*
 * Reads the LevelRedPackJsonTable text asset from the SA_Config resources into a static dictionary
 * keyed by Level rather than by an id column, so each level holds one row. The first row for a
 * level is kept and later rows with the same level are skipped. A second Init adds nothing for
 * levels already present.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// 等级红包表：接待满 Man_in 名客人可领 Reward
/// </summary>
[System.Serializable]
public class LevelRedPackData
{
    public int Level { get; private set; }

    public int Man_in { get; private set; }

    public int Reward { get; private set; }

    public LevelRedPackData(int level, int man_in, int reward)
    {
        this.Level = level;

        this.Man_in = man_in;

        this.Reward = reward;
    }
}
public class LevelRedPackConfig : IConfig
{
    /// <summary>
    /// Returns the live shared dictionary, not a copy.
    /// </summary>
    public static Dictionary<int, LevelRedPackData> LevelRedPackDic
    {
        get
        {
            return levelredpackDic;
        }
    }

    public void Init()
    {
        JSONNode jsonNode = JSONNode.Parse(MainEntry.ResourceModule.GetABAsset<TextAsset>(ResourcesEnum.SA_Config, ("LevelRedPackJsonTable")).text);
        for (int i = 0; i < jsonNode.Count; i++)
        {
            int level = ConfigTool.ToInt(jsonNode[i]["level"]);

            int man_in = ConfigTool.ToInt(jsonNode[i]["man_in"]);

            int reward = ConfigTool.ToInt(jsonNode[i]["reward"]);

            LevelRedPackData levelredpackData = new LevelRedPackData(level, man_in, reward);

            if (!levelredpackDic.ContainsKey(levelredpackData.Level))
            {
                levelredpackDic.Add(levelredpackData.Level, levelredpackData);
            }
        }
    }

    private static Dictionary<int, LevelRedPackData> levelredpackDic = new Dictionary<int, LevelRedPackData>();
}
