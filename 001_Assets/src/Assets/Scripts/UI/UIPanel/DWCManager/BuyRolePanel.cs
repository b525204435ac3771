/*
 * Shows one staff role's purchase card and unlocks the role when bought. Init finds the role's
 * config entry by name and fills the card from either its first level or its tenth, depending on
 * state. The buy button sends the level-1 price to IsShowMoneyAddPanel, and BuyOk then marks the
 * saved role as unlocked at level 1, saves, announces the change, closes the panel and plays the
 * red-packet reward.
 */
using Framework;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// 功能：购买角色面板
/// 时间：2021年9月24日14:05:31
/// </summary>
public class BuyRolePanel : UIBase
{
    #region 组件
    private Transform tran_Bg;
    private Button btn_Close;
    private Image img_Icon;
    private Text txt_level;
    private Text txt_Name;
    private Text txt_description;
    private Text txt_RewardCount;
    private Text txt_PromptCount;
    private Button btn_Buy;
    private Text txt_money;
    private Transform tran_MaxLevel;
    #endregion
    #region 参数
    private string rolename = "";
    /// <summary>
    /// Config entry matched by Chinese_name in Init; BuyRole and BuyOk read its per-level arrays,
    /// so Init must have found an entry first.
    /// </summary>
    DWCPersonnelItem data;
    #endregion

    #region 周期函数
    public override string UIName { get { return "BuyRolePanel"; } }
    public override void InitComponent()
    {
        tran_Bg = this.transform.Find("tran_Bg").GetComponent<Transform>();
        btn_Close = this.transform.Find("tran_Bg/Bg/btn_Close").GetComponent<Button>();
        img_Icon = this.transform.Find("tran_Bg/Bg/ItemBg/img_Icon").GetComponent<Image>();
        txt_level = this.transform.Find("tran_Bg/Bg/ItemBg/levelBg/txt_level").GetComponent<Text>();
        txt_Name = this.transform.Find("tran_Bg/Bg/txt_Name").GetComponent<Text>();
        txt_description = this.transform.Find("tran_Bg/Bg/txt_description").GetComponent<Text>();
        txt_RewardCount = this.transform.Find("tran_Bg/Bg/reward/txt_RewardCount").GetComponent<Text>();
        txt_PromptCount = this.transform.Find("tran_Bg/Bg/Prompt/txt_PromptCount").GetComponent<Text>();
        btn_Buy = this.transform.Find("tran_Bg/Bg/btn_Buy").GetComponent<Button>();
        txt_money = this.transform.Find("tran_Bg/Bg/btn_Buy/txt_money").GetComponent<Text>();
        tran_MaxLevel = this.transform.Find("tran_Bg/Bg/tran_MaxLevel").GetComponent<Transform>();
    }
    public override void Show()
    {
        base.Show();
    }
    public override void Start()
    {
        base.Start();
        OnClick(btn_Close, ClosePanel);
        OnClick(btn_Buy, BuyRole);
    }
    #endregion
    #region 功能函数
    /// <summary>
    /// A state of 0 shows a level-1 card with the buy button. Any other state shows a level-10 card
    /// with the max-level marker. If no entry matches, only the button layout changes and the texts
    /// stay as they were.
    /// </summary>
    public void Init(string _roleName, int state)
    {
        rolename = _roleName;
        data = SystemManager.DWCManagerSystem.DWCManagerInfo.dWCPersonnels.Find(t => t.Chinese_name == _roleName);

        if (state == 0)
        {
            btn_Buy.gameObject.SetActive(true);
            tran_MaxLevel.gameObject.SetActive(false);
            if (data != null)
            {
                GameEntry.ResourceModule.GetABAsset<Sprite>(ResourcesEnum.Waiter, "icon_" + data.Picture_name, sprite =>
                {
                    img_Icon.sprite = sprite;
                });
                txt_Name.text = data.Chinese_name==null? "": data.Chinese_name;
                // Index 0 of UpLevelRedPack, RoleBuff and UpLevelMoney is read as level 1, which
                // matches the "lv.1" label below.
                txt_RewardCount.text = data.UpLevelRedPack[0].ToString();
                txt_description.text = data.Chinese_desp;
                txt_PromptCount.text = string.Format("提升收银速度<color=#14B031>{0}%</color>", data.RoleBuff[0]);
                txt_money.text = data.UpLevelMoney[0].ToString();
                txt_level.text = "lv.1";
            }
        }
        else
        {
            btn_Buy.gameObject.SetActive(false);
            tran_MaxLevel.gameObject.SetActive(true);
            if (data != null)
            {

                GameEntry.ResourceModule.GetABAsset<Sprite>(ResourcesEnum.Waiter, "icon_" + data.Picture_name, sprite =>
                {
                    img_Icon.sprite = sprite;
                });
                txt_Name.text = data.Chinese_name;
                txt_description.text = data.Chinese_desp;
                // Index 9 is read as level 10, so the per-level arrays need at least ten entries
                // whenever state is not 0.
                txt_RewardCount.text = data.UpLevelRedPack[9].ToString();
                txt_PromptCount.text = string.Format("提升收银速度<color=#14B031>{0}%</color>", data.RoleBuff[9]);
                txt_money.text = data.UpLevelMoney[9].ToString();
                txt_level.text = "lv.10";
            }
        }
    }
    void BuyRole()
    {
        // The price charged is the level-1 cost, the same value shown on the button when state is
        // 0.
        IsShowMoneyAddPanel(data.UpLevelMoney[0], BuyOk);
    }
    void BuyOk()
    {

        // The saved record is matched by rolename, the same string that matched Chinese_name in
        // Init.
        DWCRoleSaveData dwc = SystemManager.ArchiveSystem.DWCManagerStorage.DwcRoleSaveDataList.Find(t => t.RoleName == rolename);
        dwc.RoleLevel = 1;
        dwc.IsUnlock = true;
        SystemManager.ArchiveSystem.SaveDWCDecorationStorageArchive();
        GameEntry.EventModule.Dispatch("UpdateDWCRoleUI");
        // The panel closes before the remaining notifications; btn_Buy's position is still read
        // after this as the reward's starting point.
        ClosePanel();

        SystemManager.GamingRoomSystem.SetRoleInfo(rolename);
        SystemManager.GuideTaskSystem.UpdateDWCManagerData(GuideTaskEnum.Buy_Waiter, data.Id, data.Type);

        // The reward amount is the level-1 entry of UpLevelRedPack, as shown in txt_RewardCount on
        // a state-0 card.
        SystemManager.UITipsSystem.RedAnim(data.UpLevelRedPack[0], btn_Buy.transform.position, isMask: true);
    }
    #endregion
}
