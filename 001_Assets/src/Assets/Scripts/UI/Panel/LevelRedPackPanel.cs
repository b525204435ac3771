/*
 * Lists one LevelRedPackItem per entry in LevelRedPackSystem.levelRedPackDatas. It refreshes them
 * all whenever the UpdateLevelRedPackUI event is dispatched. Start registers the listener, creates
 * the items and then refreshes once.
 */
using UnityEngine;
using Framework;
using UnityEngine.UI;
using System.Collections.Generic;

public class LevelRedPackPanel : UIBase
{
    public override string UIName
    {
        get
        {
            return "LevelRedPackPanel";
        }
    }
    private Transform tran_Bg;
    private Button btn_Close;
    private Text txt_Title;
    private Text txt_DayCountHead;
    private Transform tran_Content;
    /// <summary>
    /// Holds the items in creation order, and UpdateLevelItemUI walks only this list.
    /// </summary>
    private List<LevelRedPackItem> levelRedPackItems = new List<LevelRedPackItem>();
    public override void InitComponent()
    {
        tran_Bg = transform.Find("tran_Bg").GetComponent<Transform>();
        btn_Close = transform.Find("tran_Bg/Bg/btn_Close").GetComponent<Button>();
        txt_Title = transform.Find("tran_Bg/Bg/TitleImg/txt_Title").GetComponent<Text>();
        txt_DayCountHead = transform.Find("tran_Bg/Bg/TopBg/Partent/txt_DayCountHead").GetComponent<Text>();
        tran_Content = transform.Find("tran_Bg/Bg/Content/Scroll View/Viewport/tran_Content").GetComponent<Transform>();
    }

    public override void Show()
    {
        base.Show();
    }
    public override void Start()
    {
        base.Start();
        GameEntry.EventModule.AddListener("UpdateLevelRedPackUI", UpdateLevelItemUI);
        OnClick(btn_Close, ClosePanel);
        InitLevelItem();
        UpdateLevelItemUI();

    }
    /// <summary>
    /// 创建等级红包条目
    /// </summary>
    private void InitLevelItem()
    {
        LevelRedPackSystem levelRedPackSystem = SystemManager.LevelRedPackSystem;
        for (int i = 0; i < levelRedPackSystem.levelRedPackDatas.Count; i++)
        {
            // A per-iteration copy is needed. Otherwise the lambda captures the single loop
            // variable i, which equals Count by the time a deferred callback runs and would index
            // out of range.
            var index = i;
            ShowItem<LevelRedPackItem>(tran_Content, item =>
            {
                LevelRedPackItem _item = item as LevelRedPackItem;
                _item.Init(levelRedPackSystem.levelRedPackDatas[index].Level);
                levelRedPackItems.Add(_item);
            });
        }
    }

    private void UpdateLevelItemUI()
    {

        for (int i = 0; i < levelRedPackItems.Count; i++)
        {
            // Each item redraws itself from its own level. Items whose ShowItem callback has not
            // run yet are not in the list, so they are skipped.
            levelRedPackItems[i].UpdateUI();
        }
    }

}
