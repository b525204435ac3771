/// <summary>
/// Holds one row of role data, with every value set once by the constructor and kept fixed
/// afterwards by the private setters. Cook_speed_accelerate, Upgrade_need_coin and
/// Upgrade_give_coin are kept as text, not numbers, so the code that reads them must parse them
/// itself.
/// </summary>
[System.Serializable]
public class RoleData
{
    public int Id { get; private set; }

    public string Picture_name { get; private set; }

    public string Chinese_name { get; private set; }

    public string Chinese_desp { get; private set; }

    public string Chinese_desp2 { get; private set; }

    public int Type { get; private set; }

    public string Cook_speed_accelerate { get; private set; }

    public string Upgrade_need_coin { get; private set; }

    public string Upgrade_give_coin { get; private set; }

    public RoleData(int id, string picture_name, string chinese_name, string chinese_desp, string chinese_desp2, int type, string cook_speed_accelerate, string upgrade_need_coin, string upgrade_give_coin)
    {
        this.Id = id;

        this.Picture_name = picture_name;

        this.Chinese_name = chinese_name;

        this.Chinese_desp = chinese_desp;

        this.Chinese_desp2 = chinese_desp2;

        this.Type = type;

        this.Cook_speed_accelerate = cook_speed_accelerate;

        this.Upgrade_need_coin = upgrade_need_coin;

        this.Upgrade_give_coin = upgrade_give_coin;
    }
}
