/*
 * Repair prompt whose repair button shows a rewarded ad and, when the ad completes, runs the
 * action given to SetRepairAction and then closes. The close button only closes and never runs the
 * action.
 */
using System;
using Framework;
using UnityEngine;
using UnityEngine.UI;

public class RepairPanel : UIBase
{
    private Transform tran_Bg;
    private Button btn_Close;
    private Button btn_Repair;

    private Action callback;
    
    public override string UIName => "RepairPanel";
    public override void InitComponent()
    {
        tran_Bg = transform.Find("tran_Bg").GetComponent<Transform>();
        btn_Close = transform.Find("tran_Bg/Bg/btn_Close").GetComponent<Button>();
        btn_Repair = transform.Find("tran_Bg/Bg/btn_Repair").GetComponent<Button>();
    }

    public override void Start()
    {
        base.Start();
        OnClick(btn_Repair,OnRepairClick);
        OnClick(btn_Close,ClosePanel);
    }

    public override void Show()
    {
        base.Show();
    }
    
    public void SetRepairAction(Action callback)
    {
        this.callback = callback;
    }


    private void OnRepairClick()
    {
        ShowAdRewarded(() =>
        {
            // The action runs before ClosePanel, and only if the ad completion callback fires.
            callback?.Invoke();
            ClosePanel();
        });
    }
}
