/*
 * Shows one game's purchase card and unlocks the game when bought. Init finds the game's saved
 * record by name and the config row whose level matches the saved level, sets the button layout,
 * then fills the card. The buy button hands the row's price to IsShowMoneyAddPanel with BuyOk as
 * the callback. BuyOk unlocks the game at level 1, saves, refreshes the card, notifies the gaming
 * room, guide task and achievement systems, then plays the reward animation and closes.
 */
using Framework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// 功能：购买游戏面板
/// 时间：2021年9月24日16:41:02
/// </summary>
public class BuyGamePanel : UIBase
{
    #region 组件
    private Transform tran_Bg;
    private Button btn_Close;
    private Image img_Icon;
    private Text txt_Name;
    private Text txt_description;
    private Text txt_RewardCount;
    private Text txt_GameTime;
    private Text txt_incomeCount;
    private Button btn_Buy;
    private Text txt_BuyBtnTxt;
    private Text txt_money;
    private Transform tran_MaxLevel;
    #endregion
    #region 参数
    private string gameName = "";
    private DWCGameItem info;
    /// <summary>
    /// Saved record of the game on show; BuyOk writes its index, level and unlock flag, and
    /// UpdateUI reads them to choose the button layout.
    /// </summary>
    private DwcGameItemSaveData dwc;
    #endregion

    #region 周期函数
    public override string UIName { get { return "BuyGamePanel"; } }
    public override void InitComponent()
    {
        tran_Bg = this.transform.Find("tran_Bg").GetComponent<Transform>();
        btn_Close = this.transform.Find("tran_Bg/Bg/btn_Close").GetComponent<Button>();
        img_Icon = this.transform.Find("tran_Bg/Bg/ItemBg/img_Icon").GetComponent<Image>();
        txt_Name = this.transform.Find("tran_Bg/Bg/txt_Name").GetComponent<Text>();
        txt_description = this.transform.Find("tran_Bg/Bg/txt_description").GetComponent<Text>();
        txt_RewardCount = this.transform.Find("tran_Bg/Bg/reward/txt_RewardCount").GetComponent<Text>();
        txt_GameTime = this.transform.Find("tran_Bg/Bg/gameTime/txt_GameTime").GetComponent<Text>();
        txt_incomeCount = this.transform.Find("tran_Bg/Bg/income/txt_incomeCount").GetComponent<Text>();
        btn_Buy = this.transform.Find("tran_Bg/Bg/btn_Buy").GetComponent<Button>();
        txt_BuyBtnTxt = this.transform.Find("tran_Bg/Bg/btn_Buy/txt_BuyBtnTxt").GetComponent<Text>();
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
        OnClick(btn_Buy, OnClickBuy);
    }
    #endregion
    #region 功能函数
    /// <summary>
    /// A state of 0 shows the buy button and 2 shows the max-level marker; any other value leaves
    /// both as they were. Run this before any click, because OnClickBuy and BuyOk read info and
    /// dwc.
    /// </summary>
    public void Init(int state, string _gameName)
    {
        gameName = _gameName;
        DWCManagerStorage managerStorage = SystemManager.ArchiveSystem.DWCManagerStorage;
        dwc = managerStorage.DwcGameSaveDataList.Find(t => t.GameName == gameName);
        // If no row of this game's list has the saved level, List.Find returns default(T).
        info = SystemManager.DWCManagerSystem.DWCManagerInfo.dwcGameItems[_gameName].Find(t => t.level == dwc.GameLevel);

        if (state == 0)
        {
            btn_Buy.gameObject.SetActive(true);
            tran_MaxLevel.gameObject.SetActive(false);
        }
        else
        {
            if (state == 2)
            {
                btn_Buy.gameObject.SetActive(false);
                tran_MaxLevel.gameObject.SetActive(true);
            }
        }
        InitUI();
    }
    void OnClickBuy()
    {
        IsShowMoneyAddPanel(info.need_money, BuyOk);
    }
    void BuyOk()
    {
        // GameIndex is one less than the row's food_id, so food_id 3 stores 2.
        dwc.GameIndex = info.food_id - 1;
        dwc.GameLevel = 1;
        dwc.IsUnlock = true;
        SystemManager.ArchiveSystem.SaveDWCDecorationStorageArchive();
        GameEntry.EventModule.Dispatch("UpdateDWCGameUI");
        // UpdateUI looks info up again at the new level 1, so the guide-task call and the reward
        // below use the level-1 row's food_id and give_money.
        UpdateUI();

        SystemManager.GamingRoomSystem.SetGameInfo(gameName);
        SystemManager.GuideTaskSystem.UpdateDWCManagerData(GuideTaskEnum.Buy_Game, info.food_id, dwc.GameLevel);
        SystemManager.TaskSystem.UpdateArchivementData(3, IsEndless: 1);

        SystemManager.UITipsSystem.RedAnim(info.give_money, btn_Buy.transform.position, isMask: true);
        ClosePanel();
    }
    void InitUI()
    {
        txt_Name.text = info.chinese_name;
        // The sprite is set from a callback, so the icon can appear after the texts are filled.
        GameEntry.ResourceModule.GetABAsset<Sprite>(ResourcesEnum.Waiter, info.game_icon, sprite =>
        {
            img_Icon.sprite = sprite;
        });
        UpdateUI();
    }
    void UpdateUI()
    {
        info = SystemManager.DWCManagerSystem.DWCManagerInfo.dwcGameItems[gameName].Find(t => t.level == dwc.GameLevel);
        txt_description.text = info.chinese_desp;
        txt_RewardCount.text = info.give_money.ToString();
        txt_GameTime.text = info.cook_time + "s";
        txt_incomeCount.text = info.sell_price.ToString();
        txt_money.text = info.need_money.ToString();
        // Once the game is unlocked, both the button and the marker are hidden, and the marker
        // returns only at level 2. Right after BuyOk sets level 1, neither is shown.
        if (dwc.IsUnlock)
        {
            btn_Buy.gameObject.SetActive(false);
            tran_MaxLevel.gameObject.SetActive(false);

            if (dwc.GameLevel == 2)
            {
                btn_Buy.gameObject.SetActive(false);
                tran_MaxLevel.gameObject.SetActive(true);
            }
        }
    }
    #endregion
}
