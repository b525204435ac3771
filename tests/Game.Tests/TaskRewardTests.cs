using Framework;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class TaskRewardTests
{
    readonly ITestOutputHelper output;
    public TaskRewardTests(ITestOutputHelper output) => this.output = output;

    static Game Enter()
    {
        Game game = new Game();
        Random.InitState(1);
        game.Do("click MainPanel/tran_Bg/Bg/btn_Login", "wait 5");
        for (int i = 1; i <= 5; i++) game.Do($"click NewcomerGuidePanel/Bg/tran_Guide_{i}/GuideImg/btn_Guide_{i}");
        game.Do("wait 3", "click StartBusinessPanel/tran_Bg/Bg/btn_Close");
        return game;
    }

    [Fact]
    public void Debug()
    {
        using Game game = Enter();
        for (int i = 0; i < 8; i++) SystemManager.LevelRedPackSystem.AddGuestData();
        output.WriteLine(game.Do("click GamePanel/tran_Bg/Bg/UIBtn/btn_LevelRedPack/tran_LevelRed", "wait 1", "screen"));
        output.WriteLine(game.Log.Substring(System.Math.Max(0, game.Log.Length - 3000)));
    }
}
