/*
 * Covers the special visitors of the gaming room (rich man, streamer, troublemaker, mystery man)
 * and the bubbles and expressions shown over people. Each test calls Enter with the system
 * constants it needs. Enter writes them into a private copy of the server config, starts a server
 * on that copy and enters the game; Dispose then closes the game and stops the server. Visitors
 * are found by GameObject name through Person. Their rewards are checked through screen dumps and
 * SystemManager state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Framework;
using GameServer;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// xUnit creates a new instance for each test and calls Dispose after it, so the server and game
/// fields never carry over between tests.
/// </summary>
public class SpecialPeopleTests : IDisposable
{
    const string Npc = "SpecialNpcPanel/tran_Bg/Bg/";
    const string Task = "SpecialTaskPanel/tran_Bg/Bg/RewardVessel/";
    const string Close = "click StartBusinessPanel/tran_Bg/Bg/btn_Close";

    /// <summary>
    /// Both fields stay null until Enter runs; Dispose uses null-conditional calls so a test that
    /// fails earlier still cleans up.
    /// </summary>
    Server server;
    Game game;

    /// <summary>Signs in on a server whose cloud config holds these values, and clicks through the newcomer guide:
    /// the first customer, the day's special guest and the mystery man set out from the door.</summary>
    void Enter(params (string key, int value)[] values)
    {
        string dir = Directory.CreateTempSubdirectory("arcade-special").FullName;
        JObject config = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ServerConfig.json")));
        // Each key must already exist under SystemConstant: for a missing key the indexer returns
        // null and the write throws.
        foreach ((string key, int value) in values) config["SystemConstant"][key]["value1"] = value;
        File.WriteAllText(Path.Combine(dir, "config.json"), config.ToString());
        server = Server.Start(0, Path.Combine(dir, "state.json"), Path.Combine(dir, "config.json"));
        game = new Game(server: server).Enter();
    }

    public void Dispose()
    {
        game?.Dispose();
        server?.Stop();
    }

    /// <summary>
    /// Null when no SpecialPerson has that name; SingleOrDefault throws if two do.
    /// </summary>
    static SpecialPerson Person(string name) => UnityEngine.Object.FindObjectsOfType<SpecialPerson>().SingleOrDefault(p => p.name == name);

    static int Customers => UnityEngine.Object.FindObjectsOfType<Customer>().Length;

    static CustomerInfo Info => SystemManager.CustomerSystem.CustomerInfo;

    [Fact]
    public void A_special_guest_comes_by_weight_within_his_level_walks_to_the_counter_then_patrols()
    {
        // The asserts expect only the streamer to come: with Richmanlevel 2, the rich man's weight
        // of 100 does not bring him.
        Enter(("Richmanpercent", 100), ("Richmanlevel", 2), ("Livemanpercent", 1), ("Badmanpercent", 0));
        SpecialPerson streamer = Person("liveman");
        Assert.Null(Person("richman"));
        List<string> stops = new List<string>();
        // Records the position at each arrival so the route can be compared with the counter's
        // points.
        streamer.Agent.OnDestinationReached += () => stops.Add(streamer.transform.position.ToString());

        game.Do("wait 12");

        Counter counter = GamingRoom.Instance.Counter;
        Transform[] patrol = counter.SpecialPersonPatrolPosDic[2];
        Transform stand = counter.SpecialPersonPos;
        // Expected order of the first six stops: queue point, stand, the three patrol points
        // stored under key 2, then the stand again.
        Assert.Equal(new[] { counter.CustomerQueuePoint, stand, patrol[0], patrol[1], patrol[2], stand }.Select(t => t.position.ToString()), stops.Take(6));
        Assert.True(streamer.Col2d.enabled);
    }

    [Fact]
    public void The_rich_man_and_then_the_streamer_summoned_by_an_ad_throw_coins_and_red_packets_and_the_days_counts_go_down()
    {
        Enter(("Richmanpercent", 100), ("Livemanpercent", 1), ("Badmanpercent", 0));
        string screen = game.Do("wait 3", Close, "wait 2", "click richman", "wait 1", "screen");
        Assert.Contains(Npc + "TitleImg/txt_Title = 土豪", screen);
        Assert.Contains(Npc + "txt_Gold = +90", screen);
        Assert.Contains(Npc + "tran_UseCountBg/txt_UseCount = 今日剩余3次", screen);

        game.Do("click " + Npc + "btn_Receive");
        // Twenty one-second dumps joined together catch the short-lived bubble at whatever moment
        // it shows during the coin throw.
        string screens = string.Concat(Enumerable.Range(0, 20).Select(i => game.Do("wait 1", "screen")));
        Assert.Contains("BubbleItem/tran_Bg/txt_Content = 钱多得花不完，都给你们", screens);
        Assert.Equal(590, SystemManager.BaseSystem.GetCoin());
        Assert.Equal(2, Info.CurRichmantime);
        // Claiming the rich man's reward also moves daily task 5 to 1.
        Assert.Equal(1, SystemManager.TaskSystem.info.dailyTaskInfos.Find(t => t.TaskId == 5).TaskSchedule);
        Assert.Null(Person("richman"));

        screen = game.Do("wait 8", "click liveman", "wait 1", "screen");
        Assert.Contains(Npc + "TitleImg/txt_Title = 主播", screen);
        Assert.Contains(Npc + "txt_Gold = +500", screen);
        game.Do("click " + Npc + "btn_Receive", "wait 20");
        Assert.Equal(498, SystemManager.BaseSystem.GetRed());
        Assert.Equal(2, Info.CurLivemantime);
        Assert.Null(Person("liveman"));
    }

    [Fact]
    public void The_troublemaker_sends_the_customers_away_until_an_ad_drives_him_out_and_comes_back_after_Badmancd()
    {
        Enter(("Richmanpercent", 0), ("Livemanpercent", 0), ("Badmanpercent", 100), ("Badmancd", 30));
        Assert.Contains("BubbleItem/tran_Bg/txt_Content = 这破地方，谁也别想玩", game.Do("wait 3", Close, "wait 1", "screen"));
        game.Do("wait 11");
        Assert.Equal(0, Customers);

        string screen = game.Do("click badman", "wait 1", "screen");
        Assert.Contains(Npc + "btn_Receive/txt_Receive = 赶走他", screen);
        Assert.Contains(Npc + "txt_Gold = 赶走他，顾客才会继续进店", screen);
        game.Do("click " + Npc + "btn_Receive", "wait 20");
        Assert.Null(Person("badman"));
        Assert.NotEqual(0, Customers);

        // The 20 seconds after the claim plus these 25 pass the 30-second Badmancd set in Enter,
        // so he is due back.
        game.Do("wait 25");
        Assert.NotNull(Person("badman"));
    }

    [Fact]
    public void The_mystery_man_takes_his_task_after_an_ad_comes_back_after_his_time_gives_his_rewards_then_waits_OldManInCD()
    {
        Enter(("OldManInPercent", 100), ("OldManInCD", 10));
        string screen = game.Do("wait 3", Close, "wait 2", "click mysteryman", "wait 1", "screen");
        Assert.Contains(Task + "tran_Red/txt_Red = 0.30元", screen);
        Assert.Contains(Task + "tran_Money/txt_Money = 5000", screen);
        Assert.Contains(Task + "DoubleIncome/txt_DoubleIncome = 5分钟", screen);
        Assert.Contains(Task + "btn_Receive/txt_Receive = 接受", screen);

        game.Do("click " + Task + "btn_Receive", "wait 12");
        Assert.Null(Person("mysteryman"));
        screen = game.Do("click GamePanel/tran_Bg/Bg/UIBtn/btn_DayTask", "wait 1", "click TaskPanel/tran_Bg/Bg/ToggleGroup/tog_SpecialTask", "screen");
        Assert.Contains("Bottom/Reward1/txt_Reward1 = 0.30元", screen);
        // The timer shows elapsed minutes against the one-minute task, so only a fraction has
        // passed right after accepting.
        Assert.Matches("Silder/txt_SliderTime = 0\\.[0-9]{2}分钟/1分钟", screen);

        Info.MysteryManTime -= 61; // a minute on the calendar clock
        // With the start time pulled back 61 seconds, the six-second wait lets the task finish and
        // the mystery man return.
        screen = game.Do("wait 6", "screen");
        Assert.Contains("Silder/txt_SliderTime = 1分钟/1分钟", screen);
        Assert.NotNull(Person("mysteryman"));
        screen = game.Do("click TaskPanel/tran_Bg/Bg/btn_Close", "click mysteryman", "wait 1", "screen");
        Assert.Contains(Task + "btn_Receive/txt_Receive = 领取", screen);

        screen = game.Do("click " + Task + "btn_Receive", "wait 12", "screen");
        Assert.Contains("GoldBg/txt_Gold = 5500", screen);
        // 3000 is the 0.30 yuan shown on the task panel, at the rate of 0.0001 yuan per unit used
        // for red packets.
        Assert.Equal(3000, SystemManager.BaseSystem.GetRed());
        Assert.Matches("btn_DoubleIncome/txt_DoubleIncome = 04:5[0-9]", screen);
        Assert.Null(Person("mysteryman"));
        // Ten seconds match the OldManInCD of 10 set in Enter, after which he comes back.
        game.Do("wait 10");
        Assert.NotNull(Person("mysteryman"));
    }

    [Fact]
    public void Bubbles_show_what_waiters_and_customers_say_and_hide_after_BubbleTime()
    {
        Enter(("Richmanpercent", 100), ("Guestbubble", 100), ("BubbleTime", 2));
        const string Bubble = "BubbleVesselPanel/tran_Vessel/BubbleItem/tran_Bg/txt_Content = ";
        // With BubbleTime 2, the rich man's bubble is still up at 1.8 seconds and gone by 2.1.
        Assert.Contains(Bubble + "土豪来了，快招呼！", game.Do("wait 1.8", "screen"));
        Assert.DoesNotContain("土豪来了", game.Do("wait 0.3", "screen"));

        // Step 2 closes the StartBusinessPanel instead of waiting; the other steps wait half a
        // second, so about 15 seconds of dumps are scanned for customer lines.
        string screens = string.Concat(Enumerable.Range(0, 30).Select(i => game.Do(i == 2 ? Close : "wait 0.5", "screen")));
        Assert.Matches("BubbleItem(\\[\\d\\])?/tran_Bg/txt_Content = (这台街机真好玩！|再来一局！)", screens);
    }

    [Fact]
    public void An_expression_shows_over_each_customer_the_troublemaker_scares_and_hides_after_its_time()
    {
        Enter(("Richmanpercent", 0), ("Livemanpercent", 0), ("Badmanpercent", 100));
        Transform vessel = GameEntry.UIModule.GetPanel<ExpressionVesselPanel>().transform.Find("tran_Vessel");
        List<Transform> shown = new List<Transform>();
        // Polls every 0.1 seconds for at most 100 steps, about 10 seconds, until any expression
        // item is active.
        for (int i = 0; i < 100 && shown.Count == 0; i++)
        {
            game.Do("wait 0.1");
            shown = Enumerable.Range(0, vessel.childCount).Select(vessel.GetChild).Where(t => t.gameObject.activeSelf).ToList();
        }
        Customer[] customers = UnityEngine.Object.FindObjectsOfType<Customer>();

        Assert.NotEmpty(customers);
        // One active expression per customer, each placed at the screen point of that customer's
        // ExpressionPos.
        Assert.Equal(customers.Length, shown.Count);
        foreach (Customer customer in customers)
            Assert.Contains(shown, t => t.position == Camera.main.WorldToScreenPoint(customer.ExpressionPos.position)
                && t.Find("tran_Expression/img_Expression").GetComponent<Image>().sprite.name.StartsWith("Expression_"));
        // Still up 1.3 seconds later and all hidden 0.3 seconds after that, which brackets how
        // long an expression is shown.
        game.Do("wait 1.3");
        Assert.All(shown, t => Assert.True(t.gameObject.activeSelf));
        game.Do("wait 0.3");
        Assert.DoesNotContain(shown, t => t.gameObject.activeSelf);
    }
}
