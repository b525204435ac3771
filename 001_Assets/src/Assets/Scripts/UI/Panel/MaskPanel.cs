/*
 * Top-layer mask that hides itself after a delay set in config and cancels that timer when hidden.
 */
using UnityEngine;
using Framework;
using UnityEngine.UI;

public class MaskPanel : UIBase
{
    public override string UIName
    {
        get
        {
            return "MaskPanel";
        }
    }
    private Transform tran_Vessel;

    public override void InitComponent()
    {
        tran_Vessel = transform.Find("tran_Vessel").GetComponent<Transform>();
    }



    public override UILayerEnum UILayerEnum => UILayerEnum.TopLayer;

    private int timeId;
    public override void Show()
    {
        base.Show();
        // The delay in seconds is the product of the two RecheckTimes values, e.g. 3 and 5 give 15
        // s, passed as 15000 ms for a single run.
        int _time = SystemString.GetSystem("RecheckTimes").Item1 * SystemString.GetSystem("RecheckTimes").Item2;

        timeId = GameEntry.TimeModule.AddTimeTask(tid =>
       {
           timeId = tid;
           HidePanel(this);
       }, _time * 1000, PETimeUnit.Millisecond, 1);
    }
    
    public override void Hide()
    {
        base.Hide();
        // Deleting the task on Hide stops a pending timer from hiding the panel again after an
        // earlier close.
        GameEntry.TimeModule.DeleteTimeTask(timeId);
    }

}
