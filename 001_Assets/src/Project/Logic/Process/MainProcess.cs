/*
 * Start-up process, flagged IsStart. It initialises the social plugin and passes its channel to
 * the server module, and opens a splash ad when ads are enabled. It then starts logging and Loom,
 * loads the Configuration asset from Resources to set the UI resolution and build flags, and
 * switches to the Login process.
 */
using UnityEngine;
using Framework;

public class MainProcess : ProcessBase
{
    public override string ProcessName => ProcessString.Main;

    public override bool IsStart => true;

    public override void Enter(object param)
    {
        base.Enter(param);

        GameLog.Log("进入初始化流程");
        LanberelPlugins.Social.Init();
        MainEntry.ServerModule.SetChannel(LanberelPlugins.Social.getAppChannel());

        if (MainEntry.IsShowAD == true)
            {
                LanberelPlugins.Social.OpenSplash();
            }

        GameEntry.GameObject.AddComponent<LogCat>().OnStart(); 
        Loom.Initialize();
        Configuration configuration = Resources.Load<Configuration>(nameof(Configuration));
        if (configuration == null)
        {
            GameLog.LogError($"缺少{nameof(Configuration)}配置文件,请先生成");
            // Without the asset, start-up stops here and never reaches Login.
            return;
        }
        GameEntry.UIModule.UIInit(configuration.UIResolution.x, configuration.UIResolution.y);
        GameEntry.AssetBundleModule.IsStandAloneGame = configuration.IsStandAloneGame;
        GameLog.Log($"是否为单机状态={GameEntry.AssetBundleModule.IsStandAloneGame}");
        GameEntry.IsTestAB = configuration.IsTestAB;

        CutProcess(ProcessString.Login);
    }
}
