/*
 * Reads the GameUpgradeJsonTable text asset from the SA_Config resources into a static dictionary
 * keyed by Id. Each row's thirteen columns are read in turn: nine as int, three as string and
 * game_weight as float. They are then passed to the GameUpgradeData constructor, and the first row
 * seen for an Id is kept while later duplicates are skipped. The dictionary is shared by all
 * instances, filled only by Init and never cleared, so a second Init adds nothing for existing
 * ids.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// 游戏机升级表
/// </summary>
[System.Serializable]
public class GameUpgradeData
{
    /// <summary>
    /// Every value is set once by the constructor, and the private setters keep code outside this
    /// class from changing a loaded row.
    /// </summary>
    public int Id { get; private set; }

    public string Chinese_name { get; private set; }

    public string Chinese_desp { get; private set; }

    public int Food_id { get; private set; }

    public int Level { get; private set; }

    public int Cook_time { get; private set; }

    public int Eat_time { get; private set; }

    public int Need_money { get; private set; }

    public int Give_money { get; private set; }

    public int Sell_price { get; private set; }

    public int Sell_money { get; private set; }

    public string Game_icon { get; private set; }

    public float Game_weight { get; private set; }

    public GameUpgradeData(int id, string chinese_name, string chinese_desp, int food_id, int level, int cook_time, int eat_time, int need_money, int give_money, int sell_price, int sell_money, string game_icon, float game_weight)
    {
        this.Id = id;

        this.Chinese_name = chinese_name;

        this.Chinese_desp = chinese_desp;

        this.Food_id = food_id;

        this.Level = level;

        this.Cook_time = cook_time;

        this.Eat_time = eat_time;

        this.Need_money = need_money;

        this.Give_money = give_money;

        this.Sell_price = sell_price;

        this.Sell_money = sell_money;

        this.Game_icon = game_icon;

        this.Game_weight = game_weight;
    }
}
public class GameUpgradeConfig : IConfig
{
    /// <summary>
    /// Gives out the live dictionary, so changes made through it reach every caller.
    /// </summary>
    public static Dictionary<int, GameUpgradeData> GameUpgradeDic
    {
        get
        {
            return gameupgradeDic;
        }
    }

    public void Init()
    {
        JSONNode jsonNode = JSONNode.Parse(MainEntry.ResourceModule.GetABAsset<TextAsset>(ResourcesEnum.SA_Config, ("GameUpgradeJsonTable")).text);
        for (int i = 0; i < jsonNode.Count; i++)
        {
            int id = ConfigTool.ToInt(jsonNode[i]["id"]);

            string chinese_name = ConfigTool.ToString(jsonNode[i]["chinese_name"]);

            string chinese_desp = ConfigTool.ToString(jsonNode[i]["chinese_desp"]);

            int food_id = ConfigTool.ToInt(jsonNode[i]["food_id"]);

            int level = ConfigTool.ToInt(jsonNode[i]["level"]);

            int cook_time = ConfigTool.ToInt(jsonNode[i]["cook_time"]);

            int eat_time = ConfigTool.ToInt(jsonNode[i]["eat_time"]);

            int need_money = ConfigTool.ToInt(jsonNode[i]["need_money"]);

            int give_money = ConfigTool.ToInt(jsonNode[i]["give_money"]);

            int sell_price = ConfigTool.ToInt(jsonNode[i]["sell_price"]);

            int sell_money = ConfigTool.ToInt(jsonNode[i]["sell_money"]);

            string game_icon = ConfigTool.ToString(jsonNode[i]["game_icon"]);

            // This is the only column read as float; every other number in the row is an int.
            float game_weight = ConfigTool.ToFloat(jsonNode[i]["game_weight"]);

            // Arguments go by position and nine of them are int, so a swapped pair such as
            // cook_time and eat_time still compiles. The order here must follow the constructor's
            // parameters.
            GameUpgradeData gameupgradeData = new GameUpgradeData(id, chinese_name, chinese_desp, food_id, level, cook_time, eat_time, need_money, give_money, sell_price, sell_money, game_icon, game_weight);

            if (!gameupgradeDic.ContainsKey(gameupgradeData.Id))
            {
                gameupgradeDic.Add(gameupgradeData.Id, gameupgradeData);
            }
        }
    }

    private static Dictionary<int, GameUpgradeData> gameupgradeDic = new Dictionary<int, GameUpgradeData>();
}
