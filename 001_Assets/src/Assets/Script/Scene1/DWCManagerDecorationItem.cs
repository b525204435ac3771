/*
 * Builds the decoration tab of the manager screen. Start reads the shared manager data and save
 * storage, then creates one DWCManagerDecorationTypeItem row for each decoration type. For a type
 * with no save record, a default record is created only when the type is named in config entry 1.
 * IsShowItemRed and UpdateRed pass red-dot queries and refreshes down to the rows that have been
 * created.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Framework;

public class DWCManagerDecorationItem : UIBase
{
    #region UI的组件
    #endregion

    #region 类
    public override string UIName { get => "DWCManagerDecorationItem"; }

    private DWCManagerInfo managerInfo;
    private DWCManagerStorage saveInfo;
    private Transform tran_Bg;
    private Transform tran_Content;
    #endregion

    #region 函数

    public override void InitComponent()
    {
        tran_Bg = transform.Find("tran_Bg").GetComponent<Transform>();
        tran_Content = transform.Find("tran_Bg/Scroll View/Viewport/tran_Content").GetComponent<Transform>();

    }

    public override void Start()
    {
        base.Start();
        managerInfo = SystemManager.DWCManagerSystem.DWCManagerInfo;
        saveInfo = SystemManager.ArchiveSystem.DWCManagerStorage;
        LoadDecorationItem();
    }

    public override void Show()
    {
        base.Show();
    }

    private List<DWCManagerDecorationTypeItem> items;

    private void LoadDecorationItem()
    {
        // The keys of this dictionary decide how many rows are made and in what order. Each value
        // is passed to its row.
        var decItemInfo = managerInfo.dWCDecorations;
        if (items == null)
        {
            items = new List<DWCManagerDecorationTypeItem>();
        }

        foreach(var decorationType in decItemInfo.Keys)
        {
            // Rows are added to items inside the spawn callback, so items holds only the rows
            // whose callback has run.
            ShowItem<DWCManagerDecorationTypeItem>(tran_Content, item =>
            {
                var tmpItem = item as DWCManagerDecorationTypeItem;
                var findData = saveInfo.DWCDecorationItemDataList.Find(t => t.type == decorationType);
                if(findData == null)
                {
                    // The config entry holds a comma-separated list of type names, such as "A,B".
                    // Only an exact match creates a record with nothing unlocked or in use, and
                    // that record is saved at once. A type that is not listed keeps no record, and
                    // its row still initialises.
                    foreach(var tmpStr in NewDataConfig.Get(1).DataName.Split(','))
                    {
                        if(tmpStr == decorationType)
                        {
                            findData = new DWCDecorationItemData();
                            findData.type = decorationType;
                            findData.useIndex = 0;
                            findData.Unlockindex = 0;
                            saveInfo.DWCDecorationItemDataList.Add(findData);
                            SystemManager.ArchiveSystem.SaveDWCDecorationStorageArchive();
                        }
                    }
                }
                tmpItem.Init(decorationType, decItemInfo[decorationType]);
                items.Add(tmpItem);
            });


        }
    }

    /// <summary>
    /// Returns true at the first row reporting a red dot. Returns false when no row does or the
    /// list is empty.
    /// </summary>
    public bool IsShowItemRed()
    {
        for(int i =0; i < items.Count; i++)
        {
            if (items[i].IsShowRed())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns early when the rows have not been built yet, which is the case before Start has run.
    /// </summary>
    public void UpdateRed()
    {
        if (items == null)
        {
            return;
        }
        for(int i =0; i < items.Count; i++)
        {
            items[i].UpdateItemState();
        }
    }
    #endregion
}
