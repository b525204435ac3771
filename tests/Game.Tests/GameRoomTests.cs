/*
 * Plays the arcade room through the Player console: entry and guide, the day's opening, customers
 * playing and paying, a broken console, soliciting, timed boosts, the bar's recharge and the test
 * money button. Enter signs in with random numbers seeded to 1, so the customers come the same way
 * on every run. ClickIcons builds one click per customer waiting to play. Customers and Seats read
 * the live scene each time they are used, so a test can compare values before and after a command.
 * All timing is done with fixed waits, so the numbers checked depend on that seed and on the
 * game's tables.
 */
using System.Collections.Generic;
using Framework;
using UnityEngine;
using Xunit;

public class GameRoomTests
{
    const string Hud = "GamePanel/tran_Bg/Bg/UIBtn/";
    const string Console1 = "GameScenes/GameConsoleArray/1号街机/";

    /// <summary>Signs in (seeded: the day's first special guest is the rich man, who leaves the customers be),
    /// clicks through the newcomer guide and, unless kept, closes the opening-day rewards.</summary>
    static Game Enter(bool guide = true, bool keepRewards = false)
    {
        Game game = new Game().Enter(guide);
        // Without the guide the caller gets the game right after sign-in, with no wait and no
        // panel closed.
        if (!guide) return game;
        // Three seconds let the day panel pass and the opening-day rewards come up, so they can be
        // closed.
        game.Do("wait 3");
        if (!keepRewards) game.Do("click StartBusinessPanel/tran_Bg/Bg/btn_Close");
        return game;
    }

    /// <summary>Clicks the game icon over every seated customer waiting to play.</summary>
    static int ClickIcons(Game game)
    {
        Transform vessel = GameEntry.UIModule.GetPanel<VesselPanel>().transform.Find("tran_Vessel");
        List<string> clicks = new List<string>();
        // Only customers whose game icon is active in the hierarchy get a click, and each is named
        // by its index among the vessel's children.
        for (int i = 0; i < vessel.childCount; i++)
            if (vessel.GetChild(i).Find("tran_GameBg").gameObject.activeInHierarchy)
                clicks.Add($"click VesselPanel/tran_Vessel/CustomerItem[{i}]/tran_GameBg/img_Game");
        game.Do(clicks.ToArray());
        // The count tells a test how many customers were waiting to play.
        return clicks.Count;
    }

    /// <summary>
    /// The scene is searched anew on each use, so a test can read the count before and after a
    /// command.
    /// </summary>
    static int Customers => Object.FindObjectsOfType<Customer>().Length;

    /// <summary>
    /// Key 0 is the first console, the only one open on a new save.
    /// </summary>
    static GameConsoleInfo Seats => SystemManager.GamingRoomSystem.GameConsoleInfoDic[0];

    [Fact]
    public void Entering_the_game_shows_the_room_the_hud_and_plays_the_bgm()
    {
        using Game game = Enter(guide: false);

        string screen = game.Do("screen");
        // The "== " and " (" around each name keep VesselPanel from matching inside
        // TipsVesselPanel or inside a longer name.
        foreach (string panel in new[] { "GamePanel", "TipsVesselPanel", "VesselPanel", "CoinVesselPanel", "RewardsVesselPanel", "BubbleVesselPanel", "ExpressionVesselPanel" })
            Assert.Contains("== " + panel + " (", screen);
        Assert.Contains("NameBg/txt_Name = 玩家100001", screen);
        Assert.Contains("LevelBg/txt_Level = 1", screen);
        // 500 coins and no red pack are the first-run defaults.
        Assert.Contains("GoldBg/txt_Gold = 500", screen);
        Assert.Contains("RedPackBg/txt_RedPack = 0.00元", screen);
        GameObject room = GamingRoom.Instance.ScenesGo;
        Assert.True(room.transform.Find("GameConsoleArray/1号街机").gameObject.activeSelf);
        Assert.False(room.transform.Find("GameConsoleArray/2号街机").gameObject.activeSelf);
        Assert.NotNull(room.transform.Find("Counter/WaiterVessel/Waiter_0/waiter_1"));
        // The clip name shows that the background music was chosen, and isPlaying shows that it
        // started.
        Assert.Equal(SoundString.Bgm, GameEntry.SoundModule.BgmAudio.clip.name);
        Assert.True(GameEntry.SoundModule.BgmAudio.isPlaying);
    }

