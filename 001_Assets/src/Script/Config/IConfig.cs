/// <summary>
/// 配置表：ConfigModule.ConfigInit 时读取一次
/// </summary>
public interface IConfig
{
    /// <summary>
    /// Called once when configs load. The implementations shown fill static dictionaries and skip
    /// duplicate keys.
    /// </summary>
    void Init();
}
