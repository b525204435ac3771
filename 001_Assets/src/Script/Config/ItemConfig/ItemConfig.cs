/*
 * Reads the ItemJsonTable text asset from the SA_Config resources and stores one ItemData per row
 * in a static dictionary keyed by Id. The shared dictionary is empty until Init runs and keeps the
 * first row for each Id, skipping later duplicates. It is never cleared, so calling Init twice
 * changes nothing for ids already loaded.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// 装饰物品表
/// </summary>
[System.Serializable]
public class ItemData
{
    public int Id { get; private set; }

    public string Chinese_name { get; private set; }

    public int Decoration_id { get; private set; }

    /// <summary>
    /// This is an int read straight from the table, not a bool, and this class gives its values no
    /// meaning.
    /// </summary>
    public int Is_prefab { get; private set; }

    public string Icon_name { get; private set; }

    public int Level { get; private set; }

    public int Need_money { get; private set; }

    public int Give_money { get; private set; }

    public int Tip_add { get; private set; }

    public string Chinese_type { get; private set; }

    public string Description { get; private set; }

    public ItemData(int id, string chinese_name, int decoration_id, int is_prefab, string icon_name, int level, int need_money, int give_money, int tip_add, string chinese_type, string description)
    {
        this.Id = id;

        this.Chinese_name = chinese_name;

        this.Decoration_id = decoration_id;

        this.Is_prefab = is_prefab;

        this.Icon_name = icon_name;

        this.Level = level;

        this.Need_money = need_money;

        this.Give_money = give_money;

        this.Tip_add = tip_add;

        this.Chinese_type = chinese_type;

        this.Description = description;
    }
}
public class ItemConfig : IConfig
{
    /// <summary>
    /// Returns the dictionary itself, so edits by one caller are visible to all.
    /// </summary>
    public static Dictionary<int, ItemData> ItemDic
    {
        get
        {
            return itemDic;
        }
    }

    public void Init()
    {
        JSONNode jsonNode = JSONNode.Parse(MainEntry.ResourceModule.GetABAsset<TextAsset>(ResourcesEnum.SA_Config, ("ItemJsonTable")).text);
        for (int i = 0; i < jsonNode.Count; i++)
        {
            int id = ConfigTool.ToInt(jsonNode[i]["id"]);

            string chinese_name = ConfigTool.ToString(jsonNode[i]["chinese_name"]);

            int decoration_id = ConfigTool.ToInt(jsonNode[i]["decoration_id"]);

            int is_prefab = ConfigTool.ToInt(jsonNode[i]["is_prefab"]);

            string icon_name = ConfigTool.ToString(jsonNode[i]["icon_name"]);

            int level = ConfigTool.ToInt(jsonNode[i]["level"]);

            int need_money = ConfigTool.ToInt(jsonNode[i]["need_money"]);

            int give_money = ConfigTool.ToInt(jsonNode[i]["give_money"]);

            int tip_add = ConfigTool.ToInt(jsonNode[i]["tip_add"]);

            string chinese_type = ConfigTool.ToString(jsonNode[i]["chinese_type"]);

            string description = ConfigTool.ToString(jsonNode[i]["description"]);

            // Arguments are matched by position, and seven of them are int and four are string. A
            // swapped pair of the same type compiles without error, so only the order here keeps
            // each column in the right property.
            ItemData itemData = new ItemData(id, chinese_name, decoration_id, is_prefab, icon_name, level, need_money, give_money, tip_add, chinese_type, description);

            if (!itemDic.ContainsKey(itemData.Id))
            {
                itemDic.Add(itemData.Id, itemData);
            }
        }
    }

    private static Dictionary<int, ItemData> itemDic = new Dictionary<int, ItemData>();
}
