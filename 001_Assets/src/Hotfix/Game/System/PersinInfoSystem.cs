namespace Framework
{
    /// <summary>
    /// 个人信息系统(个人信息由ServerModule.PersonalInfo保存)
    /// </summary>
    public class PersinInfoSystem : SystemBase
    {
    }
}
