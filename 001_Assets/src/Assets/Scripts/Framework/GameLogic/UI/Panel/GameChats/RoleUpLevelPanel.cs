/*
 * Shows the next upgrade of one role and carries it out. Init stores the role name, and every
 * method then looks up two records by that name: the save entry in DwcRoleSaveDataList (matched on
 * RoleName) and the config entry in dWCPersonnels (matched on Chinese_name). Buying passes the
 * cost for the current level to IsShowMoneyAddPanel with BuyOk as its callback. BuyOk plays the
 * reward animation, raises the level, saves, notifies listeners and redraws. Once the level
 * reaches the length of UpLevelMoney, UpdateUI hands over to BuyRolePanel.
 */
using Framework;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 角色升级面板
/// </summary>
public class RoleUpLevelPanel : UIBase
{
    public override string UIName => "RoleUpLevelPanel";

    private Transform tran_Bg;
    private Text txt_incomeCount;
    private Text txt_PromptCount;
    private Text txt_nextIncomeCount;
    private Text txt_nextPromptCount;
    private Button btn_Close;
    private Image img_Icon;
    private Text txt_level;
    private Text txt_Name;
    private Text txt_description;
    private Button btn_Buy;
    private Text txt_money;
    /// <summary>
    /// Key that joins the save data and the config data. It stays empty until Init is called.
    /// </summary>
    private string roleName = "";

    public override void InitComponent()
    {
        tran_Bg = transform.Find("tran_Bg").GetComponent<Transform>();
        txt_incomeCount = transform.Find("tran_Bg/Bg/DividingLine/income/txt_incomeCount").GetComponent<Text>();
        txt_PromptCount = transform.Find("tran_Bg/Bg/DividingLine/Prompt/txt_PromptCount").GetComponent<Text>();
        txt_nextIncomeCount = transform.Find("tran_Bg/Bg/DividingLine/nextIncome/txt_nextIncomeCount").GetComponent<Text>();
        txt_nextPromptCount = transform.Find("tran_Bg/Bg/DividingLine/nextPrompt/txt_nextPromptCount").GetComponent<Text>();
        btn_Close = transform.Find("tran_Bg/Bg/btn_Close").GetComponent<Button>();
        img_Icon = transform.Find("tran_Bg/Bg/ItemBg/img_Icon").GetComponent<Image>();
        txt_level = transform.Find("tran_Bg/Bg/ItemBg/levelBg/txt_level").GetComponent<Text>();
        txt_Name = transform.Find("tran_Bg/Bg/txt_Name").GetComponent<Text>();
        txt_description = transform.Find("tran_Bg/Bg/txt_description").GetComponent<Text>();
        btn_Buy = transform.Find("tran_Bg/Bg/btn_Buy").GetComponent<Button>();
        txt_money = transform.Find("tran_Bg/Bg/btn_Buy/txt_money").GetComponent<Text>();
    }
    public override void Show()
    {
        base.Show();
    }

    public override void Start()
    {
        base.Start();

        OnClick(btn_Close,ClosePanel);
        OnClick(btn_Buy, OnClickBuy);
    }

    /// <summary>
    /// UpdateUI writes to the fields that InitComponent assigns, so Init has to come after
    /// InitComponent.
    /// </summary>
    public void Init(string _roleName)
    {
        roleName = _roleName;
        UpdateUI();
    }

