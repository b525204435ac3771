/*
 * Opening-day bonus panel. Start calls Init once, which reads two minute values from
 * "OpenShopReward1" and a customer count from "OpenShopReward2" and displays them. Receiving, with
 * no ad involved, brings in that many customers and starts the double-profit and auto-service
 * timers, converting minutes to seconds. Then the panel closes. The values are not reloaded on
 * later Show calls.
 */
using Framework;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 开始营业 福利界面
/// </summary>
public class StartBusinessPanel : UIBase
{
    public override string UIName => "StartBusinessPanel";

    private Transform tran_Bg;
    private Button btn_Close;
    private Text txt_Title;
    private Text txt_Reward1;
    private Text txt_Reward2;
    private Text txt_Reward3;
    private Button btn_Receive;

    /// <summary>
    /// Item1 is minutes of double profit and Item2 is minutes of auto service.
    /// </summary>
    private (int, int) time = (0,0);
    private int count;

    public override void InitComponent()
    {
        tran_Bg = transform.Find("tran_Bg").GetComponent<Transform>();
        btn_Close = transform.Find("tran_Bg/Bg/btn_Close").GetComponent<Button>();
        txt_Title = transform.Find("tran_Bg/Bg/TitleImg/txt_Title").GetComponent<Text>();
        txt_Reward1 = transform.Find("tran_Bg/Bg/Bottom/Reward1/txt_Reward1").GetComponent<Text>();
        txt_Reward2 = transform.Find("tran_Bg/Bg/Bottom/Reward2/txt_Reward2").GetComponent<Text>();
        txt_Reward3 = transform.Find("tran_Bg/Bg/Bottom/Reward3/txt_Reward3").GetComponent<Text>();
        btn_Receive = transform.Find("tran_Bg/Bg/Bottom/btn_Receive").GetComponent<Button>();
    }

    public override void Show()
    {
        base.Show();
    }

    public override void Start()
    {
        base.Start();
        Init();
        OnClick(btn_Close, ClosePanel);
        OnClick(btn_Receive, OnClickReceive);
    }

    private void Init()
    {
        time = SystemString.GetSystem("OpenShopReward1");
        count = SystemString.GetSystem("OpenShopReward2").Item1;

        txt_Reward1.text = time.Item1 + "分钟";
        txt_Reward2.text = time.Item2 + "分钟";
        txt_Reward3.text = count + "个";
    }

    private void OnClickReceive()
    {
        // Uses the count read in Init. Before Start has run, count is 0.
        SystemManager.CustomerSystem.OneKeySolicitCustomers(count);
        // Minutes are multiplied by 60, so 5 minutes becomes 300.
        SystemManager.CustomerSystem.SetVideoletprofitdouble(time.Item1 * 60);
        SystemManager.CustomerSystem.SetAutomaticService(time.Item2 * 60);
        ClosePanel();
    }
}
