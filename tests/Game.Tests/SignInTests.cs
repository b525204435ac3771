/*
 * Drives the game through sign-in against a local game server. It covers the start-up version
 * check and cloud config, and a first login whose request sequence depends on the
 * ARCADE_VERSION_CODE environment variable. It also covers the token saved in PlayerPrefs, forced
 * and optional updates, and failures with no server or an unknown token. Each test builds its own
 * Game and sends it text commands through Do. It then checks the screen dump, the game log, the
 * server's request log and static state such as MainEntry.ServerModule.
 */
using System;
using System.IO;
using GameServer;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class SignInTests
{
    /// <summary>
    /// Hierarchy path of the login button; tests prefix it with "button " to find it in a screen
    /// dump, or with "click " to press it.
    /// </summary>
    const string Login = "MainPanel/tran_Bg/Bg/btn_Login";

    [Fact]
    public void Start_checks_the_version_and_takes_the_cloud_config_and_the_channels_placements()
    {
        using Game game = new Game();

        string screen = game.Do("screen");
        Assert.Contains("button " + Login, screen);
        Assert.DoesNotContain("PopTwoPanel", screen);
        // GetSystem returns a pair per system constant; these pairs and the Banner application id
        // only match once the cloud config has been loaded at start.
        Assert.Equal((5, 0), SystemString.GetSystem(SystemString.ManCount));
        Assert.Equal((40, 1), SystemString.GetSystem(SystemString.Richmanpercent));
        Assert.Equal("b6510a0c1e2f02", MainEntry.ServerModule.ADServer.GetApplicationId("Banner"));
    }

    [Theory]
    [InlineData("1", "POST /api/wxApp/wxRegisterS 200", "GET /config/CloudConfig.json 200", "GET /api/user 200")]
    [InlineData("2", "POST /go/getUserInfo 200", "POST /go/getUserStatus 200", "POST /go/getUserStatus 200", "POST /api/wxApp/wxRegisterQ 200", "GET /api/user 200")]
    public void First_sign_in_takes_the_login_method_of_the_app_version_into_the_game(string versionCode, params string[] requests)
    {
        // The old value is kept so the finally block can restore it and later tests start with the
        // same environment.
        string saved = Environment.GetEnvironmentVariable("ARCADE_VERSION_CODE");
        Environment.SetEnvironmentVariable("ARCADE_VERSION_CODE", versionCode);
        try
        {
            using Game game = new Game();
            StringWriter served = new StringWriter();
            // The synchronized wrapper lets the server write to the StringWriter from other
            // threads without corrupting it.
            game.Server.Log = TextWriter.Synchronized(served);

            string screen = game.Do("click " + Login, "wait 6", "screen");

            // Splitting with empty entries removed drops the blank after the last newline, so the
            // exact requests are checked in order: three for version 1, six for version 2.
            Assert.Equal(requests, served.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
            Assert.Equal("100001", MainEntry.ServerModule.PersonalInfo.userId);
            Assert.Equal("玩家100001", MainEntry.ServerModule.PersonalInfo.userName);
            Assert.True(PlayerPrefs.HasKey("Token"));
            Assert.Contains("进入游戏流程", game.Log);
            Assert.Contains("== GamePanel", screen);
            Assert.DoesNotContain("== MainPanel", screen);
        }
        finally
        {
            Environment.SetEnvironmentVariable("ARCADE_VERSION_CODE", saved);
        }
    }

    [Fact]
    public void The_next_start_signs_in_with_the_saved_token()
    {
        using Game game = new Game();
        game.Do("click " + Login, "wait 3");
        // Log length before the restart, so the checks below only see lines written by the second
        // start.
        int before = game.Log.Length;

        game.Restart();

        string log = game.Log.Substring(before);
        Assert.Contains("不显示登录按钮", log);
        Assert.DoesNotContain("是否显示微信登录按钮+True", log);
        Assert.Contains("进入游戏流程", log);
        Assert.Equal("100001", MainEntry.ServerModule.PersonalInfo.userId);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(0)]
    public void A_newer_served_version_asks_to_update_and_cancel_quits_only_a_forced_update(int forceUpdate)
    {
        // A temp directory holding its own copy of the config lets this test serve version 2
        // without touching the shared ServerConfig.json.
        string dir = Directory.CreateTempSubdirectory("arcade-server").FullName;
        JObject config = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ServerConfig.json")));
        config["GameVersion"]["version"] = "2";
        config["GameVersion"]["force_update"] = forceUpdate;
        File.WriteAllText(Path.Combine(dir, "config.json"), config.ToString());
        Server server = Server.Start(0, Path.Combine(dir, "state.json"), Path.Combine(dir, "config.json"));
        try
        {
            using Game game = new Game(server: server);

            string screen = game.Do("screen");
            Assert.Contains("PopTwoPanel/tran_Vessel/Bg/txt_content = 请先下载更新至最新版本！", screen);
            Assert.DoesNotContain("button " + Login, screen);

            bool goesOn = game.Player.Execute("click PopTwoPanel/tran_Vessel/Bg/btn_Cancel", TextWriter.Null);

            // Execute reports whether the player goes on: with force_update 1 the cancel quits and
            // it returns false; with 0 it returns true and the login button comes back.
            Assert.Equal(forceUpdate == 0, goesOn);
            Assert.Equal(forceUpdate == 0, game.Do("wait 1", "screen").Contains("button " + Login));
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void Without_the_server_the_login_button_shows_and_comes_back_after_a_failed_sign_in()
    {
        using Game game = new Game(withServer: false);

        Assert.Contains("button " + Login, game.Do("screen"));
        Assert.Contains("button " + Login, game.Do("click " + Login, "wait 1", "screen"));
    }

    [Fact]
    public void A_token_the_server_does_not_know_is_dropped_and_the_login_button_comes_back()
    {
        using Game game = new Game();
        // A token stored before the restart makes the next start try it, and the asserts expect
        // the server to reject it.
        PlayerPrefs.SetString("Token", "5f0e1d2c3b4a59687766554433221100");

        game.Restart();

        Assert.False(PlayerPrefs.HasKey("Token"));
        Assert.Contains("button " + Login, game.Do("screen"));
        Assert.Null(MainEntry.ServerModule.PersonalInfo.userId);
    }
}
