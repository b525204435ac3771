using UnityEngine;

/// <summary>
/// State machine keys. Each value comes from nameof, so renaming a constant also changes the key
/// string it produces.
/// </summary>
public class FSMString
{
    /// <summary>
    /// 客户排队状态机->留名
    /// </summary>
    public const string CustomerQueue = nameof(CustomerQueue);
    /// <summary>
    /// 客户购买状态机->留名
    /// </summary>
    public const string CustomerBuy = nameof(CustomerBuy);
    /// <summary>
    /// 客户游戏状态机->留名
    /// </summary>
    public const string CustomerGame = nameof(CustomerGame);
    /// <summary>
    /// 客户离开状态机->留名
    /// </summary>
    public const string CustomerLeave = nameof(CustomerLeave);

    /// <summary>
    /// 特殊人物巡逻状态机->留名
    /// </summary>
    public const string SpecialPersonPatrol = nameof(SpecialPersonPatrol);
    /// <summary>
    /// 特殊人物离开状态机->留名
    /// </summary>
    public const string SpecialPersonLeave = nameof(SpecialPersonLeave);
}
