/*
 * The numeric values correspond to table data, so renumbering a member changes which guide tasks
 * it matches.
 */
namespace Framework
{
    /// <summary>
    /// 新手引导任务类型(TaskJsonTable的condition_type)
    /// </summary>
    public enum GuideTaskEnum
    {
        Buy_Adornment = 1,
        Buy_Game = 2,
        Buy_Waiter = 3,
        Waiter_UpLevel = 4,
        AddSpeedGuest = 5,
        DoubleReward = 6,
        Auto_Service = 7,
    }
}
