/*
 * Builds the daily sign-in list once and keeps it current. Start creates one DailyClockInItem
 * under tran_Content for each key of SignConfig.SignDic and keeps each item in dailyClockInItems.
 * UpdateItemUI asks every kept item to redraw, both when the panel is shown and whenever
 * "UpdateDailyClockUI" is dispatched.
 */
using System.Collections.Generic;
using Framework;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 每日打卡面板：每个签到档位一个DailyClockInItem
/// </summary>
public class DailyClockInPanel : UIBase
{
    private Button btn_Close;
    private Transform tran_Content;

    /// <summary>
    /// Only items whose ShowItem callback has already run are listed here, so a refresh reaches
    /// just those items.
    /// </summary>
    private List<DailyClockInItem> dailyClockInItems = new List<DailyClockInItem>();

    public override string UIName => "DailyClockInPanel";

    public override void InitComponent()
    {
        btn_Close = transform.Find("tran_Bg/Bg/btn_Close").GetComponent<Button>();
        tran_Content = transform.Find("tran_Bg/Bg/Content/Scroll View/Viewport/tran_Content").GetComponent<Transform>();
    }

    public override void Start()
    {
        base.Start();
        OnClick(btn_Close, ClosePanel);
        GameEntry.EventModule.AddListener("UpdateDailyClockUI", UpdateItemUI);
        foreach (var item in SignConfig.SignDic)
        {
            ShowItem<DailyClockInItem>(tran_Content, tmp =>
            {
                DailyClockInItem dailyClockInItem = tmp as DailyClockInItem;
                dailyClockInItem.InitData(item.Key);
                dailyClockInItems.Add(dailyClockInItem);
            });
        }
    }

    public override void Show()
    {
        base.Show();
        UpdateItemUI();
    }

    private void UpdateItemUI()
    {
        for (int i = 0; i < dailyClockInItems.Count; i++)
        {
            dailyClockInItems[i].UpdateUI();
        }
    }
}
