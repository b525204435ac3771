/*
 * Tests the reward systems reached from the in-game HUD: the guide task, daily and achievement
 * tasks, level red packets, daily clock-in, and the piggy bank with its red dots and storage
 * bubble. Each test enters through Enter, drives panels with click and wait commands, and checks
 * screen dumps. It also checks the HUD dots read by Dot and the state kept in SystemManager and
 * ArchiveSystem. A day change is simulated by stepping a saved day counter back by one, saving the
 * archive and restarting, then reading the state again after the restart.
 */
using Framework;
using Xunit;

public class TaskRewardTests
{
    const string Hud = "GamePanel/tran_Bg/Bg/UIBtn/";
    const string Guide = Hud + "btn_GuideTask/tran_GuidePrant/GuideTaskItem/Bg/";
    const string Daily = "TaskPanel/tran_Bg/Bg/Content/tran_DailyTask/Viewport/tran_DailyTaskContent/DailyTaskItem";
    const string Achievement = "TaskPanel/tran_Bg/Bg/Content/tran_AchitvementTask/Viewport/tran_Achitvement/AchitvementTaskItem";
    const string Level = "LevelRedPackPanel/tran_Bg/Bg/Content/Scroll View/Viewport/tran_Content/LevelRedPackItem";
    const string Clock = "DailyClockInPanel/tran_Bg/Bg/Content/Scroll View/Viewport/tran_Content/DailyClockInItem";

    /// <summary>Signs in (seeded: the rich man comes first), clicks through the newcomer guide and takes
    /// (auto service: customers play by themselves) or closes the opening-day rewards.</summary>
    static Game Enter(bool openingRewards = false)
    {
        Game game = new Game().Enter();
        // The three-second wait gives the StartBusinessPanel time to open before it is taken or
        // closed.
        game.Do("wait 3", openingRewards ? "click StartBusinessPanel/tran_Bg/Bg/Bottom/btn_Receive" : "click StartBusinessPanel/tran_Bg/Bg/btn_Close");
        return game;
    }

    /// <summary>Opens the red packet of an open RedPackRewardPanel (after its ad) and takes it; answers the screen with RedPackPanel.</summary>
    static string TakeRedPack(Game game)
    {
        string screen = game.Do("wait 1", "click RedPackRewardPanel/tran_Bg/Bg/btn_Red", "wait 8", "screen");
        game.Do("click RedPackPanel/tran_Bg/Bg/btn_CloseDown", "wait 5");
        // The dump is taken before RedPackPanel closes so callers can check the amount it showed;
        // the closing wait lets the payout land before they read the balance.
        return screen;
    }

    /// <summary>
    /// Reads activeSelf of a node under the GamePanel HUD; for a wrong path Find returns null and
    /// the call throws.
    /// </summary>
    static bool Dot(string path) => GameEntry.UIModule.GetPanel<GamePanel>().transform.Find("tran_Bg/Bg/UIBtn/" + path).gameObject.activeSelf;

    /// <summary>
    /// Opens the guide task, follows its Goto to the decoration panel and buys the item, which
    /// takes the first guide task to 1/1.
    /// </summary>
    static void BuySofaThroughTheGuideTask(Game game) =>
        game.Do("click " + Hud + "btn_GuideTask", "wait 1", "click " + Guide + "btn_Goto", "wait 1", "click UseDecorationPanel/tran_Bg/Bg/btn_Buy", "wait 3");

    /// <summary>
    /// Follows the Goto of the third daily item, index [2], to the AutoSolicitPanel and takes its
    /// reward; two calls bring that item to 2/2.
    /// </summary>
    static void OneKeySolicit(Game game) =>
        game.Do("click " + Hud + "btn_DayTask", "wait 1", $"click {Daily}[2]/Bg/btn_Goto", "wait 1", "click AutoSolicitPanel/tran_Bg/Bg/btn_Receive", "wait 8");

