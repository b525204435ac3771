/// <summary>
/// 广告接口
/// </summary>
public interface IAd
{
    /// <summary>
    /// 加载广告
    /// </summary>
    void LoadAD();

    /// <summary>
    /// 广告是否已加载可展示
    /// </summary>
    bool IsLoadAd();

    void Update();
}
