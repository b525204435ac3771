/*
 * Shows expressions above customers on the MIDDLE layer: each ShowExpression call asks ShowItem
 * for an ExpressionItem under tran_Vessel and passes it the target transform and the completion
 * callback.
 */
using System;
using Framework;
using UnityEngine;

/// <summary>
/// 表情器皿面板：顾客头顶的表情
/// </summary>
public class ExpressionVesselPanel : UIBase
{
    private Transform tran_Vessel;

    public override string UIName => "ExpressionVesselPanel";

    public override UILayerEnum UILayerEnum => UILayerEnum.MIDDLE;

    public override void InitComponent()
    {
        tran_Vessel = transform.Find("tran_Vessel").GetComponent<Transform>();
    }

    public void ShowExpression(Transform tran, Action callback)
    {
        ShowItem<ExpressionItem>(tran_Vessel, item =>
        {
            (item as ExpressionItem).ShowExpression(tran, callback);
        });
    }
}