    [Fact]
    public void The_guide_task_leads_to_its_panel_and_its_claim_pays_coins_and_moves_on_saved()
    {
        using Game game = Enter();
        string screen = game.Do("click " + Hud + "btn_GuideTask", "wait 1", "screen");
        Assert.Contains("Bg/txt_Prompt = 购买布艺沙发", screen);
        Assert.Contains("Bg/txt_Count = 0/1", screen);
        Assert.Contains("UseDecorationPanel/tran_Bg/Bg/txt_Name = 布艺沙发", game.Do("click " + Guide + "btn_Goto", "wait 1", "screen"));

        game.Do("click UseDecorationPanel/tran_Bg/Bg/btn_Buy", "wait 3");
        // After the buy, the guide button's yes-dot is on and its no-dot is off, marking a
        // claimable task.
        Assert.True(Dot("btn_GuideTask/tran_GuideTaskRedYes") && !Dot("btn_GuideTask/tran_GuideTaskRedNo"));
        Assert.Contains("Bg/txt_Count = 1/1", game.Do("click " + Hud + "btn_GuideTask", "wait 1", "screen"));
        screen = game.Do("click " + Guide + "btn_Receive", "wait 5", "screen");
        Assert.Contains("GoldBg/txt_Gold = 500", screen);
        Assert.Contains("Bg/txt_Prompt = 购买游戏抓娃娃", screen);
        Assert.False(Dot("btn_GuideTask/tran_GuideTaskRedYes"));
        // The restart checks that the claim was saved: the guide has moved on to task 2.
        game.Restart();
        game.Do("wait 6");
        Assert.Equal(2, SystemManager.GuideTaskSystem.guideInfo.TaskId);

        string[] panels = { "BuyGamePanel", "BuyRolePanel", "RoleUpLevelPanel", "AutoSolicitPanel", "IncomeDoublePanel", "AutomaticServicePanel" };
        for (int id = 2; id <= 7; id++)
        {
            SystemManager.GuideTaskSystem.guideInfo.TaskId = id;
            // If the guide panel is already open, this extra click closes it first, so the next
            // click opens it for the new id.
            if (SystemManager.GuideTaskSystem.IsShowPanel) game.Do("click " + Hud + "btn_GuideTask");
            game.Do("click " + Hud + "btn_GuideTask", "wait 1");
            // panels[id - 2] maps ids 2 to 7 onto the array; for example, id 4 expects
            // RoleUpLevelPanel.
            Assert.Contains("== " + panels[id - 2] + " (", game.Do("click " + Guide + "btn_Goto", "wait 1", "screen"));
        }
    }

    [Fact]
    public void Daily_tasks_count_what_the_game_does_pay_red_packets_and_start_again_on_a_new_day()
    {
        using Game game = Enter(openingRewards: true);
        game.Do("wait 20", "click richman", "wait 1", "click SpecialNpcPanel/tran_Bg/Bg/btn_Receive", "wait 8");
        game.Do("click " + Hud + "btn_DayTask", "wait 1");
        // Read before the Goto so that the recharge panel's amount and the schedule of daily task
        // 4 can both be checked against it.
        int recharge = SystemManager.DWCManagerSystem.DWCManagerStorage.CurRechargeAmount;
        Assert.Contains($"RechargeRewardsPanel/tran_Bg/Bg/txt_Reward = +{recharge}", game.Do($"click {Daily}[3]/Bg/btn_Goto", "wait 1", "screen"));
        game.Do("click RechargeRewardsPanel/tran_Bg/Bg/btn_Repair", "wait 3");
        OneKeySolicit(game);
        OneKeySolicit(game);
        Assert.Equal(recharge, SystemManager.TaskSystem.info.dailyTaskInfos.Find(t => t.TaskId == 4).TaskSchedule);

        string screen = game.Do("click " + Hud + "btn_DayTask", "wait 1", "screen");
        Assert.Matches(@"DailyTaskItem\[1\]/Bg/imgBarBg/txt_Count = [1-9]/20", screen);
        Assert.Contains("DailyTaskItem[2]/Bg/imgBarBg/txt_Count = 2/2", screen);
        Assert.Contains("DailyTaskItem/Bg/RedPackImg/txt_RedCount = 0.1元", screen);
        Assert.Contains($"DailyTaskItem[3]/Bg/imgBarBg/txt_Count = {recharge}/200", screen);
        Assert.Contains("DailyTaskItem[4]/Bg/imgBarBg/txt_Count = 1/1", screen);
        Assert.True(Dot("btn_DayTask/tran_DayTaskRed"));

        int red = SystemManager.BaseSystem.GetRed();
        // Item [4] shows 1/1, so its reward is claimable; the balance was read just before so the
        // 2000 payout can be checked.
        game.Do($"click {Daily}[4]/Bg/btn_Receive");
        Assert.Contains("RedPackRewardPanel/tran_Bg/Bg/btn_Red/txt_Title = 每日任务", game.Do("screen"));
        Assert.Contains("RedPackPanel/tran_Bg/Bg/txt_RedCount = 红包券2000", TakeRedPack(game));
        screen = game.Do("screen");
        Assert.Equal(red + 2000, SystemManager.BaseSystem.GetRed());
        Assert.Contains("DailyTaskItem/Bg/imgBarBg/txt_Count = 1/3", screen);
        Assert.DoesNotContain($"{Daily}[4]/Bg/btn_", screen);

        // Stepping the saved day back by one makes the restart see a new day, and the asserts
        // expect every daily task to be zeroed and unclaimed.
        SystemManager.ArchiveSystem.GetTaskInfo.DayTime--;
        SystemManager.ArchiveSystem.SaveTaskInfoAechive();
        game.Restart();
        game.Do("wait 6");
        Assert.All(SystemManager.TaskSystem.info.dailyTaskInfos, t => Assert.True(t.TaskSchedule == 0 && !t.IsReward));
        Assert.Contains("DailyTaskItem[4]/Bg/imgBarBg/txt_Count = 0/1", game.Do("click " + Hud + "btn_DayTask", "wait 1", "screen"));
        // With no recharge amount, the recharge Goto shows a tip and the panel stays closed.
        SystemManager.DWCManagerSystem.DWCManagerStorage.CurRechargeAmount = 0;
        screen = game.Do($"click {Daily}[3]/Bg/btn_Goto", "wait 1", "screen");
        Assert.Contains("TipsItem/txt_TmpContent = 充值金额不足", screen);
        Assert.DoesNotContain("== RechargeRewardsPanel", screen);
    }