    [Fact]
    public void The_newcomer_guide_runs_once_and_then_starts_the_customers()
    {
        using Game game = Enter(guide: false);
        // With the guide not done, the first guide step is up after five seconds and no customer
        // has been created.
        Assert.Contains("button NewcomerGuidePanel/Bg/tran_Guide_1/GuideImg/btn_Guide_1", game.Do("wait 5", "screen"));
        Assert.DoesNotContain("我创建顾客", game.Log);

        for (int i = 1; i <= 4; i++) game.Do($"click NewcomerGuidePanel/Bg/tran_Guide_{i}/GuideImg/btn_Guide_{i}");
        Assert.Contains("button NewcomerGuidePanel/Bg/tran_Guide_5/GuideImg/btn_Guide_5", game.Do("screen"));
        game.Do("click NewcomerGuidePanel/Bg/tran_Guide_5/GuideImg/btn_Guide_5");

        Assert.Contains("我创建顾客", game.Log);
        Assert.True(SystemManager.ArchiveSystem.BaseInfo.IsGuide);
        // IsGuide was saved, so the restarted game skips the guide.
        game.Restart();
        // Restart does not seed the random numbers as Enter does, so the seed is set here by hand.
        Random.InitState(1);
        string screen = game.Do("wait 6", "screen");
        Assert.Contains("== GamePanel", screen);
        Assert.DoesNotContain("NewcomerGuidePanel", screen);
        Assert.NotEqual(0, Customers);
    }

    [Fact]
    public void The_first_entry_of_a_day_shows_the_day_then_the_opening_rewards()
    {
        using Game game = new Game().Enter();

        // One second in, the calendar shows day one; two seconds later it is gone and the rewards
        // are up.
        Assert.Contains("CalendarVesselPanel/Bg/tran_Vessel/txt_DayTxt = 第1天", game.Do("wait 1", "screen"));
        string screen = game.Do("wait 2", "screen");
        Assert.DoesNotContain("CalendarVesselPanel", screen);
        Assert.Contains("Reward3/txt_Reward3 = 5个", screen);
        int customers = Customers;
        // Receiving the opening rewards adds five customers at once, the 5 shown by the third
        // reward.
        game.Do("click StartBusinessPanel/tran_Bg/Bg/Bottom/btn_Receive");
        Assert.Equal(customers + 5, Customers);

        screen = game.Do("wait 2", "screen");
        // Both counters reading 04:5x show that the double income and auto service timers are
        // running.
        Assert.Contains("btn_DoubleIncome/txt_DoubleIncome = 04:5", screen);
        Assert.Contains("btn_AutoServing/txt_AutoServing = 04:5", screen);
        Assert.DoesNotContain("StartBusinessPanel", screen);
    }

    [Fact]
    public void Customers_queue_buy_sit_play_when_clicked_and_leave_money_on_the_console()
    {
        using Game game = Enter();

        // Twelve seconds are enough to fill both seats of the first console.
        game.Do("wait 12");
        Assert.True(Seats.isLeft && Seats.isRight);
        Assert.Equal(2, ClickIcons(game));
        game.Do("wait 10");

        // The two games leave 20 coins and 8 red on the console, and the TaskType 1 achievement
        // reads 2.
        Assert.Equal((20, 8), GamingRoom.Instance.GameConsoleArray.GetAllReward());
        Assert.Contains("街机名称=1号街机", game.Log);
        Assert.Equal(2, SystemManager.TaskSystem.info.achievementTaskInfos.Find(a => a.TaskType == 1).TaskSchedule);
        game.Do("wait 40");
        // Forty more seconds let the queue grow to 10.
        Assert.Equal(10, SystemManager.CustomerSystem.CustomerQueueList.Count);
    }

