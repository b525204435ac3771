/*
 * Exercises the hall manager panel, whose tabs sell and upgrade decorations, games and staff, and
 * checks prices, the save, the room and the red dot. Enter gets past the guide and the opening
 * rewards, then opens the manager on its decoration tab unless told not to. The path helpers build
 * names as the Player's screen prints them, with Nth leaving the first sibling unnumbered. Shown
 * finds an item by its displayed text and reports whether one of its parts is active. Coins, Save
 * and ManagerPanel read the live game on each use, so their values follow every click.
 */
using System.Linq;
using Framework;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HallManagerTests
{
    const string Manager = "DWCManagerPanel/tran_Bg/Bg/";
    const string Content = "/Bg/Scroll View/Viewport/tran_Content/";
    const string Decorations = Manager + "tran_PanelPartent/DWCManagerDecorationItem/tran_Bg/Scroll View/Viewport/tran_Content/";
    const string Games = Manager + "tran_PanelPartent/DWCManagerGameItem/tran_Bg/Scroll View/Viewport/tran_Content/";
    const string Staff = Manager + "tran_PanelPartent/DWCManagerPersonelItem/tran_Bg/";
    /// <summary>
    /// Tab is a whole click command: appending "Game" or "Personel" gives the click on that tab's
    /// toggle.
    /// </summary>
    const string Tab = "click " + Manager + "tran_Toggle/tog_";

    /// <summary>Signs in, clicks through the newcomer guide, closes the opening rewards and, unless told not to,
    /// opens the hall manager (its decoration tab).</summary>
    static Game Enter(bool open = true)
    {
        Game game = new Game().Enter();
        game.Do("wait 3", "click StartBusinessPanel/tran_Bg/Bg/btn_Close");
        if (open) game.Do("click GamePanel/tran_Bg/Bg/UIBtn/btn_DWCManager", "wait 1");
        return game;
    }

    /// <summary>The i-th of siblings named so, as the screen prints it.</summary>
    static string Nth(string name, int i) => i == 0 ? name : $"{name}[{i}]";

    /// <summary>
    /// Decoration(4, 1), for example, ends in DWCManagerDecorationTypeItem[4]/Bg/Scroll
    /// View/Viewport/tran_Content/DecorationItem[1], and a type or level of 0 drops its index.
    /// </summary>
    static string Decoration(int type, int level) =>
        Decorations + Nth("DWCManagerDecorationTypeItem", type) + Content + Nth("DecorationItem", level);

    /// <summary>
    /// GameAt(0) is the first game's button and GameAt(1) the second's, which costs 400.
    /// </summary>
    static string GameAt(int i) => Games + Nth("GameItem", i) + "/btn_BgBtn";

    /// <summary>
    /// Single throws unless exactly one item has a Text with that string, so a name shown twice or
    /// not at all fails the check. activeSelf reads the part's own flag, not its parents'.
    /// </summary>
    static bool Shown<T>(string name, string part) where T : Component =>
        Object.FindObjectsOfType<T>().Single(t => t.GetComponentsInChildren<Text>().Any(x => x.text == name))
            .transform.Find(part).gameObject.activeSelf;

    static Transform ManagerPanel => GameEntry.UIModule.GetPanel<DWCManagerPanel>().transform;

    static DWCManagerStorage Save => SystemManager.ArchiveSystem.DWCManagerStorage;

    static int Coins => SystemManager.BaseSystem.GetCoin();

    [Fact]
    public void The_three_tabs_show_each_item_as_the_save_says_and_the_red_dot_follows_the_clicks()
    {
        using Game game = Enter();

        string screen = game.Do("screen");
        // The starting floor is in use and the next floor level costs 200.
        Assert.True(Shown<DecorationItem>("水泥地板", "tran_use"));
        Assert.Contains(Decoration(0, 1) + "/tran_buy/txt_money = 200", screen);
        Assert.True(Shown<DecorationItem>("大理石地板", "tran_noUnlock"));
        Assert.Contains(Decoration(2, 0) + "/tran_buy/txt_money = 100", screen);

        // Switching to the game tab takes the decoration list off the screen.
        screen = game.Do(Tab + "Game", "wait 1", "screen");
        Assert.DoesNotContain("DWCManagerDecorationItem", screen);
        Assert.True(Shown<GameItem>("推币机", "btn_BgBtn/tran_UpLevel"));
        Assert.Contains(GameAt(1) + "/tran_BuyImg/txt_Gold = 400", screen);
        // The third game cannot be clicked yet, and a later one is marked as not unlocked.
        Assert.Contains(GameAt(2) + " (not interactable)", screen);
        Assert.True(Shown<GameItem>("赛车", "btn_BgBtn/tran_NotUnlocked"));

        // tran_game is the game tab's red dot: viewing the first game's upgrade panel leaves it
        // on, and viewing the second game's buy panel turns it off.
        Transform gameRed = ManagerPanel.Find("tran_Bg/Bg/tran_Toggle/tog_Game/tran_game");
        game.Do("click " + GameAt(0), "wait 1", "click GameUpLevelPanel/tran_Bg/Bg/btn_Close");
        Assert.True(gameRed.gameObject.activeSelf);
        game.Do("click " + GameAt(1), "wait 1", "click BuyGamePanel/tran_Bg/Bg/btn_Close");
        Assert.False(gameRed.gameObject.activeSelf);

        screen = game.Do(Tab + "Personel", "wait 1", "screen");
        Assert.True(Shown<PersonelItem>("小美", "tran_UpLevel"));
        // The first waiter shows lv.1 and has no index by Nth's rule; the second is for sale at
        // 500.
        Assert.Contains(Staff + "PersonelItem/buy/txt_Level = lv.1", screen);
        Assert.Contains(Staff + "PersonelItem[1]/tran_Buy/txt_BuyMoney = 500", screen);
    }

    [Fact]
    public void An_achievements_go_button_opens_the_manager_on_its_tab_alone()
    {
        using Game game = Enter(open: false);

        string screen = game.Do("click GamePanel/tran_Bg/Bg/UIBtn/btn_DayTask", "wait 1",
            "click TaskPanel/tran_Bg/Bg/ToggleGroup/tog_AchievementTask", "wait 1",
            "click TaskPanel/tran_Bg/Bg/Content/tran_AchitvementTask/Viewport/tran_Achitvement/AchitvementTaskItem[1]/Bg/btn_Goto",
            "wait 2", "screen");

        // The task panel is closed, the game toggle is on and the decoration list is absent, so
        // the manager opened straight on the game tab.
        Assert.DoesNotContain("== TaskPanel", screen);
        Assert.Contains("tog_Game = on", screen);
        Assert.Contains(GameAt(1) + "/tran_BuyImg/txt_Gold = 400", screen);
        Assert.DoesNotContain("DWCManagerDecorationItem", screen);
    }

    [Fact]
    public void Buying_a_game_spends_its_price_unlocks_it_for_the_customers_and_counts_for_the_tasks()
    {
        using Game game = Enter();

        // Buying the second game leaves 500 − 400 = 100 coins.
        game.Do(Tab + "Game", "wait 1", "click " + GameAt(1), "wait 1", "click BuyGamePanel/tran_Bg/Bg/btn_Buy");

        Assert.Equal(100, Coins);
        Assert.True(Save.DwcGameSaveDataList.Find(g => g.GameName == "抓娃娃").IsUnlock);
        Assert.Contains(SystemManager.GamingRoomSystem.GameInfoList, g => g.GameName == "抓娃娃");
        // Both the TaskType 2 guide task and the TaskType 3 achievement advance by one.
        Assert.Equal(1, SystemManager.ArchiveSystem.GetGuideTaskListInfo.InfoList.Find(t => t.TaskType == 2).TaskSchedule);
        Assert.Equal(1, SystemManager.TaskSystem.info.achievementTaskInfos.Find(a => a.TaskType == 3).TaskSchedule);
        // Three seconds later the red pack reads 100, the buy panel has closed and the third game
        // shows its price of 600.
        string screen = game.Do("wait 3", "screen");
        Assert.Equal(100, SystemManager.BaseSystem.GetRed());
        Assert.DoesNotContain("== BuyGamePanel", screen);
        Assert.Contains(GameAt(2) + "/tran_BuyImg/txt_Gold = 600", screen);
    }

    [Fact]
    public void Upgrading_a_game_spends_the_next_levels_price_and_saves_the_level()
    {
        using Game game = Enter();

        string screen = game.Do(Tab + "Game", "wait 1", "click " + GameAt(0), "wait 1", "screen");
        // Level two of the first game costs 300 and lifts its income to 20.
        Assert.Contains("GameUpLevelPanel/tran_Bg/Bg/btn_Buy/txt_money = 300", screen);
        Assert.Contains("Nextincome/txt_NextIncomeCount = 20", screen);
        game.Do("click GameUpLevelPanel/tran_Bg/Bg/btn_Buy", "wait 3");

        // 500 − 300 = 200 coins are left, and the red pack reads 100 as after a purchase.
        Assert.Equal(200, Coins);
        Assert.Equal(100, SystemManager.BaseSystem.GetRed());
        Assert.Equal(2, Save.DwcGameSaveDataList.Find(g => g.GameName == "推币机").GameLevel);
        // The room's game info takes the new level's sell price of 20, the income the panel
        // showed.
        Assert.Equal(20, SystemManager.GamingRoomSystem.GameInfoList.Find(g => g.GameName == "推币机").DWCGameItem.sell_price);
        Assert.True(Shown<GameItem>("推币机", "btn_BgBtn/tran_BuyOk"));
    }

    [Fact]
    public void Hiring_a_waiter_spends_the_price_and_puts_the_waiter_behind_the_counter()
    {
        using Game game = Enter();

        // Hiring the second waiter at 500 spends every starting coin.
        game.Do(Tab + "Personel", "wait 1", "click " + Staff + "PersonelItem[1]", "wait 1", "click BuyRolePanel/tran_Bg/Bg/btn_Buy", "wait 3");

        Assert.Equal(0, Coins);
        Assert.Equal(100, SystemManager.BaseSystem.GetRed());
        Assert.True(Save.DwcRoleSaveDataList.Find(r => r.RoleName == "小丽").IsUnlock);
        Transform waiter = GamingRoom.Instance.Counter.WaiterList[1];
        // Waiter slot 1 now holds one child, the model waiter_2.
        Assert.Equal((1, "waiter_2"), (waiter.childCount, waiter.GetChild(0).name));
        Assert.Equal(1, SystemManager.GamingRoomSystem.GetRoleInfo(1).WaiterLv);
        Assert.True(Shown<PersonelItem>("小丽", "tran_UpLevel"));
    }

    [Fact]
    public void Upgrading_a_waiter_to_the_top_level_speeds_the_counter_and_then_shows_the_maximum()
    {
        using Game game = Enter();
        // The test money button first raises the coins to 100500, enough for all nine upgrades.
        string screen = game.Do("click GamePanel/tran_Bg/Bg/btn_TestAddMoney", Tab + "Personel", "wait 1", "click " + Staff + "PersonelItem", "wait 1", "screen");
        Assert.Contains("Prompt/txt_PromptCount = 提升收银速度<color=#14B031>0%</color>", screen);
        Assert.Contains("income/txt_incomeCount = 0", screen);
        Assert.Contains("nextIncome/txt_nextIncomeCount = 20", screen);

        game.Do("click RoleUpLevelPanel/tran_Bg/Bg/btn_Buy", "wait 2");
        // The first upgrade costs 100 (100500 → 100400) and gives 20 red.
        Assert.Equal(100400, Coins);
        Assert.Equal(20, SystemManager.BaseSystem.GetRed());
        Assert.Equal(2, SystemManager.GamingRoomSystem.GetRoleInfo(0).WaiterLv);
        // Eight more rounds take the waiter from level 2 to 10. The nine upgrades cost 4100 in
        // all, leaving 96400.
        for (int i = 2; i < 10; i++) game.Do("click RoleUpLevelPanel/tran_Bg/Bg/btn_Buy", "wait 2");

        screen = game.Do("screen");
        Assert.Equal(10, Save.DwcRoleSaveDataList.Find(r => r.RoleName == "小美").RoleLevel);
        Assert.Equal(100500 - 4100, Coins);
        // At level 10 the upgrade panel is gone, and the buy panel shows the level with no buy
        // button.
        Assert.DoesNotContain("== RoleUpLevelPanel", screen);
        Assert.Contains("BuyRolePanel/tran_Bg/Bg/ItemBg/levelBg/txt_level = lv.10", screen);
        Assert.DoesNotContain("BuyRolePanel/tran_Bg/Bg/btn_Buy", screen);
        // The level comes back from the save after a restart.
        game.Restart();
        game.Do("wait 5");
        Assert.Equal(10, SystemManager.GamingRoomSystem.GetRoleInfo(0).WaiterLv);
    }

    [Fact]
    public void Buying_a_bar_uses_it_and_raises_the_recharge_cap_until_the_old_one_is_used_again()
    {
        using Game game = Enter();
        const string Recharge = "btn_RechargeAmount/txt_RechargeAmount = ";
        // 130 seconds fill the recharge to the starting bar's cap of 100.
        Assert.Contains(Recharge + "100", game.Do("wait 130", "screen"));

        // The second bar costs 300 (500 → 200) and is both unlocked and put in use, so Unlockindex
        // and useIndex are both 1.
        game.Do("click " + Decoration(4, 1), "wait 1", "click UseDecorationPanel/tran_Bg/Bg/btn_Buy");
        Assert.Equal(200, Coins);
        DWCDecorationItemData bar = Save.DWCDecorationItemDataList.Find(d => d.type == "吧台");
        Assert.Equal((1, 1), (bar.Unlockindex, bar.useIndex));
        // Twenty seconds later the recharge has passed the old cap, at 118, and the red pack reads
        // 80.
        Assert.Contains(Recharge + "118", game.Do("wait 20", "screen"));
        Assert.Equal(80, SystemManager.BaseSystem.GetRed());
        Assert.True(Shown<DecorationItem>("木质吧台", "tran_use"));

        // Using the first bar again costs nothing (the coins stay at 200). It sets useIndex back
        // to 0, and within 10 seconds the shown recharge is back at 100.
        game.Do("click " + Decoration(4, 0), "wait 1", "click UseDecorationPanel/tran_Bg/Bg/btn_Use");
        Assert.Equal(0, bar.useIndex);
        Assert.Contains(Recharge + "100", game.Do("wait 10", "screen"));
        Assert.Equal(200, Coins);
    }

    [Fact]
    public void Buying_a_console_decoration_opens_that_console_in_the_room()
    {
        using Game game = Enter();
        Transform console2 = GamingRoom.Instance.GameConsoleArray.gameConsoleArray[1].transform;
        // The second console starts hidden in the room.
        Assert.False(console2.gameObject.activeSelf);

        // Buying the console decoration Decoration(6, 0) costs 300.
        game.Do("click " + Decoration(6, 0), "wait 1", "click UseDecorationPanel/tran_Bg/Bg/btn_Buy", "wait 1");

        Assert.Equal(200, Coins);
        Assert.True(console2.gameObject.activeSelf);
        Transform point = console2.Find("GameConsolePoint");
        // Its GameConsolePoint gets one model, arcade_1, the room system gains an entry for
        // console 1, and the TaskType 4 achievement counts the purchase.
        Assert.Equal((1, "arcade_1"), (point.childCount, point.GetChild(0).name));
        Assert.True(SystemManager.GamingRoomSystem.GameConsoleInfoDic.ContainsKey(1));
        Assert.Equal(1, SystemManager.TaskSystem.info.achievementTaskInfos.Find(a => a.TaskType == 4).TaskSchedule);
    }

    [Fact]
    public void Short_of_coins_within_the_MoneyAdd_share_an_ad_tops_up_and_the_purchase_takes_all_the_coins()
    {
        using Game game = Enter();
        // An 80-coin decoration (500 → 420) sets up a purchase the player cannot quite afford.
        game.Do("click " + Decoration(3, 0), "wait 1", "click UseDecorationPanel/tran_Bg/Bg/btn_Buy", "wait 1");
        Assert.Equal(420, Coins);

        // The second waiter costs 500, 80 more than the 420 held and within the MoneyAdd share, so
        // the top-up panel opens and nothing is spent yet.
        string screen = game.Do(Tab + "Personel", "wait 1", "click " + Staff + "PersonelItem[1]", "wait 1", "click BuyRolePanel/tran_Bg/Bg/btn_Buy", "wait 1", "screen");
        Assert.Contains("== MoneyAddPanel", screen);
        Assert.Equal(420, Coins);
        Assert.False(Save.DwcRoleSaveDataList.Find(r => r.RoleName == "小丽").IsUnlock);

        // The ad covers the missing 80 and the hire then takes all 500, leaving 0 and closing both
        // panels.
        screen = game.Do("click MoneyAddPanel/tran_Bg/Bg/btn_Receive", "wait 8", "screen");
        Assert.Equal(0, Coins);
        Assert.True(Save.DwcRoleSaveDataList.Find(r => r.RoleName == "小丽").IsUnlock);
        Assert.DoesNotContain("== MoneyAddPanel", screen);
        Assert.DoesNotContain("== BuyRolePanel", screen);
    }

    [Fact]
    public void Short_of_coins_beyond_the_MoneyAdd_share_only_a_tip_shows()
    {
        using Game game = Enter();
        // Upgrading the first game first leaves 200 coins.
        game.Do(Tab + "Game", "wait 1", "click " + GameAt(0), "wait 1", "click GameUpLevelPanel/tran_Bg/Bg/btn_Buy", "wait 3");
        Assert.Equal(200, Coins);

        // The second game costs 400, 200 more than is held and beyond the share, so only the tip
        // appears; the half-second wait reads the screen while the tip is still up.
        string screen = game.Do("click " + GameAt(1), "wait 1", "click BuyGamePanel/tran_Bg/Bg/btn_Buy", "wait 0.5", "screen");

        Assert.Contains("txt_TmpContent = 金额不足，请努力赚钱！！", screen);
        Assert.DoesNotContain("== MoneyAddPanel", screen);
        // Nothing is bought: the coins stay at 200 and the game stays locked.
        Assert.Equal(200, Coins);
        Assert.False(Save.DwcGameSaveDataList.Find(g => g.GameName == "抓娃娃").IsUnlock);
    }
}
