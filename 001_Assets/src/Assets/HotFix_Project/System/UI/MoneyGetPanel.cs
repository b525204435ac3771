/*
 * Popup that shows the combined reward from GamingRoom's console array and pays it out, either at
 * face value or doubled after a rewarded ad. Show and the "UpdateMoneyGetPanelUI" event both
 * refresh the two counters from GetAllReward. Its first item feeds the income label and its second
 * the reward label. Either payout path plays money and red animations from the receive button,
 * dispatches "GetAllReward" to listeners, then closes the panel.
 */
using Framework;
using UnityEngine;
using UnityEngine.UI;

public class MoneyGetPanel : UIBase
{
    private Transform tran_Bg;
    private Button btn_Close;
    private Text txt_Prompt;
    private Button btn_Receive;
    private Button btn_NormalReceive;
    private Text txt_RewardCount;
    private Text txt_incomeCount;
    /// <summary>
    /// Console array read by the click handlers without a null check, so it must be non-null by the
    /// time either receive button is clicked.
    /// </summary>
    private GameConsoleArray gameConsoleArray;

    public override string UIName => "MoneyGetPanel";
    public override void InitComponent()
    {
        tran_Bg = transform.Find("tran_Bg").GetComponent<Transform>();
        btn_Close = transform.Find("tran_Bg/Bg/btn_Close").GetComponent<Button>();
        txt_Prompt = transform.Find("tran_Bg/Bg/txt_Prompt").GetComponent<Text>();
        btn_Receive = transform.Find("tran_Bg/Bg/btn_Receive").GetComponent<Button>();
        btn_NormalReceive = transform.Find("tran_Bg/Bg/btn_NormalReceive").GetComponent<Button>();
        txt_RewardCount = transform.Find("tran_Bg/Bg/reward/txt_RewardCount").GetComponent<Text>();
        txt_incomeCount = transform.Find("tran_Bg/Bg/income/txt_incomeCount").GetComponent<Text>();
    }

    public override void Show()
    {
        base.Show();
        UpdateShowUI();
    }

    public override void OnEnable()
    {
        base.OnEnable();
        // Subscribing on enable lets other code ask the open panel to redraw; the matching removal
        // is in Hide.
        GameEntry.EventModule.AddListener("UpdateMoneyGetPanelUI", UpdateShowUI);
    }

    public override void Hide()
    {
        base.Hide();
        GameEntry.EventModule.RemoveListener("UpdateMoneyGetPanelUI", UpdateShowUI);
    }

    public override void Start()
    {
        base.Start();
        OnClick(btn_Close, ClosePanel);
        OnClick(btn_NormalReceive, OnClickNormal);
        OnClick(btn_Receive, OnClickReceive);
        gameConsoleArray = Singleton<GamingRoom>.Instance.GameConsoleArray;
    }

    private void UpdateShowUI()
    {
        // Refetched instead of reusing the value from Start, so a console array replaced since
        // then is picked up; when none exists, the labels keep their old text.
        gameConsoleArray = Singleton<GamingRoom>.Instance.GameConsoleArray;
        if (gameConsoleArray != null)
        {
            // Item2 goes to the reward label and Item1 to the income label, e.g. (300, 5) shows +5
            // reward and +300 income.
            txt_RewardCount.text = "+" + gameConsoleArray.GetAllReward().Item2;
            txt_incomeCount.text = "+" + gameConsoleArray.GetAllReward().Item1;
        }
    }

    private void OnClickReceive()
    {
        ShowAdRewarded(() =>
        {
            // Amounts are read when the ad completes, not when the button was clicked, and both
            // are doubled: (300, 5) animates 600 money and 10 red.
            int money = gameConsoleArray.GetAllReward().Item1;
            int red = gameConsoleArray.GetAllReward().Item2;
            money *= 2;
            red *= 2;
            SystemManager.UITipsSystem.MoneyAnim(money, btn_Receive.transform.position, null, false);
            SystemManager.UITipsSystem.RedAnim(red, btn_Receive.transform.position, null, false);
            GameEntry.EventModule.Dispatch("GetAllReward");
            ClosePanel();
        });
    }

    private void OnClickNormal()
    {
        // Same flow with no ad and no doubling; the animation still starts at the receive button's
        // position.
        int money = gameConsoleArray.GetAllReward().Item1;
        int red = gameConsoleArray.GetAllReward().Item2;
        SystemManager.UITipsSystem.MoneyAnim(money, btn_Receive.transform.position, null, false);
        SystemManager.UITipsSystem.RedAnim(red, btn_Receive.transform.position, null, false);
        GameEntry.EventModule.Dispatch("GetAllReward");
        ClosePanel();
    }
}