    [Fact]
    public void Collecting_the_money_after_an_ad_gives_twice_the_consoles_takings()
    {
        using Game game = Enter();
        game.Do("wait 12");
        ClickIcons(game);

        // The console holds +20 coins and +8 red from the two games, as in the test above.
        string screen = game.Do("wait 10", "click " + Console1 + "GamingPrice_Left", "wait 1", "screen");
        Assert.Contains("income/txt_incomeCount = +20", screen);
        Assert.Contains("reward/txt_RewardCount = +8", screen);
        screen = game.Do("click MoneyGetPanel/tran_Bg/Bg/btn_Receive", "wait 10", "screen");

        // Receiving through the ad doubles both: 500 + 2 × 20 = 540 coins and 2 × 8 = 16 red, and
        // the console is emptied.
        Assert.Contains("GoldBg/txt_Gold = 540", screen);
        Assert.Equal(16, SystemManager.BaseSystem.GetRed());
        Assert.Equal((0, 0), GamingRoom.Instance.GameConsoleArray.GetAllReward());
        Assert.DoesNotContain("== MoneyGetPanel", screen);
    }

    [Fact]
    public void A_console_breaks_after_its_customers_stays_broken_after_a_restart_and_works_again_after_the_repair_ad()
    {
        using Game game = Enter(keepRewards: true);
        // With the rewards kept, receiving adds five customers, and their games leave the first
        // console broken within 100 seconds.
        game.Do("click StartBusinessPanel/tran_Bg/Bg/Bottom/btn_Receive", "wait 100");
        Assert.True(Seats.isDamage);
        Assert.True(GamingRoom.Instance.ScenesGo.transform.Find("GameConsoleArray/1号街机/GamingDamage/DamageIcon").gameObject.activeSelf);

        // The broken state is saved: after a restart and six seconds, the flag and the damage icon
        // are still set.
        game.Restart();
        game.Do("wait 6");
        Assert.True(Seats.isDamage);
        Assert.True(GamingRoom.Instance.ScenesGo.transform.Find("GameConsoleArray/1号街机/GamingDamage/DamageIcon").gameObject.activeSelf);
        // The damage mark opens the repair panel. Ten seconds after its button, the console is
        // mended in memory and in the save, and a customer sits at it again.
        game.Do("click " + Console1 + "GamingDamage", "wait 1", "click RepairPanel/tran_Bg/Bg/btn_Repair", "wait 10");

        Assert.False(Seats.isDamage);
        Assert.False(SystemManager.ArchiveSystem.DWCManagerStorage.DWCDecorationItemDataList.Find(d => d.type == "1号街机").IsDamage);
        Assert.True(Seats.isLeft || Seats.isRight);
    }

    [Fact]
    public void Soliciting_uses_a_charge_then_the_days_one_key_solicits_then_tells_there_are_none()
    {
        using Game game = Enter();
        // Eleven seconds in, the counter reads 1/5.
        Assert.Contains("SlideBg/txt_AutoSoclicit = 1/5", game.Do("wait 11", "screen"));
        int customers = Customers;

        // The first click spends that charge on one customer and the counter drops to 0/5.
        game.Do("click " + Hud + "btn_AutoSolicit");
        Assert.Equal(customers + 1, Customers);
        Assert.Contains("txt_AutoSoclicit = 0/5", game.Do("screen"));
        // With no charge left, the next click brings five at once: customers + 1 + 5 = customers +
        // 6.
        game.Do("click " + Hud + "btn_AutoSolicit");
        Assert.Equal(customers + 6, Customers);
        // The go button of daily task 2 opens the solicit panel, which shows four uses left today.
        game.Do("wait 6", "click " + Hud + "btn_DayTask", "wait 1", "click TaskPanel/tran_Bg/Bg/Content/tran_DailyTask/Viewport/tran_DailyTaskContent/DailyTaskItem[2]/Bg/btn_Goto", "wait 1");
        Assert.Contains("txt_UseCount = 今日剩余4次", game.Do("screen"));
        customers = Customers;
        // Its receive button adds five more customers, and the panel is gone six seconds later.
        game.Do("click AutoSolicitPanel/tran_Bg/Bg/btn_Receive");
        Assert.Equal(customers + 5, Customers);
        Assert.DoesNotContain("== AutoSolicitPanel", game.Do("wait 6", "screen"));

        // After five more clicks the next click only brings the tip, and the saved click count
        // reads 0.
        for (int i = 0; i < 5; i++) game.Do("click " + Hud + "btn_AutoSolicit");
        Assert.Contains("TipsItem/txt_TmpContent = 今日一键揽客次数为0", game.Do("click " + Hud + "btn_AutoSolicit", "wait 1", "screen"));
        Assert.Equal(0, SystemManager.CustomerSystem.CustomerInfo.Byvideoquickgetclickcount);
    }