    private void OnClickBuy()
    {
        DWCPersonnelItem _item = SystemManager.DWCManagerSystem.DWCManagerInfo.dWCPersonnels.Find(t => t.Chinese_name == roleName);
        DWCRoleSaveData _roleData = SystemManager.ArchiveSystem.DWCManagerStorage.DwcRoleSaveDataList.Find(t => t.RoleName == roleName);

        // The cost at index RoleLevel is the price of going from RoleLevel to RoleLevel + 1.
        // Whether BuyOk runs is decided inside IsShowMoneyAddPanel.
        IsShowMoneyAddPanel(_item.UpLevelMoney[_roleData.RoleLevel],BuyOk);
    }
    private void UpdateUI()
    {
        DWCRoleSaveData _roleData = SystemManager.ArchiveSystem.DWCManagerStorage.DwcRoleSaveDataList.Find(t => t.RoleName == roleName);
        DWCPersonnelItem _item = SystemManager.DWCManagerSystem.DWCManagerInfo.dWCPersonnels.Find(t => t.Chinese_name == roleName);

        // If either lookup fails, nothing is redrawn and the panel keeps whatever it showed
        // before.
        if (_roleData != null && _item != null)
        {
            // The icon loads through a callback, so it can appear after the text fields are
            // filled.
            GameEntry.ResourceModule.GetABAsset<Sprite>(ResourcesEnum.RoleSprite, "icon_" + _item.Picture_name, sprite =>
            {
                img_Icon.sprite = sprite;
            });
            // Current values read index RoleLevel - 1, while next values and the cost read index
            // RoleLevel. For example, with RoleLevel 2 and five cost entries: cost is
            // UpLevelMoney[2], current buff is RoleBuff[1] and next buff is RoleBuff[2]. At
            // RoleLevel 5 the else branch runs instead.
            if (_roleData.RoleLevel < _item.UpLevelMoney.Count)
            {
                txt_Name.text = _item.Chinese_name;
                txt_description.text = _item.Chinese_desp;
                txt_money.text = _item.UpLevelMoney[_roleData.RoleLevel].ToString();
                txt_PromptCount.text = string.Format("提升收银速度<color=#14B031>{0}%</color>", _item.RoleBuff[_roleData.RoleLevel - 1]);
                txt_incomeCount.text = _item.UpLevelRedPack[_roleData.RoleLevel - 1].ToString();

                txt_nextIncomeCount.text = _item.UpLevelRedPack[_roleData.RoleLevel].ToString();
                txt_nextPromptCount.text = string.Format("提升收银速度<color=#14B031>{0}%</color>", _item.RoleBuff[_roleData.RoleLevel]);
                txt_level.text = "lv." + _roleData.RoleLevel;
            }
            else
            {
                // With no cost entry left for this level, the role switches to BuyRolePanel in
                // upRole mode. This panel hides itself only inside the ShowPanel callback.
                ShowPanel<BuyRolePanel>(item =>
                {
                    (item as BuyRolePanel).Init(roleName, RoleBuyTypeEnum.upRole);
                    HidePanel(this);
                });
            }
            
        }
    }
    /// <summary>
    /// 金钱足够购买
    /// </summary>
    private void BuyOk()
    {
        DWCPersonnelItem _item = SystemManager.DWCManagerSystem.DWCManagerInfo.dWCPersonnels.Find(t => t.Chinese_name == roleName);
        DWCRoleSaveData _roleData = SystemManager.ArchiveSystem.DWCManagerStorage.DwcRoleSaveDataList.Find(t => t.RoleName == roleName);
        // The reward is read before the increment, so it equals the "next income" value the panel
        // was showing. It animates from the buy button.
        SystemManager.UITipsSystem.RedAnim(_item.UpLevelRedPack[_roleData.RoleLevel], btn_Buy.transform.position,null, true);
        
        // The level is raised before the save and the "UpdateDWCRoleUI" dispatch, so both see the
        // new level.
        _roleData.RoleLevel++;
        SystemManager.ArchiveSystem.SaveDWCDecorationStorageArchive();
        //升级通知
        GameEntry.EventModule.Dispatch("UpdateDWCRoleUI");

        // This redraw can switch to BuyRolePanel if the level just reached the end of
        // UpLevelMoney.
        UpdateUI();
        SystemManager.GamingRoomSystem.SetRoleInfo(roleName);
        // Receives the level after the increment.
        SystemManager.GuideTaskSystem.UpdateDWCManagerData(GuideTaskEnum.Waiter_UpLevel, _item.Id,_roleData.RoleLevel);
    }
}
