/*
 * Builds the games tab of the manager screen. It creates one GameItem for each game key and sets
 * each item's unlock, level-up and buy state from the saved game records. Start builds the items
 * and then refreshes them. While the tab is enabled, the "UpdateDWCGameUI" event triggers the
 * refresh again. A game with no save record gets a new level-1 record, which is unlocked only for
 * the game named in config entry 2.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Framework;
using System.Collections.Generic;

public class DWCManagerGameItem : UIBase
{
    #region UI的组件
    #endregion

    #region 类
    public override string UIName { get => "DWCManagerGameItem"; }
    private Transform tran_Bg;

    private Transform tran_Content;

    private DWCManagerInfo managerInfo;
    private DWCManagerStorage saveInfo;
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
        LoadGameItem();
        UpdateItemState();
    }

    public override void OnEnable()
    {
        base.OnEnable();
        GameEntry.EventModule.AddListener("UpdateDWCGameUI", UpdateItemState);
    }

    public override void OnDisable()
    {
        base.OnDisable();
        GameEntry.EventModule.RemoveListener("UpdateDWCGameUI", UpdateItemState);
    }
    public override void Show()
    {
        base.Show();
    }

    private List<GameItem> gameItems;

    private void LoadGameItem()
    {
        var  DWCgameItemDic = managerInfo.dwcGameItems;
        // Counts the keys in enumeration order. That position is stored as GameIndex in new save
        // records.
        int tmpIndex = 0;
        foreach(var tmpKey in DWCgameItemDic.Keys)
        {
            var curList = DWCgameItemDic[tmpKey];
            // A copy is made for each key, so the callback stores this key's position even if it
            // runs after the counter has moved on.
            int _tmpIndex = tmpIndex;
            ShowItem<GameItem>(tran_Content, item =>
            {
                var tmpItem = item as GameItem;
                if (gameItems == null)
                {
                    gameItems = new List<GameItem>();
                }
                gameItems.Add(tmpItem);
                var findData = saveInfo.DwcGameSaveDataList.Find(t => t.GameName == tmpKey);
                DWCGameItem curData = null;
                if (findData != null)
                {
                    // Picks the level data that matches the saved level. curData stays null when
                    // no entry has that level.
                    curData = curList.Find(t => t.level == findData.GameLevel);
                }
                else
                {
                    var newPlayerData = NewDataConfig.Get(2);
                    findData = new DwcGameItemSaveData();
                    findData.GameName = tmpKey;
                    findData.GameLevel = 1;
                    findData.IsUnlock = false;
                    findData.GameIndex = _tmpIndex;
                    if(newPlayerData.DataName == tmpKey)
                    {
                        findData.IsUnlock = true;
                    }
                    curData = curList.Find(t => t.level == findData.GameLevel);
                    // The new record is added to the in-memory storage list. No archive save call
                    // is made here.
                    saveInfo.DwcGameSaveDataList.Add(findData);
                }
                tmpItem.Init(curData);
            });
            tmpIndex++;


        }
    }

    /// <summary>
    /// An unlocked game shows as unlocked, then as bought when above level 1 or as upgradable at
    /// level 1. Locked games and games with no record show as locked.
    /// </summary>
    public void UpdateItemState()
    {
        if (gameItems == null)
        {
            return;
        }
        var storage = SystemManager.ArchiveSystem.DWCManagerStorage;
        for(int i  = 0; i < gameItems.Count; i++)
        {
            var findData = storage.DwcGameSaveDataList.Find(t => t.GameName == gameItems[i].gameName);
            if(findData != null)
            {
                if (findData.IsUnlock)
                {
                    gameItems[i].ShowUnLock();
                    if(findData.GameLevel > 1)
                    {
                        gameItems[i].ShowBuyOk();
                    }
                    else
                    {
                        gameItems[i].ShowLevelUp();
                    }
                }
                else
                {
                    gameItems[i].ShowNoUnLock();
                }
            }
            else
            {
                gameItems[i].ShowNoUnLock();
            }
        }
        // FindLast uses save-list order. The item after the last unlocked record is offered for
        // purchase. Example: records at GameIndex 0 and 1 are unlocked, so gameItems[2] shows
        // unlocked and buyable. This uses GameIndex as an index into gameItems, so it relies on
        // items being added in key order.
        var lastUnlockedData = storage.DwcGameSaveDataList.FindLast(t => t.IsUnlock);
        if(lastUnlockedData != null)
        {
            var tmpIndex = lastUnlockedData.GameIndex + 1;
            if(tmpIndex < gameItems.Count)
            {
                gameItems[tmpIndex].ShowUnLock();
                gameItems[tmpIndex].ShowBuy();
            }
        }
    }

    /// <summary>
    /// 餐厅管理书籍界面是否显示红点提示
    /// </summary>
    /// <returns></returns>
    public bool IsShowRedState()
    {
        // Returns true at the first item with a red dot, and false otherwise.
        for (int i = 0; i < gameItems.Count; i++)
        {
            if (gameItems[i].GetRedState())
            {
                return gameItems[i].GetRedState();
            }
        }
        return false;
    }
    #endregion
}
