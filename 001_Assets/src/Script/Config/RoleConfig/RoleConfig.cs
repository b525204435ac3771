/*
 * Loads the role table from the config asset bundle into a static dictionary keyed by id, which
 * RoleDic and Get then read. Init must run before any lookup, because the dictionary starts empty
 * and only Init fills it. Each row becomes a RoleData, and when rows share an id the first one is
 * kept.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class RoleConfig : IConfig
{
    public static Dictionary<int, RoleData> RoleDic
    {
        get
        {
            return roleDic;
        }
    }

    public void Init()
    {
        // The parsed node is indexed by position, with one element per row; jsonNode.Count is the
        // row count.
        JSONNode jsonNode = JSONNode.Parse(MainEntry.ResourceModule.GetABAsset<TextAsset>
            (ResourcesEnum.SA_Config, ("RoleJsonTable")).text);
        for (int i = 0; i < jsonNode.Count; i++)
        {
            int id = ConfigTool.ToInt(jsonNode[i]["id"]);
            string pictureName = ConfigTool.ToString(jsonNode[i]["picture_name"]);
            string chineseName = ConfigTool.ToString(jsonNode[i]["chinese_name"]);
            string chineseDesp = ConfigTool.ToString(jsonNode[i]["chinese_desp"]);
            string chineseDesp2 = ConfigTool.ToString(jsonNode[i]["chinese_desp2"]);
            int type = ConfigTool.ToInt(jsonNode[i]["type"]);
            // The speed and coin columns are kept as raw strings and are not parsed here.
            string cookSpeedAccelerate = ConfigTool.ToString(jsonNode[i]["cook_speed_accelerate"]);
            string upgradeNeedCoin = ConfigTool.ToString(jsonNode[i]["upgrade_need_coin"]);
            string upgradeGiveCoin = ConfigTool.ToString(jsonNode[i]["upgrade_give_coin"]);
            RoleData roleData = new RoleData(id, pictureName, chineseName, chineseDesp, chineseDesp2, type, cookSpeedAccelerate, upgradeNeedCoin, upgradeGiveCoin);
            // On a duplicate id the first row wins, so calling Init again neither overwrites
            // entries nor throws.
            if (!roleDic.ContainsKey(roleData.Id))
            {
                roleDic.Add(roleData.Id, roleData);
            }
        }
    }

    /// <summary>
    /// Returns null instead of throwing when the id is absent.
    /// </summary>
    public static RoleData Get(int id)
    {
        if (roleDic.ContainsKey(id))
        {
            return roleDic[id];
        }
        return null;
    }

    /// <summary>
    /// Static, so every RoleConfig instance shares one table.
    /// </summary>
    private static Dictionary<int, RoleData> roleDic = new Dictionary<int, RoleData>();
}
