/*
 * Records ad and analytics events by writing them to GameLog. SetEvent builds names such as
 * "ad_banner_c" from the enum member names and adds the current PanelType. TelmeZoBuriedPoint logs
 * named events with the current channel; ad clicks and withdrawals log their own value instead.
 */
using Framework;

/// <summary>
/// 广告类型：横幅、插屏、全屏、信息流
/// </summary>
public enum ADType
{
    /// <summary>
    /// Member names of these enums are written into the log text, so renaming a member changes the
    /// recorded event name.
    /// </summary>
    banner,
    inte,
    intF,
    native
}

/// <summary>
/// 广告事件：点击、展示、加载成功
/// </summary>
public enum ADEventType
{
    c,
    s,
    r
}

/// <summary>
/// 展示信息流广告的界面
/// </summary>
public enum PanelType
{
    None
}

/// <summary>
/// 埋点模块：广告事件和统计事件写入日志
/// </summary>
public class BuriedPointModule : ModuleBase
{
    private TelmeZoBuriedPoint telmeZoBuriedPoint = new TelmeZoBuriedPoint();

    /// <summary>
    /// 当前展示信息流广告的界面
    /// </summary>
    public PanelType PanelType { get; set; }

    public void SetEvent(ADType adType, ADEventType eventType)
    {
        GameLog.Log($"埋点:ad_{adType}_{eventType},界面:{PanelType}");
    }

    public TelmeZoBuriedPoint GetTelmeZoBuriedPoint()
    {
        return telmeZoBuriedPoint;
    }
}

/// <summary>
/// 统计事件（登录、注册、新手引导、广告点击、提现）
/// </summary>
public class TelmeZoBuriedPoint
{
    public void SetEvent(string eventName)
    {
        GameLog.Log($"统计:{eventName},渠道:{MainEntry.ServerModule.CurChannel}");
    }

    public void Login()
    {
        SetEvent("login");
    }

    public void RegisterCps()
    {
        SetEvent("register_cps");
    }

    public void AdClick(string placementId)
    {
        GameLog.Log($"统计:ad_click,广告位:{placementId}");
    }

    public void WithdrawalLog(float money)
    {
        GameLog.Log($"统计:withdrawal,金额:{money}");
    }
}
