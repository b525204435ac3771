/*
 * Runs while the player is in the game room. Enter shows the room, plays the background music and
 * opens the in-game panels, then starts customers at once or, if the guide is unfinished, hands
 * that start to the newcomer guide panel. OnUpdate runs every frame and shows an interstitial ad
 * after a number of left clicks or after a span with no clicks, both limits read from system
 * config at the end of Enter. Exit stops customer generation.
 */
using UnityEngine;
using Framework;
using DG.Tweening;

public class GameProcess : ProcessBase
{
    public override string ProcessName => ProcessString.Game;
    /// <summary>
    /// 点击次数
    /// </summary>
    private int curClickCount = 0;
    /// <summary>
    /// 插屏广告点击数
    /// </summary>
    private int maxClickCount = 15;
    /// <summary>
    /// 当前插屏广告等待时间
    /// </summary>
    private float curPlaqueAdsWaitTime = 0;
    /// <summary>
    /// 插屏广告等待时间
    /// </summary>
    private int maxPlaqueAdsWaitTime = 30;
    protected override bool IsUpdate => true;
    public override void Enter(object param)
    {
        base.Enter(param);

        GameLog.Log("进入游戏流程");

        Singleton<GamingRoom>.Instance.Show();

        GameEntry.SoundModule.BgmPlay(SoundString.Bgm);

        GameEntry.UIModule.ShowPanel<TipsVesselPanel>();
        GameEntry.UIModule.ShowPanel<GamePanel>(); 
        GameEntry.UIModule.ShowPanel<VesselPanel>();
        GameEntry.UIModule.ShowPanel<CoinVesselPanel>();
        GameEntry.UIModule.ShowPanel<RewardsVesselPanel>();
        GameEntry.UIModule.ShowPanel<BubbleVesselPanel>();
        GameEntry.UIModule.ShowPanel<ExpressionVesselPanel>();

        // Customers start only after the guide ends; ShowCalendarPanel also records today's
        // sign-in, so it returns true at most once per day.
        Guide(()=>{
                 SystemManager.CustomerSystem.StartCustomerCustomer();
                 //新手引导完毕显示签到界面
                if (SystemManager.CalendarVesselSystem.ShowCalendarPanel())
                 {
                     GameEntry.UIModule.ShowPanel<CalendarVesselPanel>();
                 }
        });
        
        // These config values replace the defaults of 15 and 30; GetSystem gives 0 for a missing
        // key, so that limit would be met on every click or every frame.
        maxClickCount = SystemString.GetSystem("PlaqueAdsClick").Item1;
        maxPlaqueAdsWaitTime = SystemString.GetSystem("PlaqueAdsWaitTime").Item1;
    }

    public override void Exit()
    {
        base.Exit();

        SystemManager.CustomerSystem.EndCustomerCustomer();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        // Idle timer in seconds; any left click resets it, so the timed ad needs
        // maxPlaqueAdsWaitTime seconds without a click.
        curPlaqueAdsWaitTime += Time.deltaTime;

        if (Input.GetMouseButtonDown(0))
        {
            curPlaqueAdsWaitTime = 0;

            curClickCount++;

            // With maxClickCount 15, the fifteenth click shows an ad and the count restarts at
            // zero.
            if (curClickCount >= maxClickCount)
            {
                ClickShowAD();

                curClickCount = 0;
            }
        }

        if (curPlaqueAdsWaitTime >= maxPlaqueAdsWaitTime)
        {
            GameLog.Log($"满足时间显示插屏={maxPlaqueAdsWaitTime}");

            curPlaqueAdsWaitTime = 0;

            ClickShowAD();
        }
    }

    private void ClickShowAD()
    {
        GameLog.Log($"显示插屏");

        // Nothing is shown when ads are off, but the callers still reset their counters.
        if (MainEntry.IsShowAD ==true)
            {
                MainEntry.AdModule.GetAdInterstitial().ShowAD(true, 100, null, null);
            }

    }

    private void Guide(System.Action callback)
    {
        if (SystemManager.ArchiveSystem.BaseInfo.IsGuide)
        {
            callback?.Invoke();
        }
        else
        {
            GameEntry.UIModule.ShowPanel<NewcomerGuidePanel>((NewcomerGuidePanel panel) =>
            {
                panel.SetAction(callback);
            });
        }
    }


    private int OutTime;
    /// <summary>
    /// 游戏暂停
    /// </summary>
    /// <param name="isPause"></param>
    private void GmaePause(bool isPause)
    {
        if (isPause)
        {
            //游戏暂停则开始计时
            OutTime = TimeTool.GetNowSecondsTime();
        }
        else
        {
            if (OutTime == 0)
            {
                return;
            }
            int splashCDTime = SystemString.GetSystem(SystemString.SplashCDTime).Item1;

            //重新回到游戏
            if (TimeTool.GetNowSecondsTime() - OutTime > splashCDTime && MainEntry.IsShowAD == true)
            {
                LanberelPlugins.Social.OpenSplash();
            }
        }
    }


}
