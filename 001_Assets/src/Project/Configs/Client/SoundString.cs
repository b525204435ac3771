using UnityEngine;

/// <summary>
/// 声音Key
/// </summary>
public class SoundString
{
    /// <summary>
    /// 背景音乐->留名
    /// </summary>
    public const string Bgm = nameof(Bgm);

    /// <summary>
    /// 按钮按下音效->留名
    /// </summary>
    public const string Button = nameof(Button);

    /// <summary>
    /// 金币奖励音效->留名
    /// </summary>
    public const string MoneyReward = nameof(MoneyReward);
    /// <summary>
    /// 奖励音效->留名
    /// </summary>
    public const string Reward = nameof(Reward);
    /// <summary>
    /// 指引声音->留名
    /// </summary>
    public const string Sound_Guide = "Sound_Guide_";
}
