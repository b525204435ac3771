/// <summary>
/// BuyRolePanel.Init 的状态：0 购买，非0 已满级
/// </summary>
public enum RoleBuyTypeEnum
{
    upRole = 1,
}
