/*
 * Shows the decoration chosen in the saved archive for the room slot named by ItemName. Awake
 * looks up the slot's configured decoration list and uses its first entry's isPrefab flag to pick
 * one of two display modes: swapping the SpriteRenderer's sprite, or spawning a pooled prefab as a
 * child. CreateItem clears the current look and applies the entry whose index the archive stores.
 * The UpdateDecorationItemInfo event reruns CreateItem when a slot changes, and GameConsoleArray
 * is notified after a prefab loads.
 */
using System;
using System.Linq;
using UnityEngine;
using Framework;
using System.Collections.Generic;

public class RoomItem : MonoBase
{
    public string ItemName = "";

    private bool isItemPrefab = false;

    private string projectName = "";

    private List<DWCDecorationItem> dwcDecorationItemList = new List<DWCDecorationItem>();

    private SpriteRenderer sr;
    
    private DWCManagerStorage managerStorage;
    
    private List<DWCDecorationItemData> dwcDecorationItemDataList;

    protected override void Awake()
    {
        base.Awake();
        sr = GetComponent<SpriteRenderer>();
        DWCManagerInfo dwcManagerInfo = SystemManager.DWCManagerSystem.DWCManagerInfo;
        if (dwcManagerInfo.dWCDecorations.ContainsKey(ItemName))
        {
            dwcDecorationItemList = dwcManagerInfo.dWCDecorations[ItemName];
        }
        
        // A slot with no configured decorations returns here before subscribing, so it never
        // responds to update events.
        if (dwcDecorationItemList == null || dwcDecorationItemList.Count == 0)
        {
            return;
        }

        isItemPrefab = dwcDecorationItemList[0].isPrefab;

        CreateItem(ItemName);
        
        GameEntry.EventModule.AddListener<string>(CmdEnum.UpdateDecorationItemInfo.ToString(),
            OnUpdateDecorationItemInfoEvent);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        GameEntry.EventModule.RemoveListener<string>(CmdEnum.UpdateDecorationItemInfo.ToString(),
            OnUpdateDecorationItemInfoEvent);
    }

    private void OnUpdateDecorationItemInfoEvent(string itemName)
    {
        CreateItem(itemName, () =>
        {
            // projectName is the name of the prefab just loaded. This callback fires only in
            // prefab mode, after the asset arrives.
            Framework.Singleton<GamingRoom>.Instance.GameConsoleArray.OnUpdateDecorationItemInfoEvent(projectName, itemName);
        });
    }

    private void EmptyItem()
    {
        if (!isItemPrefab)
        {
            sr.enabled = false;
        }
        else
        {
            // The child count is read once before the loop, and only active children are passed to
            // InitPool.
            int childCount = transform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                GameObject childItem = transform.GetChild(i).gameObject;
                if (childItem.activeSelf)
                {
                    GameEntry.PoolModule.InitPool(childItem);
                }
            }
        }
    }
    
    private void CreateItem(string typeName, Action callback = null)
    {
        // Every RoomItem receives each update event, so an item ignores any name other than its
        // own.
        if (!ItemName.Equals(typeName))
        {
            return;
        }

        EmptyItem();

        managerStorage = SystemManager.ArchiveSystem.DWCManagerStorage;
        dwcDecorationItemDataList = managerStorage.DWCDecorationItemDataList;

        DWCDecorationItemData useItem = dwcDecorationItemDataList.FirstOrDefault(a => a.type.Equals(ItemName));
        if (useItem == null)
        {
            return;
        }
        
        // A negative useIndex leaves the slot empty, because EmptyItem has already run.
        if (useItem.useIndex < 0)
        {
            return;
        }

        // useIndex indexes the configured list, so a value of 2 selects its third entry.
        DWCDecorationItem item = dwcDecorationItemList[useItem.useIndex];
        
        if (!isItemPrefab)
        {
            sr.enabled = true;
            GameEntry.ResourceModule.GetABAsset<Sprite>(ResourcesEnum.IconUI, item.icon_name,(sprite) =>
            {
                sr.sprite = sprite;
            });
        }
        else
        {
            GameEntry.ResourceModule.GetABAsset<GameObject>(ResourcesEnum.GameUI, item.icon_name, (go) =>
            {
                projectName = go.name;
                GameEntry.PoolModule.GetPool(go, transform);

                callback?.Invoke();
            });
        }
    }
}
