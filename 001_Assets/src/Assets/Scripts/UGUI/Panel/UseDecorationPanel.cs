/*
 * Shows one decoration in a buy, use or in-use state and applies the player's choice. Init looks
 * the decoration up by type and name in the manager info and draws the panel. Buying records the
 * unlock in the saved decoration storage, equips the item at once through the use path, reports
 * guide and achievement progress, and plays the reward animation. Using stores the chosen index
 * for the type, saves, and notifies listeners through "UpdateDWCDecorationUI". Hiding the panel
 * asks GamePanel to show its guide task.
 */
using Framework;
using UnityEngine;
using UnityEngine.UI;

public class UseDecorationPanel : UIBase
{
    public override string UIName => "UseDecorationPanel";

    #region 组件
    Transform tran_Bg;
    Button btn_Close;
    Image img_Icon;
    Text txt_Name;
    Text txt_description;
    Text txt_RewardCount;
    Text txt_Promptreward;
    Text txt_MoneyCount;
    Button btn_Use;
    Text txt_UseBtnTxt;
    Button btn_Buy;
    Text txt_BuyBtnTxt;
    Text txt_money;
    Transform tran_UseOk;
    Transform tran_Anim;
    #endregion

    /// <summary>
    /// index is the slot stored as the type's useIndex. state picks the buttons: 0 shows Buy, 1
    /// shows Use, and any other value shows the in-use marker.
    /// </summary>
    private int index;
    int state;
    int decoration_id;
    private DWCDecorationItem dWCDecorationItem;
    string Itemname = "";
    string itemType = "";

    public override void InitComponent()
    {
        tran_Bg = transform.Find("tran_Bg").GetComponent<Transform>();
        btn_Close = transform.Find("tran_Bg/Bg/btn_Close").GetComponent<Button>();
        img_Icon = transform.Find("tran_Bg/Bg/ItemBg/img_Icon").GetComponent<Image>();
        txt_Name = transform.Find("tran_Bg/Bg/txt_Name").GetComponent<Text>();
        txt_description = transform.Find("tran_Bg/Bg/txt_description").GetComponent<Text>();
        txt_RewardCount = transform.Find("tran_Bg/Bg/reward/txt_RewardCount").GetComponent<Text>();
        txt_Promptreward = transform.Find("tran_Bg/Bg/money/txt_Promptreward").GetComponent<Text>();
        txt_MoneyCount = transform.Find("tran_Bg/Bg/money/txt_MoneyCount").GetComponent<Text>();
        btn_Use = transform.Find("tran_Bg/Bg/btn_Use").GetComponent<Button>();
        txt_UseBtnTxt = transform.Find("tran_Bg/Bg/btn_Use/txt_UseBtnTxt").GetComponent<Text>();
        btn_Buy = transform.Find("tran_Bg/Bg/btn_Buy").GetComponent<Button>();
        txt_BuyBtnTxt = transform.Find("tran_Bg/Bg/btn_Buy/txt_BuyBtnTxt").GetComponent<Text>();
        txt_money = transform.Find("tran_Bg/Bg/btn_Buy/txt_money").GetComponent<Text>();
        tran_UseOk = transform.Find("tran_Bg/Bg/tran_UseOk").GetComponent<Transform>();
        tran_Anim= transform.Find("tran_Bg/Bg/tran_Anim").GetComponent<Transform>();
    }

    public override void Show()
    {
        base.Show();
    }

    public override void Hide()
    {
        base.Hide();
        // Every hide, including the closes done after buying or using, hands back to GamePanel's
        // guide task display.
        GetPanel<GamePanel>().ShowGuideTask();
    }

    public override void Start()
    {
        base.Start();

        OnClick(btn_Buy, OnClickBuy);
        OnClick(btn_Close, ClosePanel);
        OnClick(btn_Use, OnClickUse);
    }

    public void Init(int _index, int _state, string _name,string _itemType,bool isTask=false)
    {
        index = _index;
        state = _state;
        Itemname = _name;
        itemType = _itemType;
        DWCManagerInfo info = SystemManager.DWCManagerSystem.DWCManagerInfo;

        // Matches by item name within the list for this type. decoration_id comes from the found
        // item's itemType, and it later decides the label and which achievements a purchase
        // advances.
        dWCDecorationItem = info.dWCDecorations[itemType].Find((t) => t.itemName == Itemname);
        decoration_id = dWCDecorationItem.itemType;
        UpdateUI();

        // The hint animation shows only when the caller marks this as a task and the guide task
        // system currently has a guide task to show.
        if (isTask && SystemManager.GuideTaskSystem.IsShowGuideTask())
        {
            tran_Anim.gameObject.SetActive(true);
        }
        else
        {
            tran_Anim.gameObject.SetActive(false);
            GameLog.Log("我没有任务");
        }
    }

