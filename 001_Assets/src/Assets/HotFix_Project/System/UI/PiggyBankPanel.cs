/*
 * Piggy-bank popup whose receive button and amount label depend on PiggyBankSystem.IsNowPiggyBank.
 * Show, and every completed receive, call ReceiveButTxt. When the check is true, it enables the
 * button and shows NowRed; otherwise it disables the button and shows BrightRed. Receiving itself
 * is handed to LoadPiggyBank along with the red background's position.
 */
using Framework;
using UnityEngine;
using UnityEngine.UI;

public class PiggyBankPanel : UIBase
{
    private Transform tran_Bg;
    private Button btn_Close;
    private Button btn_ReceiveDirectly;
    private Transform tran_redBg;
    private Text txt_Gold;
    private Text txt_prompt;
    private Button btn_Receive;
    private Text txt_Receive;

    /// <summary>
    /// Cached from SystemManager in Start and read by every label refresh and click.
    /// </summary>
    private PiggyBankSystem bankSystem;
    public override string UIName => "PiggyBankPanel";

    public override void InitComponent()
    {
        tran_Bg = transform.Find("tran_Bg").GetComponent<Transform>();
        btn_Close = transform.Find("tran_Bg/Bg/btn_Close").GetComponent<Button>();
        btn_ReceiveDirectly = transform.Find("tran_Bg/Bg/btn_ReceiveDirectly").GetComponent<Button>();
        tran_redBg = transform.Find("tran_Bg/Bg/AmountBg/tran_redBg").GetComponent<Transform>();
        txt_Gold = transform.Find("tran_Bg/Bg/AmountBg/txt_Gold").GetComponent<Text>();
        txt_prompt = transform.Find("tran_Bg/Bg/txt_prompt").GetComponent<Text>();
        btn_Receive = transform.Find("tran_Bg/Bg/btn_Receive").GetComponent<Button>();
        txt_Receive = transform.Find("tran_Bg/Bg/btn_Receive/txt_Receive").GetComponent<Text>();
    }

    public override void Start()
    {
        base.Start();
        OnClick(btn_Close,ClosePanel);
        OnClick(btn_Receive,OnReceiveClick);
        bankSystem = SystemManager.PiggyBankSystem;
    }

    public override void Show()
    {
        base.Show();

        ReceiveButTxt();
    }

    private void ReceiveButTxt()
    {
        if (bankSystem.IsNowPiggyBank())
        {
            btn_Receive.interactable = true;
            txt_Receive.text = "领取今日红包";
            // The stored amount is scaled by 0.0001 and formatted with two decimals, e.g. 12345
            // gives 1.23 followed by the unit suffix.
            txt_Gold.text = (bankSystem.PiggyBankInfo.NowRed * 0.0001f).ToString("0.00") + "元";
        }
        else
        {
            btn_Receive.interactable = false;
            txt_Receive.text = "明日领取";
            txt_Gold.text = (bankSystem.PiggyBankInfo.BrightRed * 0.0001f).ToString("0.00") + "元";
        }
    }
    
    private void OnReceiveClick()
    {
        // The panel redraws only in this callback, after LoadPiggyBank reports completion.
        bankSystem.LoadPiggyBank(() =>
        {
            ReceiveButTxt();
        },tran_redBg.position);
    }
}
