/// <summary>
/// BuyRolePanel.Init 的状态：0 购买，非0 已满级
/// </summary>
public static class RoleBuyTypeEnum
{
    public const int upRole = 1;
}
