using System;
using System.IO;
using System.Text.RegularExpressions;
using GameServer;
using Newtonsoft.Json.Linq;
using Xunit;

public class AdTests
{
    const string Login = "MainPanel/tran_Bg/Bg/btn_Login";
    const string UIBtn = "GamePanel/tran_Bg/Bg/UIBtn/";

    /// <summary>The server stand-in serving its config as change leaves it.</summary>
    static Server Serve(Action<JObject> change)
    {
        // Each call gets its own temp folder, so the edited config and the server's saved state do
        // not carry over between tests.
        string dir = Directory.CreateTempSubdirectory("arcade-ads").FullName;
        JObject config = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ServerConfig.json")));
        change(config);
        File.WriteAllText(Path.Combine(dir, "config.json"), config.ToString());
        // Port 0 lets the server take a free port, and Game reads the address from the server, so
        // the port need not be known here.
        return Server.Start(0, Path.Combine(dir, "state.json"), Path.Combine(dir, "config.json"));
    }

    /// <summary>What the game logged while the commands ran.</summary>
    static string Logged(Game game, params string[] commands)
    {
        // The length is taken first so that only text written during these commands comes back;
        // this relies on the log only growing.
        int from = game.Log.Length;
        game.Do(commands);
        return game.Log.Substring(from);
    }

    /// <summary>
    /// Regex.Escape makes the line match literally, so dots or brackets in it are not read as
    /// pattern syntax; non-overlapping matches are counted.
    /// </summary>
    static int Count(string log, string line) => Regex.Matches(log, Regex.Escape(line)).Count;

    [Fact]
    public void A_rewarded_ad_runs_the_panels_action_once_the_server_checked_it_and_tips_the_video_coin_or_the_days_limit()
    {
        Server server = Serve(c =>
        {
            // A daily limit of one video coin means the first reward gives the coin and the second
            // runs into the limit.
            c["VideoCoinDailyLimit"] = 1;
            c["SystemConstant"]["RecheckTimes"]["value1"] = 30;
        });
        try
        {
            using Game game = new Game(server: server);
            game.Do("click " + Login, "wait 5", "click " + UIBtn + "btn_DoubleIncome", "wait 1",
                "click IncomeDoublePanel/tran_Bg/Bg/btn_Receive", "wait 1");
            // One second after receiving, the ad is still running: the mask panel is up and the
            // ad's creation code is logged.
            Assert.Contains("== MaskPanel", game.Do("screen"));
            Assert.Contains("创建广告Code:", game.Log);

            // Six more seconds let the ad finish and the server's check come back.
            string screen = game.Do("wait 6", "screen");

            int ecpmRed = MainEntry.AdModule.GetAdRewarded().EcpmRed;
            Assert.InRange(ecpmRed, 50, 800);
            // The stored red pack is half of EcpmRed, truncated by the int cast: for 333 it reads
            // 166.
            Assert.Contains("txt_RedPackStorageTxt = " + (int)(ecpmRed * (50 * 0.01f)), screen);
            // 04:5 matches any reading from 04:50 to 04:59, so the check does not depend on the
            // exact second.
            Assert.Contains("txt_DoubleIncome = 04:5", screen);
            Assert.Contains("txt_Content = 获得一个视频币!", screen);
            Assert.DoesNotContain("== IncomeDoublePanel", screen);
            Assert.DoesNotContain("== MaskPanel", screen);
            Assert.Contains("上传收益:{\"status\":true}", game.Log);
            Assert.Equal(1, MainEntry.ServerModule.PersonalInfo.VideoCoin);

            // Seven seconds cover the second ad and its server check.
            game.Do("click " + UIBtn + "btn_DoubleIncome", "wait 1", "click IncomeDoublePanel/tran_Bg/Bg/btn_Receive", "wait 7");

            // With a limit of one, the second ad gets the limit tip instead of a coin, so the
            // count stays at 1.
            Assert.Contains("今日视频币获得次数已达上限", game.Log);
            Assert.Equal(1, MainEntry.ServerModule.PersonalInfo.VideoCoin);
        }
        finally
        {
            // By now the using has already disposed the game, which leaves the passed-in server
            // running, so it is stopped here.
            server.Stop();
        }
    }