    [Fact]
    public void An_achievement_claim_pays_its_red_packets_and_moves_to_the_next_step()
    {
        using Game game = Enter();
        BuySofaThroughTheGuideTask(game);
        game.Do("click " + Hud + "btn_DayTask", "wait 1");
        Assert.Contains("toggle TaskPanel/tran_Bg/Bg/ToggleGroup/tog_DailyTask = on", game.Do("screen"));
        Assert.True(GameEntry.UIModule.GetPanel<TaskPanel>().transform.Find("tran_Bg/Bg/ToggleGroup/tog_AchievementTask/tran_AchievementRed").gameObject.activeSelf);

        string screen = game.Do("click TaskPanel/tran_Bg/Bg/ToggleGroup/tog_AchievementTask", "wait 1", "screen");
        Assert.Contains("AchitvementTaskItem[3]/Bg/txt_TaskData = 购买1件装修", screen);
        Assert.Contains("AchitvementTaskItem[3]/Bg/imgBarBg/txt_Count = 1/1", screen);
        int red = SystemManager.BaseSystem.GetRed();
        game.Do($"click {Achievement}[3]/Bg/btn_Receive");
        Assert.Contains("txt_RedCount = 红包券1000", TakeRedPack(game));

        screen = game.Do("screen");
        Assert.Equal(red + 1000, SystemManager.BaseSystem.GetRed());
        Assert.Contains("AchitvementTaskItem[3]/Bg/txt_TaskData = 购买5件装修", screen);
        Assert.Contains("AchitvementTaskItem[3]/Bg/imgBarBg/txt_Count = 1/5", screen);
        Assert.Equal(1, SystemManager.TaskSystem.info.achievementTaskInfos.Find(a => a.TaskType == 5).receiveIndex);
    }