    void OnClickUse()
    {
        // Without a saved record for this type, nothing is equipped and the panel just closes.
        // BuyOk creates that record on the first purchase.
        DWCDecorationItemData dwcData = SystemManager.ArchiveSystem.DWCManagerStorage.DWCDecorationItemDataList.Find((t) => t.type == itemType);

        if (dwcData != null)
        {
            state = 2;
            dwcData.useIndex = index;
            SystemManager.ArchiveSystem.SaveDWCDecorationStorageArchive();
            UpdateUI();

            GameEntry.EventModule.Dispatch("UpdateDWCDecorationUI");
            SystemManager.GamingRoomSystem.SetDecorationItemInfo(itemType);

            // Only the type that matches this literal raises the recharge amount when equipped.
            if (itemType == "吧台")
            {
                SystemManager.DWCManagerSystem.AddRechargeAmountUp();
            }
        }
        ClosePanel();
    }

    void OnClickBuy()
    {
        // BuyOk is passed to IsShowMoneyAddPanel together with the item's price.
        IsShowMoneyAddPanel(dWCDecorationItem.need_money, BuyOk);
    }

    void UpdateUI()
    {
        if (state == 0)
        {
            btn_Buy.gameObject.SetActive(true);
            btn_Use.gameObject.SetActive(false);
            tran_UseOk.gameObject.SetActive(false);
        }
        else if (state == 1)
        {
            btn_Buy.gameObject.SetActive(false);
            btn_Use.gameObject.SetActive(true);
            tran_UseOk.gameObject.SetActive(false);
        }
        else
        {
            btn_Buy.gameObject.SetActive(false);
            btn_Use.gameObject.SetActive(false);
            tran_UseOk.gameObject.SetActive(true);
        }
        // The decoration is looked up again here, so the fields shown follow the current manager
        // info.
        DWCDecorationItem dWCDecoration = SystemManager.DWCManagerSystem.DWCManagerInfo.dWCDecorations[itemType].Find((t)=>t.itemName== Itemname);

        txt_Name.text = dWCDecoration.itemName;
        txt_description.text = dWCDecoration.description;
        txt_RewardCount.text = dWCDecoration.give_money.ToString();
        txt_money.text = dWCDecoration.need_money.ToString();

        txt_MoneyCount.text = dWCDecoration.tip_add.ToString();

        // For decoration_id 9, the tip_add value is labelled as income per minute. For every other
        // id, it is labelled as the recharge limit.
        if (decoration_id != 9)
        {
            txt_Promptreward.text = "充值上限:";
        }
        else
        {
            txt_Promptreward.text = "每分钟收益:";
        }

        GameEntry.ResourceModule.GetABAsset<Sprite>(ResourcesEnum.UIPath, $"UI_{dWCDecoration.icon_name}", (sprite) => 
        {
            img_Icon.sprite = sprite;
        });
    }

    private void BuyOk()
    {
        var dwcDataList = SystemManager.ArchiveSystem.DWCManagerStorage.DWCDecorationItemDataList;
        DWCDecorationItemData dwcData = dwcDataList.Find((t) => t.type == itemType);

        // The first purchase of a type creates its record with Unlockindex 0. Each later purchase
        // raises Unlockindex by one, so a type bought three times ends at 2.
        if (dwcData == null)
        {
            dwcData = new DWCDecorationItemData();
            dwcData.type = itemType;
            dwcData.Unlockindex = 0;
            dwcData.useIndex = 0;

            dwcDataList.Add(dwcData);
        }
        else
        {
            dwcData.Unlockindex = dwcData.Unlockindex + 1;
        }

        state = 1;
        SystemManager.ArchiveSystem.SaveDWCDecorationStorageArchive();
        UpdateUI();

        GameEntry.EventModule.Dispatch("UpdateDWCDecorationUI");
        // Buying equips at once: OnClickUse sets state 2, writes useIndex, saves again and closes
        // the panel, all before the progress reports below run.
        OnClickUse();
        SystemManager.GuideTaskSystem.UpdateDWCManagerData(GuideTaskEnum.Buy_Adornment, dWCDecorationItem.itemType, dWCDecorationItem.level);
        
        // Ids 10 through 15 also advance achievement 4, and every id except 9 advances achievement
        // 5.
        if (decoration_id == 10 || decoration_id == 11 || decoration_id == 12 || decoration_id == 13||decoration_id == 14 || decoration_id == 15
            )
        {
            SystemManager.TaskSystem.UpdateArchivementData(4, 1);
        }

        if (decoration_id != 9)
        {
            SystemManager.TaskSystem.UpdateArchivementData(5, 1);
        }

        SystemManager.UITipsSystem.RedAnim(dWCDecorationItem.give_money, btn_Buy.transform.position, null, true, 10);

        this.ClosePanel();
    }
}
