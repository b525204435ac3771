/*
 * Shows a scrolling list of withdrawal records held by the server module's WithdrawRedServer. Each
 * Show fetches that service, creates list items only for records beyond those already built,
 * refreshes every item, and shows a tips message when the list is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Framework;

public class WithdrawalsRecordPanel : UIBase
{
    public override string UIName => "WithdrawalsRecordPanel";

    private Button btn_bg;
    private Button btn_Close;
    private Transform tran_Content;

    private WithdrawRedServer withdrawRedServer;
    private List<WithdrawalsRecordItem> withdrawalsRecordItems;

    public override void InitComponent()
    {
        btn_bg = transform.Find("Mask/Bg/Scroll View/Viewport/Content/btn_bg").GetComponent<Button>();
        btn_Close = transform.Find("Mask/Bg/Scroll View/Viewport/Content/btn_bg/btn_Close").GetComponent<Button>();
        tran_Content = transform.Find("Mask/Bg/Scroll View/Viewport/Content/Content/Scroll View/Viewport/tran_Content").GetComponent<Transform>();
    }

    public override void Show()
    {
        base.Show();
        withdrawRedServer = MainEntry.ServerModule.WithdrawRedServer;
        InitWithdrawals();
    }

    public override void Start()
    {
        base.Start();
        OnClick(btn_Close, ClosePanel);
    }

    private void InitWithdrawals()
    {
        if ( withdrawalsRecordItems == null)
        {
            withdrawalsRecordItems = new List<WithdrawalsRecordItem>();
        }
        // The loop starts at the current item count, so reopening the panel keeps earlier items
        // and adds items only for new records. For example, with 3 items and 5 records, it creates
        // two more items.
        for (int i = withdrawalsRecordItems.Count; i < withdrawRedServer.WithDrawRecordDatas.Count; i++)
        {
            ShowItem<WithdrawalsRecordItem>(tran_Content, (item) =>
            {
                WithdrawalsRecordItem withdrawalsRecordItem = item as WithdrawalsRecordItem;
                withdrawalsRecordItem.id = i;
                withdrawalsRecordItems.Add(withdrawalsRecordItem);
            });
        }
        // Every item is refreshed here, old and new, so reused items also update.
        UpdateItemUI();

        // This counts items rather than records, so the tip appears only when the panel has never
        // held any record.
        if (withdrawalsRecordItems.Count == 0)
        {
            SystemManager.UITipsSystem.ShowTips("暂无提现记录", true);
        }
    }

    private void UpdateItemUI()
    {
        for (int i = 0; i < withdrawalsRecordItems.Count; i++)
        {
            withdrawalsRecordItems[i].UpdateUI();
        }
    }

}
