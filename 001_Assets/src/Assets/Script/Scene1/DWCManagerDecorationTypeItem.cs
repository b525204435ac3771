/*
 * Shows one decoration type as a titled row of DecorationItem children and sets each child's lock,
 * buy and use state from the saved record for that type. Init must run first: it stores the data,
 * spawns the children and then refreshes them. The row listens for the "UpdateDWCDecorationUI"
 * event only while enabled, so it refreshes whenever that event is raised.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Framework;

public class DWCManagerDecorationTypeItem : UIBase
{
    #region UI的组件
    #endregion

    #region 类
    public override string UIName { get => "DWCManagerDecorationTypeItem"; }

    private List<DWCDecorationItem> infoList;
    private List<DecorationItem> AllDecortionItem;
    private string itemType;

    private Text txt_name;
    private Transform tran_Content;
    #endregion

    #region 函数

    public override void InitComponent()
    {
        txt_name = transform.Find("Bg/TitleBg/txt_name").GetComponent<Text>();
        tran_Content = transform.Find("Bg/Scroll View/Viewport/tran_Content").GetComponent<Transform>();
    }
    public override void OnEnable()
    {
        base.OnEnable();
        GameEntry.EventModule.AddListener("UpdateDWCDecorationUI", UpdateItemState);
    }
    public override void OnDisable()
    {
        base.OnDisable();
        GameEntry.EventModule.RemoveListener("UpdateDWCDecorationUI", UpdateItemState);
    }

    private void LoadDecorationItem()
    {
        for(int i =0; i < infoList.Count; i++)
        {
            // The for-loop variable is shared across iterations, so a copy is taken. The callback
            // then gets this child's own index.
            var tmpIndex = i;
            ShowItem<DecorationItem>(tran_Content, item =>
            {
                var tmpItem = item as DecorationItem;
                tmpItem.init(infoList[tmpIndex], tmpIndex);
                // The list is created inside the callback, so UpdateItemState does nothing until
                // at least one child has been spawned.
                if (AllDecortionItem == null)
                {
                    AllDecortionItem = new List<DecorationItem>();
                }
                AllDecortionItem.Add(tmpItem);
            });
        }
    }
    public void Init(string type,List<DWCDecorationItem> decorationItems)
    {
        txt_name.text = type;
        infoList = decorationItems;
        itemType = type;
        LoadDecorationItem();
        UpdateItemState();
    }

    /// <summary>
    /// 更新子物体的状态
    /// </summary>
    public void UpdateItemState()
    {
        // Only children whose itemIndex is at or below Unlockindex show as unlocked. The one just
        // after it can be bought, the rest stay locked, and the child matching useIndex is also
        // marked in use. Example: Unlockindex 2 and useIndex 1 give children 0 to 2 unlocked, 3
        // buyable, 4 and up locked, and child 1 in use.
        if (AllDecortionItem == null || infoList == null)
        {
            return;
        }
        var findData = SystemManager.ArchiveSystem.DWCManagerStorage.DWCDecorationItemDataList.Find(t => t.type == itemType);
        if (findData != null)
        {
            var lockIndex = findData.Unlockindex;
            var useIndex = findData.useIndex;
            for(int i=0; i < AllDecortionItem.Count; i++)
            {
                if(AllDecortionItem[i].itemIndex < (lockIndex+1))
                {
                    AllDecortionItem[i].ShowUnLock();
                }else if (AllDecortionItem[i].itemIndex == (lockIndex+1))
                {
                    AllDecortionItem[i].ShowBuy();
                }
                else
                {
                    AllDecortionItem[i].NoUnlock();
                }
                if(AllDecortionItem[i].itemIndex == useIndex)
                {
                    AllDecortionItem[i].ShowUse();
                }
            }
        }
        else
        {
            // With no saved record, every child is locked and the first one is offered for
            // purchase. This needs at least one child.
            for (int i = 0; i < AllDecortionItem.Count; i++)
            {
                AllDecortionItem[i].NoUnlock();
            }
            AllDecortionItem[0].ShowBuy();
        }
    }

    /// <summary>
    /// Returns true as soon as any child reports a red dot.
    /// </summary>
    public bool IsShowRed()
    {
        for(int i = 0; i < AllDecortionItem.Count; i++)
        {
            if (AllDecortionItem[i].GetRedState())
            {
                return true;
            }
        }
        return false;
    }
    #endregion
}
