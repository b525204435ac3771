/*
 * Shows a red-pack amount, keeps the top close button hidden until a timer task fires, and plays a
 * red-pack animation before closing. InitData must be called first, because the displayed text and
 * the animated amount both come from it.
 */
using Framework;
using UnityEngine;
using UnityEngine.UI;

public class RedPackPanel : UIBase
{
    private Transform tran_Bg;
    private Button btn_Close;
    private Text txt_Title;
    private Text txt_RedCount;
    private int timeIndex = 0;
    /// <summary>
    /// This is the delay passed to the time module before btn_Close reappears, in whatever unit
    /// AddTimeTask uses.
    /// </summary>
    private float showTime = 2000;
    private int money;
    private Button btn_CloseDown;
    public override string UIName => "RedPackPanel";
    public override void InitComponent()
    {
        tran_Bg = transform.Find("tran_Bg").GetComponent<Transform>();
        btn_Close = transform.Find("tran_Bg/Bg/btn_Close").GetComponent<Button>();
        txt_Title = transform.Find("tran_Bg/Bg/TitleImg/txt_Title").GetComponent<Text>();
        txt_RedCount = transform.Find("tran_Bg/Bg/txt_RedCount").GetComponent<Text>();
        btn_CloseDown = transform.Find("tran_Bg/Bg/btn_CloseDown").GetComponent<Button>();
    }

    public override void Start()
    {
        base.Start();
        OnClick(btn_Close,OnClickRed);
        OnClick(btn_CloseDown,OnClickRed);
    }

    public override void Show()
    {
        base.Show();
        // The top close button is hidden again on every Show, so it only becomes available after
        // the delay, even when the panel is reused.
        btn_Close.gameObject.SetActive(false);
        timeIndex = GameEntry.TimeModule.AddTimeTask(tid =>
        {
            timeIndex = tid;
            btn_Close.gameObject.SetActive(true);
        },showTime);
    }

    public override void Hide()
    {
        base.Hide();
        // Removing the pending task stops a hidden panel from re-enabling its close button later.
        GameEntry.TimeModule.DeleteTimeTask(timeIndex);
    }

    public void InitData(int _money)
    {
        money = _money;
        txt_RedCount.text = "红包券" + _money;
    }
    
    private void OnClickRed()
    {
        // Both close buttons lead here. The stored amount is animated from the lower button's
        // position, and the panel closes only in the animation's completion callback.
        SystemManager.UITipsSystem.RedAnim(money, btn_CloseDown.transform.position,() =>
        {
            ClosePanel();
        }, true);
    }
}
