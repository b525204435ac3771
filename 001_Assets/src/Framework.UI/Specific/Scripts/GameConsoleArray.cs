/*
 * Tracks each arcade console's price display and damage marker by console index and keeps them
 * consistent when a console's project changes. Awake indexes consoles by hierarchy order and
 * registers their first GamingPrice and GamingDamage; Show reactivates consoles listed in
 * GamingRoomSystem.GameConsoleInfoDic and resets damage state; the decoration handler swaps in the
 * new project's components while carrying over coins, visibility and damage progress. GetAllReward
 * sums every console's coins.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameConsoleArray : Framework.MonoBase
{
    public GameConsole[] gameConsoleArray { get; private set; }

    public Dictionary<int, GamingPrice> gamingPriceDic { get; private set; }

    public Dictionary<int, GamingDamage> gamingDamageDic { get; private set; }


    private GamingRoomSystem gamingRoomSystem;

    protected override void Awake()
    {
        base.Awake();

        gamingPriceDic = new Dictionary<int, GamingPrice>();
        gamingDamageDic = new Dictionary<int, GamingDamage>();

        // The default overload skips inactive objects, so indices count only consoles active at
        // this point, in hierarchy order; each dictionary key equals that position.
        gameConsoleArray = transform.GetComponentsInChildren<GameConsole>();
        gamingRoomSystem = SystemManager.GamingRoomSystem;

        for (int i = 0; i < gameConsoleArray.Length; i++)
        {

            Transform tran = gameConsoleArray[i].transform;

            //价格
            GamingPrice price = tran.GetComponentInChildren<GamingPrice>();
            if (price != null)
            {
                price.GamingIndex = i;

                gamingPriceDic.Add(i, price);
            }

            //损坏
            GamingDamage gamingDamage = tran.GetComponentInChildren<GamingDamage>();
            if (gamingDamage != null)
            {
                gamingDamage.GamingIndex = i;

                gamingDamageDic.Add(i, gamingDamage);
            }
        }
    }

    public void OnUpdateDecorationItemInfoEvent(string projectName, string itemName = "")
    {

        // The default empty itemName fails this check and returns at once.
        if (!itemName.Contains("号街机"))
            return;

        int index = 0;

        // Names "1号街机" to "6号街机" map to indices 0 to 5; any other name that passed the check keeps
        // index 0.
        switch (itemName)
        {
            case "1号街机":
                index = 0;
                break;
            case "2号街机":
                index = 1;
                break;
            case "3号街机":
                index = 2;
                break;
            case "4号街机":
                index = 3;
                break;
            case "5号街机":
                index = 4;
                break;
            case "6号街机":
                index = 5;
                break;
        }

        bool oldGmingActive = false;
        bool oldGmingDamageActive = false;

        int damageRoleCount = 0;

        GameConsole newGameConsole = gameConsoleArray[index];
        newGameConsole.gameObject.SetActive(true);

        //价钱
        if (gamingPriceDic.ContainsKey(index))
        {

            // A console already tracked hands its coin totals and price visibility to the
            // GamingPrice under the new project path (e.g. projectName P reads
            // GameConsolePoint/P/GamingPrice), and its damage overlay state and remaining role
            // count to the console's first GamingDamage; both replace the dictionary entries.
            oldGmingActive = gamingPriceDic[index].gameObject.activeSelf;
            (int priceAmount, int moneyAmount) = gamingPriceDic[index].GetCoin();

            //防止换项目后价钱替换问题
            GamingPrice newGamingPrice = newGameConsole.transform.Find("GameConsolePoint/" + projectName + "/GamingPrice").GetComponent<GamingPrice>();
            newGamingPrice.AddCoin(priceAmount, moneyAmount);
            newGamingPrice.GamingIndex = index;

            newGamingPrice.gameObject.SetActive(oldGmingActive);

            gamingPriceDic[index] = newGamingPrice;

            //坏机
            oldGmingDamageActive = gamingDamageDic[index].DamageTran.gameObject.activeSelf;
            damageRoleCount = gamingDamageDic[index].DamageRoleCount;

            GamingDamage newGamingDamage = newGameConsole.GetComponentInChildren<GamingDamage>();
            newGamingDamage.GamingIndex = index;
            newGamingDamage.DamageTran.gameObject.SetActive(oldGmingDamageActive);

            if (oldGmingDamageActive)
            {
                SystemManager.UITipsSystem.ShowTips("损坏中的机器将无法获得收益", true);
            }

            // A carried count of 0 makes InitDamageRoleCount draw a fresh random count instead of
            // keeping zero.
            newGamingDamage.InitDamageRoleCount(damageRoleCount);

            gamingDamageDic[index] = newGamingDamage;

        }
        else
        {
            //防止换项目后价钱替换问题
            GamingPrice newGamingPrice = newGameConsole.transform.Find("GameConsolePoint/" + projectName + "/GamingPrice").GetComponent<GamingPrice>();
            // An untracked console starts with reset coins, a hidden price display and damage
            // state taken from GamingRoomSystem.
            newGamingPrice.InitCoin();
            newGamingPrice.GamingIndex = index;

            newGamingPrice.gameObject.SetActive(oldGmingActive);

            gamingPriceDic.Add(index, newGamingPrice);

            //坏机
            GamingDamage newGamingDamage = newGameConsole.GetComponentInChildren<GamingDamage>();
            newGamingDamage.GamingIndex = index;
            newGamingDamage.InitState();
            gamingDamageDic.Add(index, newGamingDamage);

        }

        // Customers are told to resume play after either path.
        SystemManager.CustomerSystem.StartPlayGame();
    }

    /// <summary>
    /// Every key of GameConsoleInfoDic must be below gameConsoleArray.Length; consoles missing from
    /// it stay hidden, and each shown console's damage state is rebuilt by InitState.
    /// </summary>
    public void Show()
    {
        Dictionary<int, GameConsoleInfo> dic = gamingRoomSystem.GameConsoleInfoDic;

        for (int i = 0; i < gameConsoleArray.Length; i++)
        {
            gameConsoleArray[i].gameObject.SetActive(false);
        }

        foreach (int index in dic.Keys)
        {
            GameConsole gameConsole = gameConsoleArray[index];
            gameConsole.gameObject.SetActive(true);

            if (!gamingPriceDic.ContainsKey(index))
            {
                //价钱
                GamingPrice gamingPrice = gameConsole.GetComponentInChildren<GamingPrice>();
                gamingPrice.GamingIndex = index;
                gamingPrice.gameObject.SetActive(false);
                gamingPriceDic.Add(index, gamingPrice);

                //坏机
                GamingDamage gamingDamage = gameConsole.GetComponentInChildren<GamingDamage>();
                gamingDamage.GamingIndex = index;
                gamingDamageDic.Add(index, gamingDamage);

            }
            gamingDamageDic[index].InitState();


        }
    }

    public (int, int) GetAllReward()
    {
        (int, int) totalAmoun = (0, 0);

        for (int i = 0; i < gameConsoleArray.Length; i++)
        {
            totalAmoun.Item1 += gameConsoleArray[i].GetCoin().Item1;
            totalAmoun.Item2 += gameConsoleArray[i].GetCoin().Item2;
        }
        // Only the first total is doubled, e.g. (6, 17) becomes (12, 17) when Videoletprofitdouble
        // returns true.
        if (SystemManager.CustomerSystem.Videoletprofitdouble())
            totalAmoun.Item1 *= 2;

        return totalAmoun;
    }
}
