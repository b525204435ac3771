/*
 * Rewarded-video panel that runs an action supplied by the caller once the ad's reward callback
 * fires. Callers pass the action through Init, and closing never runs it.
 */
using UnityEngine;
using Framework;
using UnityEngine.UI;

public class MoneyAddPanel : UIBase
{
    public override string UIName
    {
        get
        {
            return "MoneyAddPanel";
        }
    }
    private Transform tran_Bg;
    private Button btn_Close;
    private Text txt_Prompt;
    private Button btn_Receive;
    /// <summary>
    /// Set by Init. PlayVedio's callback invokes it only if it is not null, so pressing receive
    /// without Init plays the ad with no further effect.
    /// </summary>
    private System.Action callBack;
    public override void InitComponent()
    {
        tran_Bg = transform.Find("tran_Bg").GetComponent<Transform>();
        btn_Close = transform.Find("tran_Bg/Bg/btn_Close").GetComponent<Button>();
        txt_Prompt = transform.Find("tran_Bg/Bg/txt_Prompt").GetComponent<Text>();
        btn_Receive = transform.Find("tran_Bg/Bg/btn_Receive").GetComponent<Button>();
    }

    public override void Show()
    {
        base.Show();
    }

    public override void Start()
    {
        base.Start();
        OnClick(btn_Close, ClosePanel);
        OnClick(btn_Receive, PlayVedio);
    }
    private void PlayVedio()
    {
        ShowAdRewarded(() =>
        {
            callBack?.Invoke();
        }, null, 1);
    }
    public void Init(System.Action CallBack)
    {
        callBack = CallBack;
    }
}
