/*
 * Middle-layer container that spawns CustomerItem views under tran_Vessel and hands each one to
 * the caller's callback, which may be null.
 */
using Framework;
using System;
using UnityEngine;
public class VesselPanel : UIBase
{

    public override string UIName => "VesselPanel";

    #region 组件

    Transform tran_Vessel;
    #endregion
    public override UILayerEnum UILayerEnum => UILayerEnum.MIDDLE;

    public override void InitComponent()
    {
        tran_Vessel = transform.Find("tran_Vessel").GetComponent<Transform>();
    }

    public override void Show()
    {
        base.Show();
    }

    public void AddCustomerItem(Action<CustomerItem> callback)
    {
        ShowItem<CustomerItem>(tran_Vessel, (item) =>
        {
            // The as-cast gives null if ShowItem delivers something other than a CustomerItem.
            callback?.Invoke(item as CustomerItem);
        });
    }
}
