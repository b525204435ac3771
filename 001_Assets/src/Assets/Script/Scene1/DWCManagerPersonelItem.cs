/*
 * Builds the staff tab of the manager screen. It creates one PersonelItem for each personnel entry
 * and sets each item's buy, upgrade or max-level state from the saved role records. Start builds
 * the items and then refreshes them. While the tab is enabled, the "UpdateDWCRoleUI" event
 * refreshes them again. A role with no save record gets a level-1 record, which is unlocked only
 * when its name matches config entry 3.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Framework;
using System.Collections.Generic;

public class DWCManagerPersonelItem : UIBase
{
    #region UI的组件
    #endregion
    #region 类
    public override string UIName { get => "DWCManagerPersonelItem"; }
    private Transform tran_Bg;
    private DWCManagerInfo managerInfo;
    private DWCManagerStorage saveInfo;
    #endregion

    #region 函数

    public override void InitComponent()
    {
        tran_Bg = transform.Find("tran_Bg").GetComponent<Transform>();
    }

    public override void Awake()
    {
        base.Awake();
    }
    public override void Start()
    {
        base.Start();
        managerInfo = SystemManager.DWCManagerSystem.DWCManagerInfo;
        saveInfo = SystemManager.ArchiveSystem.DWCManagerStorage;
        LoadWaiterItem();
        UpdateWaiterItem();
    }

    public override void OnEnable()
    {
        base.OnEnable();
        GameEntry.EventModule.AddListener("UpdateDWCRoleUI", UpdateWaiterItem);
    }

    public override void OnDisable()
    {
        base.OnDisable();
        GameEntry.EventModule.RemoveListener("UpdateDWCRoleUI", UpdateWaiterItem);
    }

    public override void Show()
    {
        base.Show();
    }
    private List<PersonelItem> RoleItemList;
    private void LoadWaiterItem()
    {
        var personnelList = managerInfo.dWCPersonnels;
        for(int i  =0; i < personnelList.Count; i++)
        {
            // Taken per iteration, so each spawn callback sees its own personnel entry.
            var roleItem = personnelList[i];
            ShowItem<PersonelItem>(tran_Bg, item =>
            {
                var tmpItem = item as PersonelItem;
                if (RoleItemList == null)
                {
                    RoleItemList = new List<PersonelItem>();
                }
                RoleItemList.Add(tmpItem);
                // Save records are matched by the Chinese_name field, so two entries with the same
                // name share one record.
                var findData = saveInfo.DwcRoleSaveDataList.Find(t => t.RoleName == roleItem.Chinese_name);
                if (findData == null)
                {
                    findData = new DWCRoleSaveData();
                    findData.RoleLevel = 1;
                    findData.RoleName = roleItem.Chinese_name;
                    findData.IsUnlock = false;
                    var newPlayerData = NewDataConfig.Get(3);
                    if(roleItem.Chinese_name == newPlayerData.DataName)
                    {
                        findData.IsUnlock = true;
                    }
                    // The record is added to storage in memory only. No archive save is called
                    // here.
                    saveInfo.DwcRoleSaveDataList.Add(findData);
                }
                tmpItem.Init(roleItem);
             });
        }
    }

    /// <summary>
    /// Returns early until at least one item has been spawned.
    /// </summary>
    public void UpdateWaiterItem()
    {
        if(RoleItemList == null )
        {
            return;
        }
        var savedatalist = saveInfo.DwcRoleSaveDataList;
        for(int i = 0; i < RoleItemList.Count; i++)
        {
            var findData = savedatalist.Find(t => t.RoleName == RoleItemList[i].RoleName);
            if(findData != null)
            {
                if (!findData.IsUnlock)
                {
                    // Locked roles show the purchase state.
                    RoleItemList[i].ShowBuyOk();
                }
                else if(findData.RoleLevel == managerInfo.dWCPersonnels[0].RoleBuff.Count)
                {
                    RoleItemList[i].ShowMaxLevel();
                }
                else
                {
                    RoleItemList[i].ShowUpLevel();
                }
                // Items with no matching save record are skipped and get no state or UI refresh.
                RoleItemList[i].UpdateUI();
            }

        }
    }

    /// <summary>
    /// 餐厅管理界面 人员中心是否显示红点
    /// </summary>
    /// <returns></returns>
    public bool IsShowRedState()
    {
        // Returns true at the first item whose IsRedState is set, and false otherwise.
        for(int i =0;i < RoleItemList.Count; i++)
        {
            if (RoleItemList[i].IsRedState)
            {
                return RoleItemList[i].IsRedState;
            }
        }
        return false;
    }

    #endregion
}