    [Fact]
    public void A_rewarded_ad_the_server_cannot_create_pays_nothing_and_says_so()
    {
        using Game game = new Game();
        game.Do("click " + Login, "wait 5", "click " + UIBtn + "btn_DoubleIncome", "wait 1");
        // Stopping the game's own server after the panel is open makes the request at receive time
        // fail.
        game.Server.Stop();

        string screen = game.Do("click IncomeDoublePanel/tran_Bg/Bg/btn_Receive", "wait 2", "screen");

        Assert.Contains("txt_Content = 视频奖励下发失败", screen);
        // The use count still shows five left, so a failed creation takes none of the day's uses.
        Assert.Contains("IncomeDoublePanel/tran_Bg/Bg/UseCountBg/txt_UseCount = 今日剩余5次", screen);
        Assert.DoesNotContain("== MaskPanel", screen);
        // No rewarded-video line in the log means the ad was never shown.
        Assert.DoesNotContain("rewarded video", game.Log);
    }

    [Fact]
    public void Interstitials_show_on_a_panels_chance_and_after_the_clicks_or_the_idle_seconds_of_the_cloud_config()
    {
        const string shown = "AnyThink: interstitial b6510a0c1e2f03 shown";
        Server server = Serve(c =>
        {
            // These three values are the task panel's chance, the click count and the idle seconds
            // named in the test; the log line checked later echoes the 20.
            c["SystemConstant"]["TaskPanelIP"]["value1"] = 100;
            c["SystemConstant"]["PlaqueAdsClick"]["value1"] = 3;
            c["SystemConstant"]["PlaqueAdsWaitTime"]["value1"] = 20;
        });
        try
        {
            using Game game = new Game(server: server);
            game.Do("click " + Login, "wait 5", "click " + UIBtn + "btn_DayTask", "wait 4");
            // Count, not Contains, so an extra show would fail the check.
            Assert.Equal(1, Count(game.Log, shown));
            Assert.Contains("插屏广告名次=TaskPanel", game.Log);

            // The close and test-money clicks bring the second interstitial within the four
            // seconds that follow.
            game.Do("click TaskPanel/tran_Bg/Bg/btn_Close", "wait 1", "click GamePanel/tran_Bg/Bg/btn_TestAddMoney", "wait 4");
            Assert.Equal(2, Count(game.Log, shown));

            // Measured from the test-money click, the game has been idle 4 + 14 = 18 seconds here
            // and 21 after the next wait, either side of the 20 set above.
            game.Do("wait 14");
            Assert.Equal(2, Count(game.Log, shown));
            game.Do("wait 3");
            Assert.Contains("满足时间显示插屏=20", game.Log);
            Assert.Equal(3, Count(game.Log, shown));
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void A_panel_shows_its_native_ad_or_else_the_banner_as_its_NP_values_say_and_removes_them_on_hide()
    {
        using Game game = new Game();
        game.Do("click " + Login, "wait 5");

        // Each Logged call returns only its own part of the log, so the banner checks cannot see
        // lines from the native panel.
        string native = Logged(game, "click " + UIBtn + "btn_DoubleIncome", "wait 1", "click IncomeDoublePanel/tran_Bg/Bg/btn_Close");
        string banner = Logged(game, "click " + UIBtn + "btn_DayTask", "wait 1", "click TaskPanel/tran_Bg/Bg/btn_Close");

        // (.|\n)* lets the match cross log lines, since '.' alone stops at a newline; the pattern
        // also fixes the order render, named ad, clean-up.
        Assert.Matches("native b6510a0c1e2f05 rendered(.|\n)*ad_native_r(.|\n)*native b6510a0c1e2f05 view cleaned", native);
        Assert.DoesNotContain("banner", native);
        Assert.Matches("banner b6510a0c1e2f02 shown at the bottom(.|\n)*ad_banner_s(.|\n)*banner b6510a0c1e2f02 hidden", banner);
        Assert.DoesNotContain("rendered", banner);
    }

    [Fact]
    public void The_splash_shows_at_start_with_the_placement_the_server_gave_last_time()
    {
        using Game game = new Game();
        // On a first start no placement has been saved yet, so the brackets are empty.
        Assert.Contains("splash ad [] shown", game.Log);
        int before = game.Log.Length;

        // Restart keeps the PlayerPrefs folder and the server, so what the first run was given can
        // be read back.
        game.Restart();

        // Only the log after the restart is searched, so the first start's line cannot satisfy the
        // check.
        Assert.Contains("splash ad [b6510a0c1e2f01] shown", game.Log.Substring(before));
    }
}
