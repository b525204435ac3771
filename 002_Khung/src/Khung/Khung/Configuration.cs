using UnityEngine;

/// <summary>
/// 启动配置（Resources/Configuration）
/// </summary>
public class Configuration : ScriptableObject
{
    /// <summary>
    /// UI设计分辨率
    /// </summary>
    public Vector2 UIResolution;

    /// <summary>
    /// 是否为单机状态
    /// </summary>
    public bool IsStandAloneGame;

    /// <summary>
    /// 是否测试AB包
    /// </summary>
    public bool IsTestAB;
}
