/*
 * Shows one game's current-level and next-level stats and lets the player pay to raise that game
 * by one level. Init must run first. It stores the game name, finds that game's save entry,
 * resolves the config row for the saved level and fills the texts through ShowPanelUI. The buy
 * button looks up the next level's price and hands it, together with BuyOk, to
 * IsShowMoneyAddPanel. BuyOk writes the new level, saves, notifies other systems and closes. Each
 * lookup keys the config list by the name and by dwc.GameLevel or dwc.GameLevel + 1.
 */
using UnityEngine;
using Framework;
using UnityEngine.UI;


public class GameUpLevelPanel : UIBase
{
    public override string UIName
    {
        get
        {
            return "GameUpLevelPanel";
        }
    }
    private Transform tran_Bg;
    private Text txt_rewardCount;
    private Text txt_GameTimeCount;
    private Text txt_incomeCount;
    private Text txt_NextRewardCount;
    private Text txt_NextGameTimeCount;
    private Text txt_NextIncomeCount;

    private Button btn_Close;
    private Image img_Icon;
    private Text txt_Name;

    private Text txt_description;
    private Button btn_Buy;
    private Text txt_money;
    private string gameName = "";
    /// <summary>
    /// Config row for the saved level. Init resolves it and ShowPanelUI resolves it again.
    /// </summary>
    private DWCGameItem info;
    /// <summary>
    /// Save entry whose GameLevel drives the level lookups in this panel. Only Init sets it, so
    /// OnClickBuy, ShowPanelUI and BuyOk depend on Init having run.
    /// </summary>
    private DwcGameItemSaveData dwc;
    public override void InitComponent()
    {
        tran_Bg = transform.Find("tran_Bg").GetComponent<Transform>();
        txt_rewardCount = transform.Find("tran_Bg/Bg/DividingLine/rewardBg/txt_rewardCount").GetComponent<Text>();
        txt_GameTimeCount = transform.Find("tran_Bg/Bg/DividingLine/GameTime/txt_GameTimeCount").GetComponent<Text>();
        txt_incomeCount = transform.Find("tran_Bg/Bg/DividingLine/income/txt_incomeCount").GetComponent<Text>();
        txt_NextRewardCount = transform.Find("tran_Bg/Bg/DividingLine/NextrewardBg/txt_NextRewardCount").GetComponent<Text>();
        txt_NextGameTimeCount = transform.Find("tran_Bg/Bg/DividingLine/NextGameTime/txt_NextGameTimeCount").GetComponent<Text>();
        txt_NextIncomeCount = transform.Find("tran_Bg/Bg/DividingLine/Nextincome/txt_NextIncomeCount").GetComponent<Text>();
        //关闭按钮
        btn_Close = transform.Find("tran_Bg/Bg/btn_Close").GetComponent<Button>();
        img_Icon = transform.Find("tran_Bg/Bg/ItemBg/img_Icon").GetComponent<Image>();
        btn_Buy = transform.Find("tran_Bg/Bg/btn_Buy").GetComponent<Button>();
        txt_Name = transform.Find("tran_Bg/Bg/txt_Name").GetComponent<Text>();
        txt_money = transform.Find("tran_Bg/Bg/btn_Buy/txt_money").GetComponent<Text>();
        txt_description = transform.Find("tran_Bg/Bg/txt_description").GetComponent<Text>();
    }

    public override void Show()
    {
        base.Show();
    }

    public override void Start()
    {
        base.Start();
        OnClick(btn_Buy, OnClickBuy);
        OnClick(btn_Close, ClosePanel);

    }
    public override void OnEnable()
    {
        base.OnEnable();
    }
    public void Init(string _gameName)
    {

        gameName = _gameName;
        var saveData = SystemManager.ArchiveSystem.DWCManagerStorage;
        dwc = saveData.DwcGameSaveDataList.Find(t => t.GameName == gameName);

        info = SystemManager.DWCManagerSystem.DWCManagerInfo.dwcGameItems[_gameName].Find(t => t.level == dwc.GameLevel);
        // The icon loads asynchronously and the sprite is assigned in the callback, possibly after
        // ShowPanelUI has already filled the texts.
        GameEntry.ResourceModule.GetABAsset<Sprite>(ResourcesEnum.UIImage, info.game_icon, sprite =>
        {
            img_Icon.sprite = sprite;
        });
        ShowPanelUI();
    }
    private void OnClickBuy()
    {
        // The price comes from the row one level up: with GameLevel 3 this is the level 4 entry's
        // need_money.
        var dwcTarget = SystemManager.DWCManagerSystem.DWCManagerInfo.dwcGameItems[gameName].Find(t => t.level == dwc.GameLevel + 1);
        IsShowMoneyAddPanel(dwcTarget.need_money, BuyOk);
    }
    public void ShowPanelUI()
    {
        info = SystemManager.DWCManagerSystem.DWCManagerInfo.dwcGameItems[gameName].Find(t => t.level == dwc.GameLevel);
        var dwcTarget = SystemManager.DWCManagerSystem.DWCManagerInfo.dwcGameItems[gameName].Find(t => t.level == dwc.GameLevel + 1);
        // Both rows are needed. At the highest configured level there is no level + 1 entry, so
        // the method returns and leaves the texts as they were.
        if (info == null || dwcTarget == null)
        {
            return;
        }
        txt_Name.text = info.chinese_name;
        txt_rewardCount.text = info.give_money.ToString();
        txt_GameTimeCount.text = info.cook_time.ToString() + "s";
        txt_incomeCount.text = info.sell_price.ToString();
        // The buy button shows the next level's need_money, the same value OnClickBuy passes on.
        txt_money.text = dwcTarget.need_money.ToString();
        //下一级
        txt_NextRewardCount.text = dwcTarget.give_money.ToString();
        txt_NextGameTimeCount.text = dwcTarget.cook_time.ToString();
        txt_NextIncomeCount.text = dwcTarget.sell_price.ToString();
    }


    private void BuyOk()
    {
        var dwcTarget = SystemManager.DWCManagerSystem.DWCManagerInfo.dwcGameItems[gameName].Find(t => t.level == dwc.GameLevel + 1);
        // The level is taken from the found row, e.g. GameLevel 3 becomes 4. The save, the
        // game-info refresh and the UpdateDWCGameUI event all come after this write, so they run
        // with the new level.
        dwc.GameLevel = dwcTarget.level;
        SystemManager.ArchiveSystem.SaveDWCDecorationStorageArchive();
        SystemManager.GamingRoomSystem.SetGameInfo(gameName);
        GameEntry.EventModule.Dispatch("UpdateDWCGameUI");

        // Plays the reward animation for the new level's give_money, starting at the buy button,
        // before the panel closes.
        SystemManager.UITipsSystem.RedAnim(dwcTarget.give_money, btn_Buy
          .transform.position, null, true, 10);
        ClosePanel();
    }

}
