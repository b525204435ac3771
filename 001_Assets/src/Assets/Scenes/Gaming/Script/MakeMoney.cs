/*
 * Click target on an NPC that opens SpecialNpcPanel with the RoleData passed to SetRoleData,
 * unless moneyType is None.
 */
using Framework;

public class MakeMoney : MonoBase
{
    public MakeMoneyType moneyType = MakeMoneyType.None;

    private RoleData roleData;

    public void SetRoleData(RoleData roleData)
    {
        this.roleData = roleData;
    }
    
    private void OnMouseUpAsButton()
    {
        if (Tools.IsPointerOverGameObject()) return;
        
        // None disables the click. The panel receives null if SetRoleData was never called.
        if (moneyType == MakeMoneyType.None) return;
        
        GameEntry.UIModule.ShowPanel<SpecialNpcPanel>(panel =>
        {
            panel.SetRoleData(roleData);
        });
    }

    #region 结构体和枚举

    public enum MakeMoneyType
    {
        None = 0,
        
        Money,
        
        Red
    }
    
    #endregion
}
