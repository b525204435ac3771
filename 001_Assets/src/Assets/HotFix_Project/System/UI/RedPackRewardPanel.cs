/*
 * Offers a red-pack reward behind a rewarded ad. The red button shows the ad, and in its callback
 * opens RedPackPanel with the stored amount, invokes success and closes. Either close button
 * invokes failure and closes. As in RedPackPanel, the top close button stays hidden after Show
 * until a timer task fires, and Hide deletes that task. InitData should run before any click,
 * since it supplies the amount, the title text and both callbacks.
 */
using System;
using Framework;
using UnityEngine;
using UnityEngine.UI;

public class RedPackRewardPanel : UIBase
{
    private Transform tran_Bg;
    private Button btn_Close;
    private float showTime = 2000;
    private int timeIndex = 0;
    private Button btn_CloseDown;
    private Button btn_Red;
    private Text txt_Title;

    private int money;
    /// <summary>
    /// Both callbacks are optional: they are invoked with ?., so leaving them null just skips the
    /// notification.
    /// </summary>
    private Action success;
    private Action failure;


    public override string UIName => "RedPackRewardPanel";
    public override void InitComponent()
    {
        tran_Bg = transform.Find("tran_Bg").GetComponent<Transform>();
        btn_Close = transform.Find("tran_Bg/Bg/btn_Close").GetComponent<Button>();
        btn_CloseDown = transform.Find("tran_Bg/Bg/btn_CloseDown").GetComponent<Button>();
        btn_Red = transform.Find("tran_Bg/Bg/btn_Red").GetComponent<Button>();
        txt_Title = transform.Find("tran_Bg/Bg/btn_Red/txt_Title").GetComponent<Text>();
    }

    public override void Start()
    {
        base.Start();
        OnClick(btn_Close,CloseBtn);
        OnClick(btn_CloseDown,CloseBtn);
        OnClick(btn_Red,OnClickRed);
    }

    public override void Show()
    {
        base.Show();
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
        GameEntry.TimeModule.DeleteTimeTask(timeIndex);
    }

    public void InitData(int _money, string txt, Action _success = null, Action _failure = null)
    {
        money = _money;
        txt_Title.text = txt;
        success = _success;
        failure = _failure;
    }
    
    private void OnClickRed()
    {
        ShowAdRewarded(() =>
        {
            // Opening the follow-up panel, and therefore invoking success, depends on the ad's
            // callback actually running.
            ShowPanel<RedPackPanel>(panel => 
            {
                (panel as RedPackPanel).InitData(money);
                // Success fires after the new panel has received its amount and before this panel
                // closes.
                success?.Invoke();
                ClosePanel();
            });
        });
    }
    
    private void CloseBtn()
    {
        // Closing with either button is treated as declining the reward.
        failure?.Invoke();
        ClosePanel();
    }
}
