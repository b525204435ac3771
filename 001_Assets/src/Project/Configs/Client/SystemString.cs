using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keys into the systemConstantDatas table, read through GetSystem as a (value1, value2) pair. Keys
/// containing {0} are templates to fill with string.Format before lookup, because GetSystem matches
/// keys exactly.
/// </summary>
public class SystemString
{
    /// <summary>
    /// 激励广告->每日次数上限
    /// </summary>
    public const string DailyAdsCeiling = nameof(DailyAdsCeiling);
    /// <summary>
    /// 激励广告->增益双倍和自动服务滴奖励获取、快速揽客冷却时间
    /// </summary>
    public const string VideoAdsCD = nameof(VideoAdsCD);
    /// <summary>
    /// 插屏广告->每日次数上限
    /// </summary>
    public const string DailyPlaqueAdsCeiling = nameof(DailyPlaqueAdsCeiling);
    /// <summary>
    /// 插屏广告->间隔时间上限
    /// </summary>
    public const string PlaqueAdsCD = nameof(PlaqueAdsCD);
    /// <summary>
    /// 开启插屏广告的等级
    /// </summary>
    public const string PlaqueAdsOpenLevel = nameof(PlaqueAdsOpenLevel);
    /// <summary>
    /// 暂停时间超过xxx秒后，重启时再次弹出开屏广告
    /// </summary>
    public const string SplashCDTime = nameof(SplashCDTime);
    /// <summary>
    /// 活动->重启页面广告关闭后倒计时显示领取奖励
    /// </summary>
    public const string GameRestartCD = nameof(GameRestartCD);


    /// <summary>
    /// 包间系统->存钱罐中红包券增益百分比
    /// </summary>
    public const string PiggybankPercentage = nameof(PiggybankPercentage);
    /// <summary>
    /// 人物系统->转盘初始化次数
    /// </summary>
    public const string TurntableCount = nameof(TurntableCount);


    /// <summary>
    /// 包间系统->废物产生间隔时间
    /// </summary>
    public const string Producktrashtick = nameof(Producktrashtick);
    /// <summary>
    /// 包间系统->场上同时存在的废物上限
    /// </summary>
    public const string Trashmaxproducecount = nameof(Trashmaxproducecount);
    /// <summary>
    /// 包间系统->收益恢复时间
    /// </summary>
    public const string Videoletprofitdoubletime = nameof(Videoletprofitdoubletime);
    /// <summary>
    /// 包间系统->收益最大时长
    /// </summary>
    public const string Videoletprofitdoublemaxtime = nameof(Videoletprofitdoublemaxtime);
    /// <summary>
    /// 包间系统->收益上限值
    /// </summary>
    public const string Videoletprofitdoublecount = nameof(Videoletprofitdoublecount);
    /// <summary>
    /// 包间系统->增加服务员时长
    /// </summary>
    public const string Waitertime = nameof(Waitertime);
    /// <summary>
    /// 包间系统->最大服务员时长
    /// </summary>
    public const string Waitermaxtime = nameof(Waitermaxtime);
    /// <summary>
    /// 包间系统->服务员上限
    /// </summary>
    public const string Waitermaxvideocount = nameof(Waitermaxvideocount);
    /// <summary>
    /// 包间系统->包间每轮奖励时间
    /// </summary>
    public const string BarRewardTime = nameof(BarRewardTime);


    /// <summary>
    /// 新人系统->word1讲话后客人进入间隔时间
    /// </summary>
    public const string Peopleintoduration = nameof(Peopleintoduration);
    /// <summary>
    /// 新人系统->自动服务时排队人数上限值
    /// </summary>
    public const string Sortpeopleautocount = nameof(Sortpeopleautocount);
    /// <summary>
    /// 新人系统->每日主动揽客次数上限
    /// </summary>
    public const string Todayintopeoplemaxcount = nameof(Todayintopeoplemaxcount);
    /// <summary>
    /// 新人系统->顾客移动速度
    /// </summary>
    public const string Peoplemovespeed = nameof(Peoplemovespeed);
    /// <summary>
    /// 新人系统->看广告一键揽客次数
    /// </summary>
    public const string Byvideoquickgetclickcount = nameof(Byvideoquickgetclickcount);
    /// <summary>
    /// 新人系统->看广告一键揽客客人数
    /// </summary>
    public const string Byvideoquickgetcustomercount = nameof(Byvideoquickgetcustomercount);
    /// <summary>
    /// 新人系统->word2客人进入间隔
    /// </summary>
    public const string ManIntime = nameof(ManIntime);
    /// <summary>
    /// 新人系统->word2进来的人数
    /// </summary>
    public const string ManCount = nameof(ManCount);


