/*
 * Withdrawal panel that creates one WithdrawItem per red-money config entry. It shows the red
 * balance both as a raw count and in yuan, and shows video coins against the current item's
 * requirement. Receive checks the balance, sends a payment request, and on success starts a
 * coroutine that polls the order status. The inquiry callback and the coroutine share the state
 * flag: payStatus 3 keeps polling; any other status stops it, and status 1 also deducts the red
 * balance and logs the withdrawal. Either path may reload the withdrawal data and refresh the UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Framework;

public class WithdrawRedPanel : UIBase
{
    /// <summary>
    /// This name also keys the SystemString lookups in UIBase.InitUIData, such as
    /// "WithdrawRedPanelAnim".
    /// </summary>
    public override string UIName => "WithdrawRedPanel";

    private Button btn_bg;
    private Button btn_Close;
    private Button btn_record;
    private Text txt_MoneyTxt;

    private Text txt_RedTxt;
    private Transform tran_Content;
    private Text txt_ConditionData;
    private Text txt_VideoCurrencyCount;
    private Image img_ConditionBar;
    private Text txt_Schedule;
    private Button btn_Receive;

    private List<WithdrawItem> withdrawItemList;
    private WithdrawRedSystem withdrawRedSystem;
    private WithdrawRedItemInfo withdrawRedItemInfo;
    private WithdrawRedServer withdrawRedServer;

    public override void InitComponent()
    {
        // Each path must match the prefab hierarchy; a missing node makes Find return null and the
        // GetComponent call throw.
        btn_bg = transform.Find("Mask/Bg/Scroll View/Viewport/Content/Top/btn_bg").GetComponent<Button>();
        btn_Close = transform.Find("Mask/Bg/Scroll View/Viewport/Content/Top/btn_bg/btn_Close").GetComponent<Button>();
        btn_record = transform.Find("Mask/Bg/Scroll View/Viewport/Content/Top/btn_record").GetComponent<Button>();
        txt_MoneyTxt = transform.Find("Mask/Bg/Scroll View/Viewport/Content/Top/WithdrawData/txt_MoneyTxt").GetComponent<Text>();
        txt_RedTxt = transform.Find("Mask/Bg/Scroll View/Viewport/Content/Top/WithdrawData/moneyBg/txt_RedTxt").GetComponent<Text>();
        tran_Content = transform.Find("Mask/Bg/Scroll View/Viewport/Content/Content/Scroll View/Viewport/tran_Content").GetComponent<Transform>();
        txt_ConditionData = transform.Find("Mask/Bg/Scroll View/Viewport/Content/Bottom/bottom/ConditionIcon/txt_ConditionData").GetComponent<Text>();
        txt_VideoCurrencyCount = transform.Find("Mask/Bg/Scroll View/Viewport/Content/Bottom/bottom/VideoCurrencyBg/txt_VideoCurrencyCount").GetComponent<Text>();
        img_ConditionBar = transform.Find("Mask/Bg/Scroll View/Viewport/Content/Bottom/ConditionBg/img_ConditionBar").GetComponent<Image>();
        txt_Schedule = transform.Find("Mask/Bg/Scroll View/Viewport/Content/Bottom/ConditionBg/txt_Schedule").GetComponent<Text>();
        btn_Receive = transform.Find("Mask/Bg/ReceiveBg/btn_Receive").GetComponent<Button>();
    }

    public override void Start()
    {
        base.Start();
        withdrawRedServer = MainEntry.ServerModule.WithdrawRedServer;
        OnClick(btn_Close, ClosePanel);
        OnClick(btn_Receive, OnClickReceive);
        OnClick(btn_record, OnClickWithdrawalsRecord);
        // Init builds the item list and does the first UpdateUI, so it needs the buttons and texts
        // found by InitComponent.
        Init();
    }

    public override void Show()
    {
        base.Show();
        // Every Show fetches the system again and refreshes the balances and item states.
        withdrawRedSystem = SystemManager.WithdrawRedSystem;
        UpdateUI();
    }

    private void Init()
    {
        withdrawRedSystem = SystemManager.WithdrawRedSystem;
        if (withdrawItemList == null)
        {
            withdrawItemList = new List<WithdrawItem>();
        }
        for (int i = 0; i < withdrawRedSystem.redInfo.config.Count; i++)
        {
            // One item per config entry is created under tran_Content and added to
            // withdrawItemList in the callback.
            ShowItem<WithdrawItem>(tran_Content, (item) =>
            {
                WithdrawItem withdrawItem = item as WithdrawItem;
                withdrawItem.Init(withdrawRedSystem.redInfo.config[i].money);
                withdrawItemList.Add(withdrawItem);
            });
        }

        if (withdrawItemList != null)
        {
            withdrawRedItemInfo = withdrawRedSystem.GetCurWithdrawRedItemInfo();
        }

        UpdateUI();
    }


    private void UpdateUI()
    {
        if (withdrawItemList != null)
        {
            withdrawRedItemInfo = withdrawRedSystem.GetCurWithdrawRedItemInfo();
        }
        // Red is stored in units of 0.0001 yuan; for example 12345 red becomes 1.2345 and is shown
        // as "≈1.23元".
        float redcoin = (SystemManager.BaseSystem.GetRed() * 0.0001f);
        txt_MoneyTxt.text = SystemManager.BaseSystem.GetRed().ToString();
        txt_RedTxt.text = "≈" + (redcoin).ToString("0.00") + "元";

        int currentCount = SystemManager.BaseSystem.GetVedioCurrency();
        GameLog.Log("当前视屏币数量为：" + currentCount);
        txt_VideoCurrencyCount.text = currentCount.ToString();
        // Shows the current video coins against video_coin of the item from
        // GetCurWithdrawRedItemInfo, so that item must not be null.
        txt_ConditionData.text = string.Format("消耗视频币({0}/{1})", currentCount, withdrawRedItemInfo.video_coin);
        UpDateItemUI();
    }

    private void UpDateItemUI()
    {
        for (int i = 0; i < withdrawItemList.Count; i++)
        {
            withdrawItemList[i].UpdateUI();
        }
    }

    private void OnClickReceive()
    {
        float mycoin = (SystemManager.BaseSystem.GetRed() * 0.0001f);
        // Item money is in units of 0.01 yuan; money 30 means 0.30 yuan, so Receive needs at least
        // 3000 red, matching the money*-100 deduction on success.
        float itemcoin = (withdrawRedItemInfo.money * 0.01f);
        if (mycoin >= itemcoin)
        {
            withdrawRedServer.RequestWXOrdinaryPayment(withdrawRedItemInfo.id, withdrawRedItemInfo.money, CallWXOrdinaryPaymentBack);
        }
        else
        {
            SystemManager.UITipsSystem.ShowTips("可提现金额不足", true);
            GameLog.Log("可提现金额不足");
        }
    }

    void CallWXOrdinaryPaymentBack(ServerData requestCallBackData)
    {
        if (requestCallBackData.status)
        {
            // The coroutine runs on GameEntry.MonoBehaviour, so polling does not depend on this
            // panel's own GameObject.
            GameEntry.MonoBehaviour.StartCoroutine(OrderInquiry());
        }
        else
        {
            SystemManager.UITipsSystem.ShowTips(requestCallBackData.msg, true);
            GameLog.Log(requestCallBackData.msg);
        }
    }

    /// <summary>
    /// Set true by OrderInquiry to keep polling; the inquiry callback sets it false once a status
    /// other than 3 arrives.
    /// </summary>
    bool state = true;
    int index;
    IEnumerator OrderInquiry()
    {
        state = true;
        index = 0;
        // Sends at most 11 inquiries, one every 0.3 seconds, without waiting for replies, so some
        // callbacks can arrive after the loop ends.
        while (index <= 10 && state)
        {
            index++;
            withdrawRedServer.RequestWXOrderInquiry(withdrawRedServer.WithdrawRedRequest.orderID, CallWXOrderInquiryBack);
            yield return new WaitForSeconds(0.3f);
        }
        // Reached when polling runs out (index 11) or stops on the 10th request; in both cases the
        // withdrawal data is reloaded.
        if (index >= 10)
        {
            withdrawRedSystem.GetWithdrawRedDataList((isOK) =>
            {
                if (isOK)
                {
                    UpdateUI();
                }
            });
            yield return null;
        }
    }

    void CallWXOrderInquiryBack(ServerData requestCallBackData)
    {
        if (requestCallBackData.status)
        {
            // Status 3 keeps the loop going and returns before any data refresh.
            if (withdrawRedServer.WXOrdinaryPaymentData.payStatus == 3)
            {
                state = true;
                return;
            }
            // Only status 1 while state is still true deducts; once a final status has cleared
            // state, later replies skip the deduction.
            if (state && withdrawRedServer.WXOrdinaryPaymentData.payStatus == 1)
            {
                SystemManager.BaseSystem.ChangeRed(withdrawRedItemInfo.money * -100);
                float itemcoin = (withdrawRedItemInfo.money * 0.01f);
                int id = withdrawRedSystem.redInfo.config.FindIndex(t => t.money == withdrawRedItemInfo.money);
                // The event name uses the 1-based config position; if no entry matches, FindIndex
                // gives -1 and the name ends in 0.
                MainEntry.BuriedPointModule.GetTelmeZoBuriedPoint().SetEvent($"withdrawal_{id + 1}");
                MainEntry.BuriedPointModule.GetTelmeZoBuriedPoint().WithdrawalLog(itemcoin);
                SystemManager.UITipsSystem.ShowTips("提现成功,请在提现明细中查看", true);
            }
            state = false;
            withdrawRedSystem.GetWithdrawRedDataList((isOK) =>
            {
                if (isOK)
                {
                    UpdateUI();
                }
            });
        }
        else
        {
            SystemManager.UITipsSystem.ShowTips(requestCallBackData.msg, true);
            GameLog.Log(requestCallBackData.msg);
        }
    }

    private void OnClickWithdrawalsRecord()
    {
        // WithdrawalsRecordPanel opens only when the record request reports success; otherwise a
        // "no records" tip is shown.
        withdrawRedServer.RequestWithDrawRecord((ServerData callBack) =>
        {
            if (callBack.status)
            {
                ShowPanel<WithdrawalsRecordPanel>();
            }
            else
            {
                SystemManager.UITipsSystem.ShowTips("无提现记录", true);
            }
        });
    }

}