    [Fact]
    public void Auto_service_and_double_income_count_down_on_the_hud_and_customers_play_by_themselves()
    {
        using Game game = Enter();
        // When the screen is read, auto service has been on about 41 seconds (10 + 1 + 10 + 20)
        // and double income about 30 (10 + 20); the digit ranges leave room for a few seconds
        // either way.
        game.Do("click " + Hud + "btn_AutoServing", "wait 1", "click AutomaticServicePanel/tran_Bg/Bg/btn_Receive", "wait 10");
        game.Do("click " + Hud + "btn_DoubleIncome", "wait 1", "click IncomeDoublePanel/tran_Bg/Bg/btn_Receive", "wait 10");

        string screen = game.Do("wait 20", "screen");
        Assert.Matches("btn_AutoServing/txt_AutoServing = 04:[0-3]", screen);
        Assert.Matches("btn_DoubleIncome/txt_DoubleIncome = 04:[2-4]", screen);
        game.Do("click " + Console1 + "GamingPrice_Left", "wait 1");
        int coins = 0;
        // Coins are summed over every console while the money panel is open, before anything is
        // received.
        foreach (GameConsole console in GamingRoom.Instance.GameConsoleArray.gameConsoleArray) coins += console.GetCoin().Item1;
        Assert.True(coins >= 20);
        // With double income on, even the normal receive pays twice: for 25 coins on the consoles
        // the gold would read 500 + 50 = 550.
        Assert.Contains("GoldBg/txt_Gold = " + (500 + 2 * coins), game.Do("click MoneyGetPanel/tran_Bg/Bg/btn_NormalReceive", "wait 3", "screen"));
    }

    [Fact]
    public void The_bar_fills_to_its_limit_and_its_recharge_is_received_as_coins()
    {
        using Game game = Enter();
        // The recharge is read after entry, so only the 11 seconds that follow are measured, and
        // they add 9.
        int recharge = SystemManager.DWCManagerSystem.DWCManagerStorage.CurRechargeAmount;
        game.Do("wait 11");
        Assert.Equal(recharge + 9, SystemManager.DWCManagerSystem.DWCManagerStorage.CurRechargeAmount);

        // 130 more seconds bring the recharge to 100 and no further.
        Assert.Contains("btn_RechargeAmount/txt_RechargeAmount = 100", game.Do("wait 130", "screen"));
        Assert.Contains("RechargeRewardsPanel/tran_Bg/Bg/txt_Reward = +100", game.Do("click " + Hud + "btn_RechargeAmount", "wait 1", "screen"));
        string screen = game.Do("click RechargeRewardsPanel/tran_Bg/Bg/btn_Repair", "wait 3", "screen");

        // Its btn_Repair pays the 100 as coins, so the gold is 500 + 100 = 600 and the recharge
        // starts again from 0.
        Assert.Contains("GoldBg/txt_Gold = 600", screen);
        Assert.Contains("txt_RechargeAmount = 0", screen);
    }

    [Fact]
    public void The_test_button_adds_100000_coins()
    {
        using Game game = Enter(guide: false);

        // The test button adds 100000 to the 500 starting coins without any wait.
        Assert.Contains("GoldBg/txt_Gold = 100500", game.Do("click GamePanel/tran_Bg/Bg/btn_TestAddMoney", "screen"));
    }
}
