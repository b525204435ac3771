/*
 * Shows a check-in vessel panel with the running day count, then hands off to StartBusinessPanel
 * after a delay. InitComponent caches the vessel and day-text references, and Show fills the text
 * and schedules the timed handoff, which also destroys this panel.
 */
using DG.Tweening;
using Framework;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
/// <summary>
/// 功能：签到器皿面板
/// 时间：2021年10月14日15:33:36
/// </summary>
public class CalendarVesselPanel : UIBase
{
    #region 组件
    private Transform tran_Vessel;
    private Text txt_DayTxt;

    #endregion
    #region 参数
    /// <summary>
    /// Delay passed to AddTimeTask before the handoff, in whatever unit that method uses.
    /// </summary>
    private float showTime = 2000;//播放特效持续时间
    #endregion

    #region 周期函数
    public override string UIName { get { return "CalendarVesselPanel"; } }
    public override void InitComponent()
    {
        tran_Vessel = this.transform.Find("Bg/tran_Vessel").GetComponent<Transform>();
        txt_DayTxt = this.transform.Find("Bg/tran_Vessel/txt_DayTxt").GetComponent<Text>();
    }
    public override void Show()
    {
        base.Show();

        InitUI();
        // Each Show call queues its own handoff, so showing this panel twice schedules two.
        GameEntry.TimeModule.AddTimeTask(tid =>
        {
            ShowPanel<StartBusinessPanel>();
            GameEntry.UIModule.Destroy(this);
        }, showTime);
    }
    #endregion
    #region 功能函数
    /// <summary>
    /// 初始化UI
    /// </summary>
    void InitUI()
    {
        // Takes the cumulative check-in count from the calendar system, so a count of 3 displays
        // "第3天".
        txt_DayTxt.text = string.Format("第{0}天", SystemManager.CalendarVesselSystem.calendarInfo.GrandTotalCount);
    }
    #endregion
}
