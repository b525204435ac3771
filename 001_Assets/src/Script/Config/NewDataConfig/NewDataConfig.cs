/*
 * Reads the NewDataJsonTable text asset from the SA_Config resources into a private static
 * dictionary keyed by Id. It exposes no dictionary, only Get. Both values stay strings, so
 * splitting or parsing DataLevel is left to the caller.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// 新用户初始数据：1 初始装饰类型(逗号分隔)，2 初始游戏名，3 初始店员名，4 初始金币(DataLevel)
/// </summary>
[System.Serializable]
public class NewDataData
{
    public int Id { get; private set; }

    public string DataName { get; private set; }

    public string DataLevel { get; private set; }

    public NewDataData(int id, string dataname, string datalevel)
    {
        this.Id = id;

        this.DataName = dataname;

        this.DataLevel = datalevel;
    }
}
public class NewDataConfig : IConfig
{
    public void Init()
    {
        JSONNode jsonNode = JSONNode.Parse(MainEntry.ResourceModule.GetABAsset<TextAsset>(ResourcesEnum.SA_Config, ("NewDataJsonTable")).text);
        for (int i = 0; i < jsonNode.Count; i++)
        {
            int id = ConfigTool.ToInt(jsonNode[i]["id"]);

            string dataname = ConfigTool.ToString(jsonNode[i]["dataName"]);

            string datalevel = ConfigTool.ToString(jsonNode[i]["dataLevel"]);

            NewDataData newdataData = new NewDataData(id, dataname, datalevel);

            // A repeated Id keeps the first row and drops the later one.
            if (!newdataDic.ContainsKey(newdataData.Id))
            {
                newdataDic.Add(newdataData.Id, newdataData);
            }
        }
    }

    /// <summary>
    /// Gives null for any id not loaded, including every id before Init has run, so callers must
    /// check the result.
    /// </summary>
    public static NewDataData Get(int id)
    {
        if (newdataDic.ContainsKey(id))
        {
            return newdataDic[id];
        }
        return null;
    }

    private static Dictionary<int, NewDataData> newdataDic = new Dictionary<int, NewDataData>();
}
