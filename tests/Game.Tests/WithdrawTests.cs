/*
 * Tests drive the game through a scripted Game whose Do method runs click, wait and screen
 * commands in order, and whose screen command returns the UI as lines of "path = value". Each test
 * starts from SignedIn and then checks the screen text, the game log, or the static state behind
 * SystemManager, MainEntry and GameEntry. The tests cover red-packet withdrawal, the withdrawal
 * record list, the user panel with its sound switches across a restart, and invite sharing.
 */
using System.IO;
using Framework;
using Xunit;

public class WithdrawTests
{
    const string Login = "MainPanel/tran_Bg/Bg/btn_Login";
    /// <summary>
    /// Ends with a slash so that button names can be appended, as Record does.
    /// </summary>
    const string Top = "WithdrawRedPanel/Mask/Bg/Scroll View/Viewport/Content/Top/";
    const string Items = "WithdrawRedPanel/Mask/Bg/Scroll View/Viewport/Content/Content/Scroll View/Viewport/tran_Content/";
    /// <summary>
    /// Receive and Record already carry the "click " verb and are passed to Do as they are.
    /// </summary>
    const string Receive = "click WithdrawRedPanel/Mask/Bg/ReceiveBg/btn_Receive";
    const string Record = "click " + Top + "btn_record";

    /// <summary>Signs in; watches one rewarded ad (a video coin) when asked; holds red packets.</summary>
    static Game SignedIn(int red, bool watchAd)
    {
        Game game = new Game();
        // The five-second wait lets the login finish before any game panel is clicked.
        game.Do("click " + Login, "wait 5");
        if (watchAd)
        {
            // The eight-second wait covers the rewarded ad before the video coin is counted.
            game.Do("click GamePanel/tran_Bg/Bg/UIBtn/btn_DoubleIncome", "wait 1", "click IncomeDoublePanel/tran_Bg/Bg/btn_Receive", "wait 8");
        }
        // ChangeRed adds to the balance and does not set it: the second test reaches 3000 from
        // 2000 plus 1000.
        SystemManager.BaseSystem.ChangeRed(red);
        return game;
    }

    /// <summary>
    /// At 10000 red packets per yuan, 12000 shows as about 1.20 yuan, and the 0.3 yuan option costs
    /// 3000.
    /// </summary>
    [Fact]
    public void Withdraw_spends_a_video_coin_and_the_red_packets_of_the_first_option_left()
    {
        using Game game = SignedIn(12000, true);

        string screen = game.Do("click GamePanel/tran_Bg/Bg/Top/RedPackBg/btn_Withdraw", "wait 1", "screen");
        Assert.Contains("txt_RedTxt = ≈1.20元", screen);
        Assert.Contains("txt_ConditionData = 消耗视频币(1/1)", screen);
        Assert.Contains("WithdrawItem/img_Bg/PromptCount/txt_WithdrawCount = 剩余1次", screen);
        Assert.Contains("WithdrawItem/img_Bg/txt_Money = 0.3元", screen);
        Assert.Contains("WithdrawItem[1]/img_Bg/txt_Money = 1元", screen);
        Assert.Contains("WithdrawItem[3]/img_Bg/PromptCount/txt_WithdrawCount = 不限制次数", screen);

        // The first option allows one withdrawal and needs one video coin, which the ad in
        // SignedIn provides.
        screen = game.Do(Receive, "wait 1", "screen");

        Assert.Contains("txt_Content = 提现成功,请在提现明细中查看", screen);
        Assert.Contains("txt_RedTxt = ≈0.90元", screen);
        Assert.Contains("WithdrawItem/img_Bg/PromptCount/txt_WithdrawCount = 无可用次数", screen);
        // Once the first option is used up, the condition row shows the next option's requirement,
        // which is zero of three.
        Assert.Contains("txt_ConditionData = 消耗视频币(0/3)", screen);
        // 12000 minus 3000 leaves 9000, which matches the ≈0.90 yuan shown above.
        Assert.Equal(9000, SystemManager.BaseSystem.GetRed());
    }

    [Fact]
    public void Withdraw_with_too_little_tips_and_spends_nothing()
    {
        using Game game = SignedIn(2000, false);
        game.Do("click GamePanel/tran_Bg/Bg/Top/RedPackBg/btn_Withdraw", "wait 1");

        // 2000 is below the 3000 needed for 0.3 yuan, so the amount check fails first.
        Assert.Contains("txt_Content = 可提现金额不足", game.Do(Receive, "wait 1", "screen"));
        SystemManager.BaseSystem.ChangeRed(1000);
        // With 3000 the amount check passes, but no ad was watched, so there is no video coin.
        Assert.Contains("txt_Content = 视频币不足", game.Do(Receive, "wait 1", "screen"));

        // Neither failed attempt spent anything, so the balance stays at 2000 plus 1000.
        Assert.Equal(3000, SystemManager.BaseSystem.GetRed());
        Assert.Contains("txt_Content = 无提现记录", game.Do(Record, "wait 1", "screen"));
    }

