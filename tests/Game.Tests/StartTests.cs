/*
 * Starts the game with no server and checks that the login screen shows its version, logs the
 * failed connection and is still up two seconds later.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void Start_shows_the_login_screen_and_keeps_running_when_no_server_answers()
    {
        using Game game = new Game(withServer: false);

        Assert.Contains("MainPanel/tran_Bg/Bg/txt_Version = 版本号：1.0", game.Do("screen"));
        Assert.Contains("无法连接服务器", game.Log);
        Assert.Contains("== MainPanel", game.Do("wait 2", "screen"));
    }
}
