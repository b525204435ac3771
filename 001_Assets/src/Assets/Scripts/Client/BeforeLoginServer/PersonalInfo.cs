/// <summary>
/// 登录后的玩家信息
/// </summary>
public class PersonalInfo
{
    /// <summary>
    /// Plain fields, no checks: until assigned, strings are null, numbers zero and IsNewUser false.
    /// </summary>
    public bool IsNewUser;

    public string Unionid;

    public string userName;

    public string userAvatar;

    public string userId;

    public string RegisterTime;

    public int userLevel;

    public int VideoCoin;
}