    [Fact]
    public void A_level_red_packet_is_reached_by_customers_served_and_claimed_once_saved()
    {
        using Game game = Enter(openingRewards: true);
        Assert.False(Dot("btn_LevelRedPack/tran_LevelRed"));
        // Fifty seconds of auto service are expected to serve at least five customers, the first
        // level's target.
        game.Do("wait 50");
        Assert.True(SystemManager.LevelRedPackSystem.levelRedPackInfo.ItemCount >= 5);
        Assert.True(Dot("btn_LevelRedPack/tran_LevelRed"));

        string screen = game.Do("click " + Hud + "btn_LevelRedPack", "wait 1", "screen");
        Assert.Contains("LevelRedPackItem/txt_Prompt = 接待5名客人可领取", screen);
        Assert.Contains("LevelRedPackItem/Silder/txt_SilderTxt = 5/5", screen);
        Assert.Contains("button " + Level + "/btn_Receive", screen);
        // Only the first item, level 1, has a receive button; item [1] has not been reached yet.
        Assert.DoesNotContain("button " + Level + "[1]/btn_Receive", screen);
        int red = SystemManager.BaseSystem.GetRed();
        game.Do($"click {Level}/btn_Receive");
        Assert.Contains("btn_Red/txt_Title = 等级红包", game.Do("screen"));
        Assert.Contains("txt_RedCount = 红包券1000", TakeRedPack(game));

        Assert.Equal(red + 1000, SystemManager.BaseSystem.GetRed());
        Assert.DoesNotContain("button " + Level + "/btn_Receive", game.Do("screen"));
        Assert.False(Dot("btn_LevelRedPack/tran_LevelRed"));
        game.Restart();
        game.Do("wait 6");
        LevelRedPackInfoList saved = SystemManager.LevelRedPackSystem.levelRedPackInfo;
        // ItemState 2 marks the claimed level after the reload.
        Assert.Equal(2, saved.levelRedPackInfos[0].ItemState);

        // a save from when the table held level 1 alone, 14 guests in: the next guest makes level 2 claimable
        saved.levelRedPackInfos.RemoveRange(1, saved.levelRedPackInfos.Count - 1);
        saved.ItemCount = 14;
        SystemManager.LevelRedPackSystem.SaveLevelRedPack();
        game.Restart();
        // The repair and the 30-second wait let at least one more guest be served, so ItemCount
        // passes 14. The asserts then expect level 2 to be claimable (ItemState 1) while level 1
        // stays claimed.
        game.Do("wait 6", "click GameScenes/GameConsoleArray/1号街机/GamingDamage", "wait 1", "click RepairPanel/tran_Bg/Bg/btn_Repair", "wait 30");
        saved = SystemManager.LevelRedPackSystem.levelRedPackInfo;
        Assert.Equal(1, saved.levelRedPackInfos.Find(l => l.level == 2).ItemState);
        Assert.Equal(2, saved.levelRedPackInfos.Find(l => l.level == 1).ItemState);
    }

    [Fact]
    public void Clocking_in_five_auto_service_videos_a_day_pays_the_days_red_packet_and_a_missed_day_resets_the_streak()
    {
        using Game game = Enter();
        // Five auto-service videos in one day are needed: the clock-in dot stays off before each
        // of them and turns on only after the fifth.
        for (int i = 0; i < 5; i++)
        {
            Assert.False(Dot("btn_DailyClockIn/tran_DailyClockInRed"));
            game.Do("click " + Hud + "btn_AutoServing", "wait 1", "click AutomaticServicePanel/tran_Bg/Bg/btn_Receive", "wait 8");
        }
        Assert.True(Dot("btn_DailyClockIn/tran_DailyClockInRed"));
        string screen = game.Do("click " + Hud + "btn_DailyClockIn", "wait 1", "screen");
        Assert.Contains("DailyClockInItem/Silder/txt_SilderTxt = 1/1", screen);
        Assert.Contains("DailyClockInItem[6]/txt_Prompt = 打卡满7天可领", screen);

        int red = SystemManager.BaseSystem.GetRed();
        game.Do($"click {Clock}/btn_Receive");
        Assert.Contains("txt_RedCount = 红包券1000", TakeRedPack(game));
        Assert.Equal(red + 1000, SystemManager.BaseSystem.GetRed());
        // After the claim the next item shows 1/2, and clicking it opens no reward panel.
        Assert.Contains("DailyClockInItem[1]/Silder/txt_SilderTxt = 1/2", game.Do("screen"));
        Assert.False(Dot("btn_DailyClockIn/tran_DailyClockInRed"));
        game.Do($"click {Clock}[1]/btn_Receive", "wait 1");
        Assert.DoesNotContain("RedPackRewardPanel", game.Do("screen"));

        // Moves both day stamps back one, saves, restarts and returns the reloaded info, so each
        // call passes one calendar day.
        DailyClockInfo NextDay()
        {
            DailyClockInfo day = SystemManager.ArchiveSystem.GetDailyClockInfo;
            day.LastLoginTime--;
            day.DailyCloxkTime--;
            SystemManager.ArchiveSystem.SaveDailyClockInfoArchive();
            game.Restart();
            game.Do("wait 6");
            return SystemManager.ArchiveSystem.GetDailyClockInfo;
        }
        DailyClockInfo info = NextDay();
        // One day after a completed clock-in: total 1, index 1, today's count 0, not complete.
        Assert.Equal((1, 1, 0, false), (info.GrandTotalCount, info.DailyCloxkIndex, info.DailyCloxkCount, info.IsComplete));
        // A second day without clocking in breaks the streak, and total and index drop to 0.
        info = NextDay();
        Assert.Equal((0, 0), (info.GrandTotalCount, info.DailyCloxkIndex));
    }

