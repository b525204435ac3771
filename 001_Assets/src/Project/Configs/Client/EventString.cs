using UnityEngine;

/// <summary>
/// Event names for GameEntry.EventModule; dispatchers and listeners match only on the exact string.
/// ChangeRed dispatches UpdateRedpack, not UpdateRed. CustomerSystem counts its timers in ticks of
/// TimeUpdateOne, so each of those ticks is treated as one second.
/// </summary>
public class EventString
{
    /// <summary>
    /// 更新装饰界面数值->留名
    /// </summary>
    public const string UpdateDecorationItemInfo = "UpdateDecorationItemInfo";
    /// <summary>
    /// 更新人物界面数值->留名
    /// </summary>
    public const string UpdateRoleInfo = "UpdateRoleInfo";

    /// <summary>
    /// 更新自动服务UI->留名
    /// </summary>
    public const string AutomaticService = "AutomaticService";
    /// <summary>
    /// 更新收益翻倍协程UI->留名
    /// </summary>
    public const string VideoletprofitDouble = "VideoletprofitDouble";
    /// <summary>
    /// 一键领取奖励->留名
    /// </summary>
    public const string GetAllReward = "GetAllReward";
    /// <summary>
    /// 更新金币数量->留名
    /// </summary>
    public const string UpdateCoin = "UpdateCoin";
    /// <summary>
    /// 更新红包券的数量->留名
    /// </summary>
    public const string UpdateRed = "UpdateRed";
    /// <summary>
    /// 更新红包面额数量->留名
    /// </summary>
    public const string UpdateRedpack = "UpdateRedpack";
    /// <summary>
    /// 离开包间事件->留名
    /// </summary>
    public const string LeaveTheRoom = "LeaveTheRoom";

    /// <summary>
    /// 显示八卦UI->留名
    /// </summary>
    public const string GossipEnterRoom = "GossipEnterRoom";
    /// <summary>
    /// 神秘顾客倒计时->留名
    /// </summary>
    public const string MysteryManTime = "MysteryManTime";
    /// <summary>
    /// 神秘顾客领取奖励->留名
    /// </summary>
    public const string MysteryManReceive = "MysteryManReceive";
    /// <summary>
    /// 更新任务系统UI->留名
    /// </summary>
    public const string UpdateDWCGameUI = "UpdateDWCGameUI";
    /// <summary>
    /// 更新任务系统UI->留名
    /// </summary>
    public const string UpdateDWCDecorationUI = "UpdateDWCDecorationUI";
    /// <summary>
    /// 更新任务系统UI->留名
    /// </summary>
    public const string UpdateDWCRoleUI = "UpdateDWCRoleUI";
    /// <summary>
    /// 更新主界面获取顾客按钮UI->留名
    /// </summary>
    public const string AddSolicitCustomersUI = "AddSolicitCustomersUI";
    /// <summary>
    /// 更新签到红点数据->留名
    /// </summary>
    public const string UpdateDailyClockUI = "UpdateDailyClockUI";
    /// <summary>
    /// 更新充值金额数据->留名
    /// </summary>
    public const string UpdateRechargeAmountUI = "UpdateRechargeAmountUI";
    /// <summary>
    /// 更新每日任务界面->留名
    /// </summary>
    public const string UpdateDailyTaskUI = "UpdateDailyTaskUI";
    /// <summary>
    /// 更新成就界面->留名
    /// </summary>
    public const string UpdateAchitvementUI = "UpdateAchitvementUI";
    /// <summary>
    /// 通过等级刷新了可领取的红包界面->留名
    /// </summary>
    public const string UpdateLevelRedPackUI = "UpdateLevelRedPackUI";
    /// <summary>
    /// 刷新现金红包界面UI->留名
    /// </summary>
    public const string UpdateMoneyGetPanelUI = "UpdateMoneyGetPanelUI";
    /// <summary>
    /// 初始化红点数据->留名
    /// </summary>
    public const string InitAllRed = "InitAllRed";
    /// <summary>
    /// 判断那个按钮红点->留名
    /// </summary>
    public const string LevelBtnRed = "LevelBtnRed";
    /// <summary>
    /// 增加收益双倍红点->留名
    /// </summary>
    public const string VideoletprofitdoubleRed = "VideoletprofitdoubleRed";
    /// <summary>
    /// 增加签到红点->留名
    /// </summary>
    public const string DailyClockRed = "DailyClockRed";
    /// <summary>
    /// 增加红包红点->留名
    /// </summary>
    public const string RedPackStorageRed = "RedPackStorageRed";
    /// <summary>
    /// 增加成就红点->留名
    /// </summary>
    public const string DayTaskRed = "DayTaskRed";
    /// <summary>
    /// 引导任务红点->留名
    /// </summary>
    public const string GuideTaskRed = "GuideTaskRed";
    /// <summary>
    /// 每日任务装修等级判断->留名
    /// </summary>
    public const string DWCMagDecoration = "DWCMagDecoration";
    /// <summary>
    /// 每日任务包厢等级判断->留名
    /// </summary>
    public const string DWCMagGame = "DWCMagGame";
    /// <summary>
    /// 每日任务人物等级判断->留名
    /// </summary>
    public const string DWCMagPersonel = "DWCMagPersonel";

    /// <summary>
    /// 一秒时间队列->留名
    /// </summary>
    public const string TimeUpdateOne = "TimeUpdateOne";
    /// <summary>
    /// This value is not the constant's name, so any code that matches the raw string must use
    /// "OnApplicationFocus".
    /// </summary>
    public const string ApplicationFocus = "OnApplicationFocus";
}