    [Fact]
    public void Withdraw_records_list_each_withdrawal()
    {
        using Game game = SignedIn(3000, true);
        game.Do("click GamePanel/tran_Bg/Bg/Top/RedPackBg/btn_Withdraw", "wait 1", Receive, "wait 1");

        string screen = game.Do(Record, "wait 1", "screen");

        string item = "WithdrawalsRecordPanel/Mask/Bg/Scroll View/Viewport/Content/Content/Scroll View/Viewport/tran_Content/WithdrawalsRecordItem/";
        Assert.Contains(item + "txt_prompt = 提现成功", screen);
        Assert.Contains(item + "txt_money = ￥-0.3元", screen);
        // The expected time is read from the same server record data the panel displays, not from
        // a fixed string.
        Assert.Contains(item + "txt_Time = " + MainEntry.ServerModule.WithdrawRedServer.WithDrawRecordDatas[0].created_at, screen);
        Assert.DoesNotContain("暂无提现记录", screen);
    }

    [Fact]
    public void User_panel_shows_the_player_and_keeps_the_sound_switches_after_a_restart()
    {
        const string Panel = "UserInfoPanel/tran_Bg/Bg/";
        using Game game = SignedIn(0, false);

        string screen = game.Do("click GamePanel/tran_Bg/Bg/Top/btn_UserInfo", "wait 1", "screen");
        Assert.Contains(Panel + "UserInfoBg/txt_UserName = 玩家100001", screen);
        Assert.Contains(Panel + "UserInfoBg/txt_UserID = ID:100001", screen);
        Assert.Contains(Panel + "HeadBg/LevelBg/txt_Level = 1", screen);
        Assert.True(GameEntry.SoundModule.BgmAudio.isPlaying);
        // Toggling both switches turns sound effects and music off, and the music stops at once.
        game.Do("click " + Panel + "Musich/tog_Musich", "click " + Panel + "Sound/tog_Sound");
        Assert.False(GameEntry.SoundModule.BgmAudio.isPlaying);

        game.Restart();

        // After the restart, the five-second wait repeats the login wait before the panel is
        // opened again.
        screen = game.Do("wait 5", "click GamePanel/tran_Bg/Bg/Top/btn_UserInfo", "wait 1", "screen");
        Assert.Contains(Panel + "Musich/tog_Musich = off", screen);
        Assert.Contains(Panel + "Sound/tog_Sound = off", screen);
        Assert.False(GameEntry.SoundModule.IsBgm || GameEntry.SoundModule.IsAe || GameEntry.SoundModule.BgmAudio.isPlaying);
    }

    [Fact]
    public void Invite_shows_the_share_url_as_QR_code_shares_it_and_saves_it()
    {
        const string Content = "InvitePanel/tran_Bg/Bg/Scroll View/Viewport/Content/";
        using Game game = SignedIn(0, false);
        game.Do("click GamePanel/tran_Bg/Bg/UIBtn/btn_Invite", "wait 1");

        string url = MainEntry.ServerModule.BeforeLoginServer.curVersionData.GameVersion.share_url;
        Assert.Equal("https://arcade-api.example/share", url);
        // The QR image's sprite is named after the URL it encodes, which lets the test compare the
        // two.
        Assert.Equal(url, GameEntry.UIModule.GetPanel<InvitePanel>().transform.Find("tran_Bg/Bg/Scroll View/Viewport/Content/img_QRCode").GetComponent<UnityEngine.UI.Image>().sprite.name);
        // The first share goes to chat, the default choice; after tog_WecatFriends is toggled, the
        // same button shares to moments.
        game.Do("click " + Content + "Bottom/btn_share", "click " + Content + "Bottom/toggleGroup/tog_WecatFriends", "click " + Content + "Bottom/btn_share");
        Assert.Contains("shared " + url + " to WeChat chat", game.Log);
        Assert.Contains("shared " + url + " to WeChat moments", game.Log);

        // With tog_QRCode selected, the share button saves the image instead, and its prompt text
        // changes to say so.
        string screen = game.Do("click " + Content + "Bottom/toggleGroup/tog_QRCode", "click " + Content + "Bottom/btn_share", "wait 1", "screen");

        Assert.Contains("btn_share/txt_Prompt = 保存二维码", screen);
        Assert.Contains("txt_Content = 二维码保存成功", screen);
        // Exactly one QRCode PNG is written under the game's Prefs directory.
        Assert.Single(Directory.GetFiles(game.Prefs, "QRCode_*.png"));
    }
}
