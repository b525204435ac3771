/*
 * Shows the mystery-man task and its rewards. Start fills the name and text from RoleConfig entry
 * 4 and wires the buttons. Every Show recomputes the rest through SetSpecialTask, which picks a
 * tier index and reads the red amount, money, double-income minutes and required time from config
 * keys built from that index. A saved index of zero means the task has not been accepted, which
 * shows the "accept" state. Receiving runs a rewarded ad, hides the panel and asks
 * GamingRoomSystem to settle. The reward animations play only if that callback reports true.
 */
using Framework;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 特殊人物界面 如 神秘人
/// </summary>
public class SpecialTaskPanel : UIBase
{
    public override string UIName => "SpecialTaskPanel";

    private Transform tran_Bg;
    private Button btn_Close;
    private Text txt_RoleName;
    private Text txt_Content;
    private Transform tran_Red;
    private Text txt_Red;
    private Transform tran_Money;
    private Text txt_Money;
    private Text txt_DoubleIncome;
    private Image img_TimeProgressRate;
    private Text txt_Time;
    private Button btn_Receive;
    private Text txt_Receive;

    /// <summary>
    /// Cached in Start. SetSpecialTask checks MysteryManIndex both here and directly on
    /// ArchiveSystem.CustomerInfo.
    /// </summary>
    private CustomerInfo customerInfo;

    //奖励直接放这
    private (int, int) reward = (0, 0);
    public override void InitComponent()
    {
        tran_Bg = transform.Find("tran_Bg").GetComponent<Transform>();
        btn_Close = transform.Find("tran_Bg/Bg/btn_Close").GetComponent<Button>();
        txt_RoleName = transform.Find("tran_Bg/Bg/RoleVessel/txt_RoleName").GetComponent<Text>();
        txt_Content = transform.Find("tran_Bg/Bg/RoleVessel/txt_Content").GetComponent<Text>();
        tran_Red = transform.Find("tran_Bg/Bg/RewardVessel/tran_Red").GetComponent<Transform>();
        txt_Red = transform.Find("tran_Bg/Bg/RewardVessel/tran_Red/txt_Red").GetComponent<Text>();
        tran_Money = transform.Find("tran_Bg/Bg/RewardVessel/tran_Money").GetComponent<Transform>();
        txt_Money = transform.Find("tran_Bg/Bg/RewardVessel/tran_Money/txt_Money").GetComponent<Text>();
        txt_DoubleIncome = transform.Find("tran_Bg/Bg/RewardVessel/DoubleIncome/txt_DoubleIncome").GetComponent<Text>();
        img_TimeProgressRate = transform.Find("tran_Bg/Bg/RewardVessel/Time/img_TimeProgressRate").GetComponent<Image>();
        txt_Time = transform.Find("tran_Bg/Bg/RewardVessel/Time/txt_Time").GetComponent<Text>();
        btn_Receive = transform.Find("tran_Bg/Bg/RewardVessel/btn_Receive").GetComponent<Button>();
        txt_Receive = transform.Find("tran_Bg/Bg/RewardVessel/btn_Receive/txt_Receive").GetComponent<Text>();
    }

    public override void Start()
    {
        base.Start();
        customerInfo = SystemManager.ArchiveSystem.CustomerInfo;
        RoleData _data = RoleConfig.Get(4);
        txt_RoleName.text = _data.Chinese_name;
        txt_Content.text = _data.Chinese_desp;
        OnClick(btn_Close, ClosePanel);
        OnClick(btn_Receive, OnReceiveClick);
    }

    public override void Show()
    {
        base.Show();
        SetSpecialTask();
    }
    /// <summary>
    /// 设置神秘人规则
    /// </summary>
    private void SetSpecialTask()
    {
        // The saved index wins, and GamingRoomSystem's index is the fallback. For example, with a
        // saved 0 and a room index of 2, the keys become "OldManInReward21", "OldManInReward22"
        // and "OldManInTime2".
        int _index = SystemManager.ArchiveSystem.CustomerInfo.MysteryManIndex;
        if (_index == 0)
        {
            _index = SystemManager.GamingRoomSystem.MysteryManIndex;
        }
        // Item1 is the red amount and Item2 is money. Both are kept in reward for the animations
        // in OnReceiveClick.
        reward = SystemString.GetSystem(string.Format("OldManInReward{0}1", _index));
        txt_Red.text = GetRed(reward.Item1);
        txt_Money.text = reward.Item2.ToString();
        int rewardtime = SystemString.GetSystem(string.Format("OldManInReward{0}2", _index)).Item1;
        txt_DoubleIncome.text = rewardtime + "分钟";
        int _time = SystemString.GetSystem(string.Format("OldManInTime{0}", _index)).Item1;
        // The state is chosen by the saved index, not by _index. Zero shows "0 of N minutes",
        // hides the progress bar and labels the button "accept"; anything else shows "N of N
        // minutes" and "receive".
        if (customerInfo.MysteryManIndex == 0)
        {
            txt_Time.text = string.Format("0分/{0}分", _time);
            img_TimeProgressRate.gameObject.SetActive(false);
            txt_Receive.text = "接受";
        }
        else
        {
            txt_Time.text = string.Format("{0}分/{1}分", _time, _time);
            img_TimeProgressRate.gameObject.SetActive(true);
            txt_Receive.text = "领取";
        }
    }
    /// <summary>
    /// 获取对应倍数的红包
    /// </summary>
    /// <returns></returns>
    private string GetRed(int red)
    {
        // Scales by 0.0001 and prints two decimals with a 元 suffix. For example, 25000 becomes
        // "2.50元".
        return (red * 0.0001f).ToString("0.00") + "元";
    }
    private void OnReceiveClick()
    {
        ShowAdRewarded(() =>
        {
            // The panel hides before settlement, while the animations still start from tran_Red
            // and tran_Money.
            HidePanel(this);
            SystemManager.GamingRoomSystem.MysteryManReceive((isReward) =>
            {
                //客户离开就算看完广告拍不到了
                if (isReward)
                {
                    // Uses the amounts from the most recent SetSpecialTask.
                    SystemManager.UITipsSystem.RedAnim(reward.Item1, tran_Red.position);
                    SystemManager.UITipsSystem.MoneyAnim(reward.Item2, tran_Money.position);
                }
            });
        });
    }
}