    [Fact]
    public void Red_packets_won_through_ads_fill_the_piggy_bank_for_the_next_day()
    {
        using Game game = Enter();
        OneKeySolicit(game);
        // For example, an ad with EcpmRed 5000 and PiggybankPercentage 20 gives 5000 * 0.2 = 1000;
        // the cast truncates any fraction.
        int saved = (int)(MainEntry.AdModule.GetAdRewarded().EcpmRed * (SystemString.GetSystem("PiggybankPercentage").Item1 * 0.01f));
        Assert.True(saved > 0);
        Assert.Equal(saved, SystemManager.PiggyBankSystem.PiggyBankInfo.BrightRed);
        string screen = game.Do("click " + Hud + "btn_RedPackStorage", "wait 1", "screen");
        // The balance is shown in yuan at 0.0001 per unit with two decimals, so 1000 shows as
        // 0.10.
        Assert.Contains("AmountBg/txt_Gold = " + (saved * 0.0001f).ToString("0.00") + "元", screen);
        Assert.Contains("button PiggyBankPanel/tran_Bg/Bg/btn_Receive (not interactable)", screen);
        Assert.Contains("btn_Receive/txt_Receive = 明日领取", screen);

        // Moving SaveTime back a day makes the stored red packets claimable after the restart.
        SystemManager.PiggyBankSystem.PiggyBankInfo.SaveTime--;
        SystemManager.ArchiveSystem.SavePiggyBankAechive();
        game.Restart();
        game.Do("wait 6");
        int red = SystemManager.BaseSystem.GetRed();
        screen = game.Do("click " + Hud + "btn_RedPackStorage", "wait 1", "screen");
        Assert.Contains("btn_Receive/txt_Receive = 领取今日红包", screen);
        game.Do("click PiggyBankPanel/tran_Bg/Bg/btn_Receive", "wait 5");
        Assert.Equal(red + saved, SystemManager.BaseSystem.GetRed());
        // Claiming empties both NowRed and BrightRed, and the button goes back to waiting for
        // tomorrow.
        Assert.Equal((0, 0), (SystemManager.PiggyBankSystem.PiggyBankInfo.NowRed, SystemManager.PiggyBankSystem.PiggyBankInfo.BrightRed));
        Assert.Contains("btn_Receive/txt_Receive = 明日领取", game.Do("screen"));
    }

    [Fact]
    public void The_hud_shows_its_red_dots_on_entry_and_the_storage_bubble_hides_unless_todays_red_packets_wait()
    {
        using Game game = Enter();
        BuySofaThroughTheGuideTask(game);
        OneKeySolicit(game);
        OneKeySolicit(game);
        string bubble = Hud + "btn_RedPackStorage/tran_Partent/tran_RedPackStorageBg/txt_RedPackStorageTxt = ";
        int saved = SystemManager.PiggyBankSystem.PiggyBankInfo.BrightRed;
        // The storage bubble shows the stored amount right after the solicits and is hidden within
        // six seconds.
        Assert.Contains(bubble + saved, game.Do("screen"));
        Assert.DoesNotContain(bubble, game.Do("wait 6", "screen"));

        game.Restart();
        game.Do("wait 6");
        // After a restart the guide and daily dots show for the tasks done earlier, while the
        // level and clock-in dots stay off.
        Assert.True(Dot("btn_GuideTask/tran_GuideTaskRedYes") && Dot("btn_DayTask/tran_DayTaskRed"));
        Assert.False(Dot("btn_LevelRedPack/tran_LevelRed") || Dot("btn_DailyClockIn/tran_DailyClockInRed"));
        // Before a day passes, only the plain storage dot is on and the today dot is off; once
        // SaveTime moves back, the two swap.
        Assert.True(Dot("btn_RedPackStorage/tran_RedPackStorageRed") && !Dot("btn_RedPackStorage/tran_NowRedPackStorageRed"));
        Assert.DoesNotContain(bubble, game.Do("wait 6", "screen"));

        SystemManager.PiggyBankSystem.PiggyBankInfo.SaveTime--;
        SystemManager.ArchiveSystem.SavePiggyBankAechive();
        game.Restart();
        game.Do("wait 6");
        // On the new day the bubble comes back with the same amount within 14 seconds, now that
        // today's red packets are waiting.
        Assert.Contains(bubble + saved, game.Do("wait 14", "screen"));
        Assert.True(Dot("btn_RedPackStorage/tran_NowRedPackStorageRed") && !Dot("btn_RedPackStorage/tran_RedPackStorageRed"));
    }
}
