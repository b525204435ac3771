/// <summary>
/// 事件名
/// </summary>
public enum CmdEnum
{
    GetAllReward,
    UpdateMoneyGetPanelUI,
    UpdateDecorationItemInfo,
    MysteryManReceive
}
