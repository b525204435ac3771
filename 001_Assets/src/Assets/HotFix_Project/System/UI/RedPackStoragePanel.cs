/*
 * Displays the piggy bank's red-pack figure: NowRed when PiggyBankSystem reports today's red pack,
 * otherwise BrightRed. Only in the second case does Show schedule a task that hides the panel
 * after time has elapsed.
 */
using Framework;
using UnityEngine;
using UnityEngine.UI;

public class RedPackStoragePanel : UIBase
{
    private Transform tran_Bg;
    private Text txt_RedTxt;
    
    //红包容量计时器
    private float time = 5000;
    private int timeIndex;

    public override string UIName => "RedPackStoragePanel";
    public override void InitComponent()
    {
        tran_Bg = transform.Find("tran_Bg").GetComponent<Transform>();
        txt_RedTxt = transform.Find("tran_Bg/Bg/txt_RedTxt").GetComponent<Text>();
    }

    public override void Show()
    {
        base.Show();
        // An earlier hide task is cleared first, so showing the panel again cannot leave an older
        // timer that hides it early.
        GameEntry.TimeModule.DeleteTimeTask(timeIndex);
        if (!SystemManager.PiggyBankSystem.IsNowPiggyBank()) //当存钱罐中不是今日红包时 定时隐藏
        {
            timeIndex = GameEntry.TimeModule.AddTimeTask(tid =>
            {
                HideItem(this);
            },time);
        }
        // Init runs on every Show, so the number always reflects the bank's state at the moment
        // the panel appears.
        Init();
    }

    /// <summary>
    ///初始化红包容量数值
    /// </summary>
    public void Init()
    {
        Debug.Log("存钱罐红点11111=" + SystemManager.PiggyBankSystem.IsNowPiggyBank());
        if (SystemManager.PiggyBankSystem.IsNowPiggyBank())
        {
            txt_RedTxt.text = SystemManager.PiggyBankSystem.PiggyBankInfo.NowRed.ToString();
        }
        else
        {
            txt_RedTxt.text = SystemManager.PiggyBankSystem.PiggyBankInfo.BrightRed.ToString();
        }
    }
}
