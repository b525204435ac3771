/*
 * Recharge reward popup that holds a coin amount set by SetCoin. The plain button animates that
 * amount, while the double button first shows a rewarded ad and then animates twice the amount. In
 * both paths, once the money animation calls back, the recharge amount is removed from
 * DWCManagerSystem, UpdateDailyData with key 4 receives the amount paid, and the panel closes.
 */
using Framework;
using UnityEngine;
using UnityEngine.UI;

public class RechargeRewardsPanel : UIBase
{
    private Transform tran_Bg;
    private Button btn_Close;
    private Transform tran_Icon;
    private Button btn_DobbleRepair;
    private Text txt_Prompt;
    private Text txt_Reward;
    private Button btn_Repair;

    /// <summary>
    /// Amount last passed to SetCoin; both click handlers read it, so SetCoin must run before any
    /// click.
    /// </summary>
    private int rechargeCoin;
    
    
    public override string UIName => "RechargeRewardsPanel";
    public override void InitComponent()
    {
        tran_Bg = transform.Find("tran_Bg").GetComponent<Transform>();
        btn_Close = transform.Find("tran_Bg/Bg/btn_Close").GetComponent<Button>();
        tran_Icon = transform.Find("tran_Bg/Bg/Anim/tran_Icon").GetComponent<Transform>();
        btn_DobbleRepair = transform.Find("tran_Bg/Bg/btn_DobbleRepair").GetComponent<Button>();
        txt_Prompt = transform.Find("tran_Bg/Bg/txt_Prompt").GetComponent<Text>();
        txt_Reward = transform.Find("tran_Bg/Bg/txt_Reward").GetComponent<Text>();
        btn_Repair = transform.Find("tran_Bg/Bg/btn_Repair").GetComponent<Button>();
    }

    public override void Start()
    {
        base.Start();
        OnClick(btn_DobbleRepair, OnDobbleRepairClick);
        OnClick(btn_Repair, OnRepairClick);
        OnClick(btn_Close,ClosePanel);
    }

    public override void Show()
    {
        base.Show();
    }

    public void SetCoin(int coin)
    {
        rechargeCoin = coin;
        txt_Reward.text = string.Format("+{0}", coin);
    }

    private void OnDobbleRepairClick()
    {
        ShowAdRewarded(() =>
        {
            SystemManager.UITipsSystem.MoneyAnim(rechargeCoin*2,tran_Icon.position,()=>
            {
                // Only the base amount is removed here, while the task update gets the doubled
                // value: for 100 coins, 100 is removed and 200 counted.
                SystemManager.DWCManagerSystem.RemoveRechargeAmount(rechargeCoin);
                SystemManager.TaskSystem.UpdateDailyData(4, rechargeCoin * 2);
                ClosePanel();
            }, true);
        });
    }

    private void OnRepairClick()
    {
        // Nothing is removed or counted until MoneyAnim invokes this completion callback.
        SystemManager.UITipsSystem.MoneyAnim(rechargeCoin,tran_Icon.position,()=>
        {
            SystemManager.DWCManagerSystem.RemoveRechargeAmount(rechargeCoin);
            SystemManager.TaskSystem.UpdateDailyData(4, rechargeCoin);
            ClosePanel();
        }, true);
    }
}