    /// <summary>
    /// 特殊人群系统->word3进来的最大次数
    /// </summary>
    public const string Specialpeoplesortmaxcount = nameof(Specialpeoplesortmaxcount);

    /// <summary>
    /// 特殊人群系统->大款->首次等级
    /// </summary>
    public const string Richmanlevel = nameof(Richmanlevel);
    /// <summary>
    /// 特殊人群系统->大款->进入此包厢百分比
    /// </summary>
    public const string Richmanpercent = nameof(Richmanpercent);
    /// <summary>
    /// 特殊人群系统->大款->一次大款大概进入次数
    /// </summary>
    public const string Richmancount = nameof(Richmancount);
    /// <summary>
    /// 特殊人群系统->大款->下一次大款来的时间
    /// </summary>
    public const string Richmantime = nameof(Richmantime);
    /// <summary>
    /// 特殊人群系统->大款->走动速度
    /// </summary>
    public const string Richmanwalk = nameof(Richmanwalk);

    /// <summary>
    /// 特殊人群系统->高变态->首次进入等级
    /// </summary>
    public const string Livemanlevel = nameof(Livemanlevel);
    /// <summary>
    /// 特殊人群系统->高变态->进入此包厢百分比
    /// </summary>
    public const string Livemanpercent = nameof(Livemanpercent);
    /// <summary>
    /// 特殊人群系统->高变态->再次进入时间
    /// </summary>
    public const string Livemantime = nameof(Livemantime);
    /// <summary>
    /// 特殊人群系统->高变态->走动速度
    /// </summary>
    public const string Livemanwalk = nameof(Livemanwalk);
    /// <summary>
    /// 特殊人群系统->高变态->首次进入数量上限
    /// </summary>
    public const string Livemancount = nameof(Livemancount);
    /// <summary>
    /// 特殊人群系统->高变态->首次进入数量下限
    /// </summary>
    public const string Livemanlowcount = nameof(Livemanlowcount);
    /// <summary>
    /// 特殊人群系统->可疑人物->首次进入等级
    /// </summary>
    public const string Badmanlevel = nameof(Badmanlevel);
    /// <summary>
    /// 特殊人群系统->可疑人物->进入此包厢百分比
    /// </summary>
    public const string Badmanpercent = nameof(Badmanpercent);
    /// <summary>
    /// 特殊人群系统->可疑人物->再次进入时间
    /// </summary>
    public const string Badmancd = nameof(Badmancd);
    /// <summary>
    /// 特殊人群系统->抽取八卦条数
    /// </summary>
    public const string Guestbubble = nameof(Guestbubble);
    /// <summary>
    /// 特殊人群系统->八卦显示时间
    /// </summary>
    public const string BubbleTime = nameof(BubbleTime);

    public const string MoneyAdd = nameof(MoneyAdd);
    /// <summary>
    /// 活动系统->开始奖励1
    /// </summary>
    public const string OpenShopReward1 = nameof(OpenShopReward1);
    /// <summary>
    /// 活动系统->开始奖励2
    /// </summary>
    public const string OpenShopReward2 = nameof(OpenShopReward2);
    /// <summary>
    /// 活动系统->特殊人物进门奖励1
    /// </summary>
    public const string OldManInReward1 = "OldManInReward{0}1";
    /// <summary>
    /// 活动系统->特殊人物进门奖励2
    /// </summary>
    public const string OldManInReward2 = "OldManInReward{0}2";
    /// <summary>
    /// 活动系统->特殊人物进入时间
    /// </summary>
    public const string OldManInTime = "OldManInTime{0}";
    /// <summary>
    /// 活动系统->特殊人物进入的间隔时间
    /// </summary>
    public const string OldManInCD = nameof(OldManInCD);
    /// <summary>
    /// 活动系统->特殊人物进入的概率
    /// </summary>
    public const string OldManInPercent = nameof(OldManInPercent);

    /// <summary>
    /// Returns (value1, value2) for the key. It returns (0, 0) both when the table is not loaded
    /// and when the key is absent, so callers cannot tell a missing key from a configured zero.
    /// </summary>
    public static (int, int) GetSystem(string ststemString)
    {
        // The table comes from BeforeLoginServer. Until it is filled, every lookup yields zeros.
        Dictionary<string, SystemConstantInfo> systems = MainEntry.ServerModule.BeforeLoginServer.systemConstantDatas;

        if (systems == null)
        {
            // The table has not been loaded yet.
            return (0, 0);
        }

        // A null key throws ArgumentNullException from Dictionary.ContainsKey.
        if (systems.ContainsKey(ststemString))
        {
            return (systems[ststemString].value1, systems[ststemString].value2);
        }
        else
        {
            return (0, 0);
        }
    }
}
