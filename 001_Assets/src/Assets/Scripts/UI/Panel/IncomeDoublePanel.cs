/*
 * Offers a rewarded video that turns on a time-limited doubling of money collected from guests,
 * within a daily count kept by CustomerSystem. Start wires the buttons, caches the system and
 * writes the prompt and the remaining count. The receive button checks the count, plays the ad and
 * applies the buff in the ad callback.
 */
using UnityEngine;
using Framework;
using UnityEngine.UI;


public class IncomeDoublePanel : UIBase
{
    public override string UIName
    {
        get
        {
            return "IncomeDoublePanel";
        }
    }
    private Transform tran_Bg;
    private Text txt_Prompt;
    private Button btn_Receive;
    private Button btn_Close;
    private Text txt_UseCount;
    private CustomerSystem customerSystem;

    public override void InitComponent()
    {
        tran_Bg = transform.Find("tran_Bg").GetComponent<Transform>();
        txt_Prompt = transform.Find("tran_Bg/Bg/txt_Prompt").GetComponent<Text>();
        btn_Receive = transform.Find("tran_Bg/Bg/btn_Receive").GetComponent<Button>();
        btn_Close = transform.Find("tran_Bg/Bg/btn_Close").GetComponent<Button>();
        txt_UseCount = transform.Find("tran_Bg/Bg/UseCountBg/txt_UseCount").GetComponent<Text>();
    }

    public override void Show()
    {
        base.Show();
    }

    public override void Start()
    {
        base.Start();
        OnClick(btn_Close, ClosePanel);
        OnClick(btn_Receive, OnClickReceive);
        customerSystem = SystemManager.CustomerSystem;

        ShowUI();
    }
    private void ShowUI()
    {
        // The config value is divided by 60 with integer division, so 1800 shows 30 minutes and 90
        // shows 1.
        int _time = SystemString.GetSystem("Videoletprofitdoubletime").Item1 / 60;
        txt_Prompt.text = string.Format("{0}分钟内收取客人金钱收益翻倍", _time);
        txt_UseCount.text = string.Format("今日剩余{0}次", customerSystem.GetVideoletprofitdoubleCount());
    }
    private void OnClickReceive()
    {
        // When zero or fewer uses remain, the method stops here with a tip, before any ad is
        // requested.
        if (customerSystem.GetVideoletprofitdoubleCount() <= 0)
        {
            SystemManager.UITipsSystem.ShowTips("今日次数已达上限", true);
            return;
        }
        ShowAdRewarded(() =>
        {
            //看完视频回调开启金币buff翻倍
            customerSystem.SetVideoletprofitdouble();
            // The count is read again after SetVideoletprofitdouble, so the text reflects the use
            // just spent.
            txt_UseCount.text = string.Format("今日剩余{0}次", customerSystem.GetVideoletprofitdoubleCount());

            SystemManager.GuideTaskSystem.UpdateDWCManagerData(GuideTaskEnum.DoubleReward, -1, -1);

            ClosePanel();
        }, null, 1);
    }

}
