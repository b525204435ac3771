/*
 * Checks that a fresh start fills the game's systems from its tables with the first-run save
 * defaults, and that a purchase survives a restart. StartIn runs start-up under a chosen culture
 * and puts the previous culture back as soon as the Game is built.
 */
using System.Globalization;
using Framework;
using Xunit;

public class GameDataTests
{
    /// <summary>Starts the game, its tables loaded afresh, on a phone set to the given culture.</summary>
    static Game StartIn(string culture)
    {
        CultureInfo current = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo(culture);
        // Clearing this static dictionary makes the tables load again; Game resets only
        // SystemManager's static fields, so this dictionary would otherwise keep the last game's
        // rows.
        GameUpgradeConfig.GameUpgradeDic.Clear();
        // The finally runs once the constructor returns or throws, so only start-up, where the
        // tables are read, sees the chosen culture.
        try { return new Game(); }
        finally { CultureInfo.CurrentCulture = current; }
    }

    [Fact]
    public void Start_loads_the_tables_into_the_catalogue_and_gives_the_first_run_defaults()
    {
        using Game game = StartIn("de-DE");

        // This log line shows that start-up got as far as showing the login button.
        Assert.Contains("显示登录按钮，初始化资源", game.Log);
        // de-DE writes decimals with a comma, so a table value read with the current culture would
        // not come out as the 0.9 checked below, and the log must hold no exception.
        Assert.DoesNotContain("Exception", game.Log);
        DWCManagerInfo info = SystemManager.DWCManagerSystem.DWCManagerInfo;
        Assert.Equal(6, info.dwcGameItems.Count);
        Assert.Equal(0.9f, info.dwcGameItems["抓娃娃"][0].game_weight);
        Assert.Equal(4, info.dWCPersonnels.Count);
        for (int i = 1; i <= 6; i++) Assert.True(info.dWCDecorations.ContainsKey(i + "号街机"));
        Assert.Equal(500, SystemManager.BaseSystem.GetCoin());
        DWCManagerStorage storage = SystemManager.ArchiveSystem.DWCManagerStorage;
        Assert.Equal("推币机", Assert.Single(storage.DwcGameSaveDataList, g => g.IsUnlock).GameName);
        Assert.Equal("小美", Assert.Single(storage.DwcRoleSaveDataList, r => r.IsUnlock).RoleName);
        // The order of the decoration types is checked, not only which ones are there.
        Assert.Equal(new[] { "地板", "墙纸", "吧台", "1号街机" }, storage.DWCDecorationItemDataList.ConvertAll(d => d.type));
        Assert.Equal(4, SystemManager.GamingRoomSystem.SpecialPersonList.Count);
    }

    [Fact]
    public void Coins_spent_on_a_game_and_the_game_are_there_after_a_restart()
    {
        using Game game = new Game();
        // Buys the second game in the manager's game tab, which costs 400 of the 500 starting
        // coins.
        game.Do("click MainPanel/tran_Bg/Bg/btn_Login", "wait 5", "click GamePanel/tran_Bg/Bg/UIBtn/btn_DWCManager", "wait 1",
            "click DWCManagerPanel/tran_Bg/Bg/tran_Toggle/tog_Game", "wait 1",
            "click DWCManagerPanel/tran_Bg/Bg/tran_PanelPartent/DWCManagerGameItem/tran_Bg/Scroll View/Viewport/tran_Content/GameItem[1]/btn_BgBtn",
            "wait 1", "click BuyGamePanel/tran_Bg/Bg/btn_Buy", "wait 1");

        game.Restart();

        // 500 − 400 = 100: the spent coins were saved, not only shown.
        Assert.Contains("GoldBg/txt_Gold = 100", game.Do("wait 5", "screen"));
        Assert.True(SystemManager.ArchiveSystem.DWCManagerStorage.DwcGameSaveDataList.Find(g => g.GameName == "抓娃娃").IsUnlock);
        Assert.Contains(SystemManager.GamingRoomSystem.GameInfoList, g => g.GameName == "抓娃娃");
        // The progress of the TaskType 3 achievement also survives the restart.
        Assert.Equal(1, SystemManager.TaskSystem.info.achievementTaskInfos.Find(a => a.TaskType == 3).TaskSchedule);
    }
}
