/*
 * Drives the main in-game HUD. Its widgets are looked up by hierarchy path once; after that, gold,
 * red-packet balance, recharge amount, solicit progress, timer labels and red-dot badges are kept
 * current by named events from the framework's EventModule. Listeners are added in OnEnable and
 * removed in OnDisable. Start binds every button and caches CustomerSystem, DWCManagerSystem and
 * GuideTaskSystem, which the handlers read afterwards. Most buttons open other panels; the solicit
 * button can fall back to a rewarded ad, and a timer plus a DOTween scale animation hides the
 * piggy-bank bubble after a delay.
 */
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using System;
using Framework;
using DG.Tweening;

/// <summary>
/// Derives from UIBase and uses its ShowPanel, ShowItem, HideItem, GetPanel and OnClick helpers to
/// open other panels and bind buttons.
/// </summary>
public class GamePanel : UIBase
{
    public override string UIName => "GamePanel";
    private Transform tran_Bg;
    private Text txt_Name;
    private Image img_HeadIcon;
    private Button btn_UserInfo;
    private Text txt_Level;

    private Text txt_Gold;
    private Text txt_RedPack;
    private Button btn_Withdraw;

    private Button btn_LevelRedPack;
    private Transform tran_LevelRed;

    private Button btn_Invite;

    private Button btn_RedPackStorage;
    private Transform tran_NowRedPackStorageRed;
    private Transform tran_RedPackStorageRed;
    private Transform tran_Partent;
    private Transform tran_RedPackStorageBg;
    private Text txt_RedPackStorageTxt;

    private Button btn_GuideTask;
    private Transform tran_GuideTaskRedNo;
    private Transform tran_GuideTaskRedYes;
    private Transform tran_GuidePrant;
    private Transform tran_Anim;

    private Button btn_DoubleIncome;
    private Transform tran_DoubleIncomeRed;
    private Text txt_DoubleIncome;

    private Button btn_DWCManager;

    private Button btn_AutoSolicit;
    private Text txt_guestCount;
    private Image img_AutoSoclicitBar;
    private Text txt_AutoSoclicit;

    private Button btn_AutoServing;
    private Text txt_AutoServing;

    private Button btn_DailyClockIn;
    private Transform tran_DailyClockInRed;

    private Button btn_DayTask;
    private Transform tran_DayTaskRed;

    private Button btn_TaskGroup;
    private Transform tran_TaskGroupRed;
    private Image img_TaskBack;

    private Button btn_RechargeAmount;
    private Text txt_RechargeAmount;

    private Button btn_TestAddMoney;

    private CustomerSystem customerSystem;
    private DWCManagerSystem dwcManagerSystem;
    GuideTaskSystem guideTaskSystem;
    /// <summary>
    /// Holds the GuideTaskItem created by showGuideTask. It is null until that item is first shown,
    /// so ShowGuideTask checks it for null before reading active.
    /// </summary>
    private Framework.PanelBase guideBasePanel;

    private Animator taskGroupAnim;
    /// <summary>
    /// The sign flips on every task-group click and is sent to the animator as TaskGroupIndex.
    /// Starting from -1, the first click sends 1, the second sends -1, and the third sends 1 again.
    /// </summary>
    private int taskGroupAnimOrder = -1;

    /// <summary>
    /// ID of the pending timer that hides the piggy-bank bubble, kept so UpdateRedPackStorage can
    /// delete it before scheduling a new one.
    /// </summary>
    private int timeTaskID;

    /// <summary>
    /// Delay handed unchanged to TimeModule.AddTimeTask before the piggy-bank bubble starts
    /// shrinking, so its unit is whatever AddTimeTask expects.
    /// </summary>
    private float closeRedPackStorage = 5000;
    public override void InitComponent()
    {
        // Every widget is found by a fixed path under this panel. If a child is renamed or moved
        // in the prefab, Find returns null and the chained GetComponent call throws, so these
        // paths must track the hierarchy.
        tran_Bg = transform.Find("tran_Bg").GetComponent<Transform>();
        txt_Name = transform.Find("tran_Bg/Bg/Top/NameBg/txt_Name").GetComponent<Text>();
        img_HeadIcon = transform.Find("tran_Bg/Bg/Top/HeadMask/img_HeadIcon").GetComponent<Image>();
        btn_UserInfo = transform.Find("tran_Bg/Bg/Top/btn_UserInfo").GetComponent<Button>();
        txt_Level = transform.Find("tran_Bg/Bg/Top/LevelBg/txt_Level").GetComponent<Text>();

        txt_Gold = transform.Find("tran_Bg/Bg/Top/GoldBg/txt_Gold").GetComponent<Text>();
        txt_RedPack = transform.Find("tran_Bg/Bg/Top/RedPackBg/txt_RedPack").GetComponent<Text>();
        btn_Withdraw = transform.Find("tran_Bg/Bg/Top/RedPackBg/btn_Withdraw").GetComponent<Button>();

        btn_LevelRedPack = transform.Find("tran_Bg/Bg/UIBtn/btn_LevelRedPack").GetComponent<Button>();
        tran_LevelRed = transform.Find("tran_Bg/Bg/UIBtn/btn_LevelRedPack/tran_LevelRed").GetComponent<Transform>();

        btn_Invite = transform.Find("tran_Bg/Bg/UIBtn/btn_Invite").GetComponent<Button>();

        btn_RedPackStorage = transform.Find("tran_Bg/Bg/UIBtn/btn_RedPackStorage").GetComponent<Button>();
        tran_NowRedPackStorageRed = transform.Find("tran_Bg/Bg/UIBtn/btn_RedPackStorage/tran_NowRedPackStorageRed").GetComponent<Transform>();
        tran_RedPackStorageRed = transform.Find("tran_Bg/Bg/UIBtn/btn_RedPackStorage/tran_RedPackStorageRed").GetComponent<Transform>();
        tran_Partent = transform.Find("tran_Bg/Bg/UIBtn/btn_RedPackStorage/tran_Partent").GetComponent<Transform>();
        tran_RedPackStorageBg = transform.Find("tran_Bg/Bg/UIBtn/btn_RedPackStorage/tran_Partent/tran_RedPackStorageBg").GetComponent<Transform>();
        txt_RedPackStorageTxt = transform.Find("tran_Bg/Bg/UIBtn/btn_RedPackStorage/tran_Partent/tran_RedPackStorageBg/txt_RedPackStorageTxt").GetComponent<Text>();

        btn_GuideTask = transform.Find("tran_Bg/Bg/UIBtn/btn_GuideTask").GetComponent<Button>();
        tran_GuideTaskRedNo = transform.Find("tran_Bg/Bg/UIBtn/btn_GuideTask/tran_GuideTaskRedNo").GetComponent<Transform>();
        tran_GuideTaskRedYes = transform.Find("tran_Bg/Bg/UIBtn/btn_GuideTask/tran_GuideTaskRedYes").GetComponent<Transform>();
        tran_GuidePrant = transform.Find("tran_Bg/Bg/UIBtn/btn_GuideTask/tran_GuidePrant").GetComponent<Transform>();
        tran_Anim = transform.Find("tran_Bg/Bg/UIBtn/btn_GuideTask/tran_Anim").GetComponent<Transform>();

        btn_DoubleIncome = transform.Find("tran_Bg/Bg/UIBtn/btn_DoubleIncome").GetComponent<Button>();
        tran_DoubleIncomeRed = transform.Find("tran_Bg/Bg/UIBtn/btn_DoubleIncome/tran_DoubleIncomeRed").GetComponent<Transform>();
        txt_DoubleIncome = transform.Find("tran_Bg/Bg/UIBtn/btn_DoubleIncome/txt_DoubleIncome").GetComponent<Text>();

        btn_DWCManager = transform.Find("tran_Bg/Bg/UIBtn/btn_DWCManager").GetComponent<Button>();

        btn_AutoSolicit = transform.Find("tran_Bg/Bg/UIBtn/btn_AutoSolicit").GetComponent<Button>();
        txt_guestCount = transform.Find("tran_Bg/Bg/UIBtn/btn_AutoSolicit/GuestBg/txt_guestCount").GetComponent<Text>();
        img_AutoSoclicitBar = transform.Find("tran_Bg/Bg/UIBtn/btn_AutoSolicit/SlideBg/img_AutoSoclicitBar").GetComponent<Image>();
        txt_AutoSoclicit = transform.Find("tran_Bg/Bg/UIBtn/btn_AutoSolicit/SlideBg/txt_AutoSoclicit").GetComponent<Text>();

        btn_AutoServing = transform.Find("tran_Bg/Bg/UIBtn/btn_AutoServing").GetComponent<Button>();
        txt_AutoServing = transform.Find("tran_Bg/Bg/UIBtn/btn_AutoServing/txt_AutoServing").GetComponent<Text>();

        btn_DailyClockIn = transform.Find("tran_Bg/Bg/UIBtn/btn_DailyClockIn").GetComponent<Button>();
        tran_DailyClockInRed = transform.Find("tran_Bg/Bg/UIBtn/btn_DailyClockIn/tran_DailyClockInRed").GetComponent<Transform>();

        btn_DayTask = transform.Find("tran_Bg/Bg/UIBtn/btn_DayTask").GetComponent<Button>();
        tran_DayTaskRed = transform.Find("tran_Bg/Bg/UIBtn/btn_DayTask/tran_DayTaskRed").GetComponent<Transform>();

        btn_TaskGroup = transform.Find("tran_Bg/Bg/UIBtn/btn_TaskGroup").GetComponent<Button>();
        tran_TaskGroupRed = transform.Find("tran_Bg/Bg/UIBtn/btn_TaskGroup/tran_TaskGroupRed").GetComponent<Transform>();
        img_TaskBack = transform.Find("tran_Bg/Bg/UIBtn/btn_TaskGroup/img_TaskBack").GetComponent<Image>();

        btn_RechargeAmount = transform.Find("tran_Bg/Bg/UIBtn/btn_RechargeAmount").GetComponent<Button>();
        txt_RechargeAmount = transform.Find("tran_Bg/Bg/UIBtn/btn_RechargeAmount/txt_RechargeAmount").GetComponent<Text>();

        btn_TestAddMoney = transform.Find("tran_Bg/Bg/btn_TestAddMoney").GetComponent<Button>();
    }
    public override void OnEnable()
    {
        // Each listener added here has a matching RemoveListener in OnDisable with the same event
        // name and method. Keep both lists in step so no handler stays registered on a disabled
        // panel.
        base.OnEnable();
        Framework.GameEntry.EventModule.AddListener("AddSolicitCustomersUI", OnAddSolicitCustomersEvent);
        Framework.GameEntry.EventModule.AddListener("AutomaticService", OnAutomaticServiceEvent);
        Framework.GameEntry.EventModule.AddListener("VideoletprofitDouble", OnVideoletprofitDoubleEvent);
        Framework.GameEntry.EventModule.AddListener("UpdateCoin", OnUpdateCoinEvent);
        Framework.GameEntry.EventModule.AddListener("UpdateRedpack", UpdataRedPackEvent);
        Framework.GameEntry.EventModule.AddListener("UpdateRechargeAmountUI", OnUpdataRechargeAmountEvent);

        // The bool payload of these events says whether the matching red-dot badge should be
        // visible.
        Framework.GameEntry.EventModule.AddListener<bool>("LevelBtnRed", UpdateLevelRedPackRedEvent);
        Framework.GameEntry.EventModule.AddListener<bool>("VideoletprofitdoubleRed", VideoletprofitdoubleRedEvent);
        Framework.GameEntry.EventModule.AddListener<bool>("DailyClockRed", DailyClockRedEvent);
        Framework.GameEntry.EventModule.AddListener<bool>("RedPackStorageRed", RedPackStorageRedEvent);
        Framework.GameEntry.EventModule.AddListener<bool>("DayTaskRed", DayTaskRedEvent);
        Framework.GameEntry.EventModule.AddListener<bool>("GuideTaskRed", GuideTaskRedEvent);
    }
    public override void OnDisable()
    {
        base.OnDisable();
        Framework.GameEntry.EventModule.RemoveListener("AddSolicitCustomersUI", OnAddSolicitCustomersEvent);
        Framework.GameEntry.EventModule.RemoveListener("AutomaticService", OnAutomaticServiceEvent);
        Framework.GameEntry.EventModule.RemoveListener("VideoletprofitDouble", OnVideoletprofitDoubleEvent);
        Framework.GameEntry.EventModule.RemoveListener("UpdateCoin", OnUpdateCoinEvent);
        Framework.GameEntry.EventModule.RemoveListener("UpdateRedpack", UpdataRedPackEvent);
        Framework.GameEntry.EventModule.RemoveListener("UpdateRechargeAmountUI", OnUpdataRechargeAmountEvent);

        Framework.GameEntry.EventModule.RemoveListener<bool>("LevelBtnRed", UpdateLevelRedPackRedEvent);
        Framework.GameEntry.EventModule.RemoveListener<bool>("VideoletprofitdoubleRed", VideoletprofitdoubleRedEvent);
        Framework.GameEntry.EventModule.RemoveListener<bool>("DailyClockRed", DailyClockRedEvent);
        Framework.GameEntry.EventModule.RemoveListener<bool>("RedPackStorageRed", RedPackStorageRedEvent);
        Framework.GameEntry.EventModule.RemoveListener<bool>("DayTaskRed", DayTaskRedEvent);
        Framework.GameEntry.EventModule.RemoveListener<bool>("GuideTaskRed", GuideTaskRedEvent);

    }
    public override void Show()
    {
        base.Show();
        // Name and level are reread from PersonalInfo on every Show, so changes made while the
        // panel was hidden appear when it returns.
        txt_Name.text = MainEntry.ServerModule.PersonalInfo.userName;
        txt_Level.text = MainEntry.ServerModule.PersonalInfo.userLevel.ToString();
        // The task-group backdrop that OnTaskGroupClick turns on is hidden again each time the
        // panel is shown.
        img_TaskBack.gameObject.SetActive(false);
        ShowGuideTask();
    }

    public override void Start()
    {
        base.Start();
        OnClick(btn_UserInfo, showUserInfo);
        OnClick(btn_LevelRedPack, showLevelRedPack);
        OnClick(btn_Invite, showInvite);
        OnClick(btn_RedPackStorage, showRedPackStorage);
        OnClick(btn_DayTask, showDayTask);
        OnClick(btn_GuideTask, showGuideTask);
        OnClick(btn_DoubleIncome, showDoubleIncome);
        OnClick(btn_DWCManager, showDWCManager);
        OnClick(btn_AutoSolicit, showAutoSolicit);
        OnClick(btn_AutoServing, showAutoServing);
        OnClick(btn_DailyClockIn, showDailyClockIn);
        OnClick(btn_RechargeAmount, () => OnRechargeAmountClick());
        OnClick(btn_TaskGroup, OnTaskGroupClick);
        OnClick(btn_Withdraw, ShowWithdrawPanel);
        // customerSystem and dwcManagerSystem must be cached before the refresh calls at the end
        // of Start, because OnAddSolicitCustomersEvent and the recharge handlers dereference them.
        customerSystem = SystemManager.CustomerSystem;
        dwcManagerSystem = SystemManager.DWCManagerSystem;
        dwcManagerSystem.AddRechargeAmountUp();

        guideTaskSystem = SystemManager.GuideTaskSystem;
        // Animator on the task-group button itself; OnTaskGroupClick drives it through the
        // TaskGroupIndex integer.
        taskGroupAnim = btn_TaskGroup.GetComponent<Animator>();


        // Fills the solicit bar and the gold and red-packet labels once at start, instead of
        // waiting for the first event.
        OnAddSolicitCustomersEvent();
        OnUpdateCoinEvent();
        UpdataRedPackEvent();
        // Both timer labels start hidden. OnAutomaticServiceEvent and OnVideoletprofitDoubleEvent
        // show them only when the matching CustomerSystem check returns true.
        txt_AutoServing.gameObject.SetActive(false);
        txt_DoubleIncome.gameObject.SetActive(false);

        // Broadcasts InitAllRed once setup is done. The badges on this panel change only through
        // the bool events subscribed in OnEnable.
        Framework.GameEntry.EventModule.Dispatch("InitAllRed");

        // Adds a fixed 100000 coins through BaseSystem.ChangeCoin on each press. The gold label
        // changes only when an UpdateCoin event reaches OnUpdateCoinEvent.
        OnClick(btn_TestAddMoney, () =>
        {
            SystemManager.BaseSystem.ChangeCoin(100000);
        });

        // Converts the counter's RechargeAmountPos world position into a screen point with
        // Camera.main and moves the recharge button there. This runs once, so the button does not
        // follow that point if the camera moves later.
        Vector3 pos = Camera.main.WorldToScreenPoint(Framework.Singleton<GamingRoom>.Instance.Counter.RechargeAmountPos.position);
        btn_RechargeAmount.transform.position = pos;
    }
    private void OnAddSolicitCustomersEvent()
    {
        // Multiplying by 1f makes the division floating point. If both values are integers, such
        // as 3 and 10, the bar fills to 0.3, where integer division would give 0.
        img_AutoSoclicitBar.fillAmount = (customerSystem.CurIntime * 1f / customerSystem.ManIntime);
        // Shows the current count over the maximum, for example "2/5".
        txt_AutoSoclicit.text = customerSystem.CurSolicitCustomersCount + "/" + customerSystem.MaxSolicitCustomersCount;
    }
    private void OnAutomaticServiceEvent()
    {
        // The result of AutomaticService() decides visibility. On false the countdown label is
        // hidden and its old text stays; on true it shows the AutomaticServiceTime string.
        if (!customerSystem.AutomaticService())
        {
            txt_AutoServing.gameObject.SetActive(false);
            return;
        }
        txt_AutoServing.gameObject.SetActive(true);
        txt_AutoServing.text = customerSystem.AutomaticServiceTime;
    }
    private void OnVideoletprofitDoubleEvent()
    {
        // Same pattern as OnAutomaticServiceEvent, applied to the doubled-profit countdown label.
        if (!customerSystem.Videoletprofitdouble())
        {
            txt_DoubleIncome.gameObject.SetActive(false);
            return;
        }
        txt_DoubleIncome.gameObject.SetActive(true);
        txt_DoubleIncome.text = customerSystem.VideoletprofitDoubleTime;
    }
    private void OnUpdateCoinEvent()
    {
        // Concatenating with an empty string turns the coin value into its default string form,
        // with no thousands separators.
        txt_Gold.text = SystemManager.BaseSystem.GetCoin() + "";
    }
    private void OnUpdataRechargeAmountEvent()
    {
        txt_RechargeAmount.text = dwcManagerSystem.DWCManagerStorage.CurRechargeAmount + "";
    }
    private void UpdataRedPackEvent()
    {
        // The stored value is divided by 10000 and shown with two decimals and the 元 suffix. For
        // example, 12345 becomes 1.2345 and displays as "1.23元".
        float money = SystemManager.BaseSystem.GetRed()* 1f / 10000;
        txt_RedPack.text = money.ToString("0.00")+"元";
    }
    private void UpdateLevelRedPackRedEvent(bool isShow)
    {
        tran_LevelRed.gameObject.SetActive(isShow);
    }

    private void VideoletprofitdoubleRedEvent(bool isShow)
    {
        tran_DoubleIncomeRed.gameObject.SetActive(isShow);
    }
    private void DailyClockRedEvent(bool isShow)
    {
        tran_DailyClockInRed.gameObject.SetActive(isShow);
    }
    private void RedPackStorageRedEvent(bool isShow)
    {
        // The two piggy-bank badges are exclusive: true shows the NowRedPackStorage badge and
        // hides the other, and false does the reverse. The bubble is then refreshed through
        // UpdateRedPackStorage, which may restart its hide timer.
        tran_NowRedPackStorageRed.gameObject.SetActive(isShow);
        tran_RedPackStorageRed.gameObject.SetActive(!isShow);
        Debug.Log("存钱罐红点=" + isShow);
        UpdateRedPackStorage();
    }
    private void DayTaskRedEvent(bool isShow)
    {
        tran_DayTaskRed.gameObject.SetActive(isShow);
    }
    private void GuideTaskRedEvent(bool isShow)
    {
        // The guide-task button likewise swaps between its No and Yes badges rather than switching
        // a single badge off.
        tran_GuideTaskRedNo.gameObject.SetActive(!isShow);
        tran_GuideTaskRedYes.gameObject.SetActive(isShow);
    }

    private void showUserInfo()
    {
        base.ShowPanel<UserInfoPanel>();
    }
    private void showInvite()
    {
        base.ShowPanel<InvitePanel>();
    }
    private void showLevelRedPack()
    {
        base.ShowPanel<LevelRedPackPanel>();
    }
    private void showDailyClockIn()
    {
        // The callback runs once the panel has opened and only logs its name.
        base.ShowPanel<DailyClockInPanel>(panel =>
        {
            GameLog.Log("打开界面");
            GameLog.Log(panel.name);
        });
    }
    private void showRedPackStorage()
    {
        base.ShowPanel<PiggyBankPanel>(panel =>
        {
            GameLog.Log("打开界面");
            GameLog.Log(panel.name);
        });
    }
    /// <summary>
    /// This lower-case button handler toggles the guide-task item, while ShowGuideTask further down
    /// only refreshes the hint animation.
    /// </summary>
    private void showGuideTask()
    {
        // When GuideTaskSystem reports the panel as shown, the stored item is hidden; otherwise a
        // new GuideTaskItem is created under tran_GuidePrant.
        if (guideTaskSystem.IsShowPanel)
        {
            HideItem(guideBasePanel);
        }
        else
        {
            ShowItem<GuideTaskItem>(tran_GuidePrant, item =>
            {
                // The item is stored before ShowGuideTask runs so that its check sees the new item
                // as active and hides the hint.
                guideBasePanel = item;
                ShowGuideTask();
            });
        }
    }
    private void showDayTask()
    {
        base.ShowPanel<TaskPanel>();
    }
    private void showDoubleIncome()
    {
        base.ShowPanel<IncomeDoublePanel>();
    }
    private void showDWCManager()
    {
        base.ShowPanel<DWCManagerPanel>();
    }
    private void showAutoSolicit()
    {
        // A normal solicit is tried first. The one-key path runs only when SolicitCustomers
        // returns false; it needs a remaining daily count above zero and a true result from
        // OneKeySolicitCustomers. Either failure shows the same tip.
        if (!customerSystem.SolicitCustomers())
        {
            if (customerSystem.CustomerInfo.Byvideoquickgetclickcount <= 0)
            {
                SystemManager.UITipsSystem.ShowTips("今日一键揽客次数为0", true);
            }
            else
            {
                if (!customerSystem.OneKeySolicitCustomers())
                {
                    SystemManager.UITipsSystem.ShowTips("今日一键揽客次数为0", true);
                }
                else
                {

                    // OneKeySolicitCustomers has already run before the ad is shown. Only the
                    // guide-task and daily-task updates wait for the reward callback, and the
                    // daily one-click task advances by 1 per rewarded ad.
                    ShowAdRewarded(() =>
                    {
                        SystemManager.GuideTaskSystem.UpdateDWCManagerData(GuideTaskEnum.AddSpeedGuest, -1, -1);
                        SystemManager.TaskSystem.UpdateDailyData((int)DayTaskEnum.OneClickCustomers,1);
                    });
                }
            }
        }
        else
        {
            // A successful normal solicit refreshes the bar and counter right away.
            OnAddSolicitCustomersEvent();
        }
    }
    private void showAutoServing()
    {
        base.ShowPanel<AutomaticServicePanel>();
    }
    public void OnRechargeAmountClick(Action shown = null)
    {
        // The amount is read once before the panel opens, and that captured number is what SetCoin
        // receives. Zero or a negative amount shows a tip and returns without invoking shown.
        int coint = dwcManagerSystem.DWCManagerStorage.CurRechargeAmount;
        if (coint <= 0)
        {
            SystemManager.UITipsSystem.ShowTips("充值金额不足", true);
            return;
        }
        base.ShowPanel<RechargeRewardsPanel>(panel =>
        {
            (panel as RechargeRewardsPanel).SetCoin(coint);
            // shown runs after SetCoin, so a caller's callback sees the panel already holding the
            // amount.
            shown?.Invoke();
        });
    }
    private void OnTaskGroupClick()
    { 
        // The backdrop is switched on for every click, whichever direction the animation index
        // takes; Show hides it again.
        img_TaskBack.gameObject.SetActive(true);
        taskGroupAnimOrder *= -1;
        taskGroupAnim.SetInteger("TaskGroupIndex", taskGroupAnimOrder);
    }

    private void ShowWithdrawPanel() {
        // The withdraw panel opens only after GetWithdrawRedDataList reports success through its
        // callback. On failure nothing opens and only a log line is written.
        SystemManager.WithdrawRedSystem.GetWithdrawRedDataList(isOK =>
        {
            if (isOK)
            {
                base.ShowPanel<WithdrawRedPanel>(panel =>
                {

                });
            }
            else
            {
                GameLog.Log("打开提现界面失败");
            }
        });
    }




    private void UpdateRedPackStorage()
    {
        // Resetting the scale to one undoes the previous shrink tween, which leaves the bubble at
        // zero scale.
        tran_RedPackStorageBg.localScale = Vector3.one;
        // When IsNowPiggyBank is true, the bubble shows NowRed and no hide timer is scheduled.
        // Otherwise it shows BrightRed and is hidden after a delay.
        if (SystemManager.PiggyBankSystem.IsNowPiggyBank())
        {
            txt_RedPackStorageTxt.text = SystemManager.PiggyBankSystem.PiggyBankInfo.NowRed+"";
        }
        else
        {
            txt_RedPackStorageTxt.text = SystemManager.PiggyBankSystem.PiggyBankInfo.BrightRed+"";
            // A bubble that is still visible means an earlier hide timer may be pending, so it is
            // deleted to keep one countdown running. This check happens before the bubble is
            // activated below.
            if (tran_RedPackStorageBg.gameObject.activeSelf)
            {
                Framework.GameEntry.TimeModule.DeleteTimeTask(timeTaskID);
            }
            // After closeRedPackStorage, the bubble shrinks to zero over 0.5 seconds and is then
            // deactivated. That deactivation is what the activeSelf check sees on the next call.
            timeTaskID = Framework.GameEntry.TimeModule.AddTimeTask((tid) =>
            {
                timeTaskID = tid;
                tran_RedPackStorageBg.DOScale(new Vector3(0f, 0f, 0f), 0.5f).OnComplete(() =>
                {
                    tran_RedPackStorageBg.gameObject.SetActive(false);
                });
            },closeRedPackStorage);
        }
        // Activated last in both branches, so the bubble is visible whenever this method has run.
        tran_RedPackStorageBg.gameObject.SetActive(true);
    }

    //刷新提示按钮状态 只刷新
    public void ShowGuideTask()
    {
        SystemManager.GuideTaskSystem.IsShowGuideTask();
        UseDecorationPanel other = base.GetPanel<UseDecorationPanel>();
        // The hint animation under the guide-task button is hidden while either the guide-task
        // item or a UseDecorationPanel is active, and shown when neither is. Both references are
        // null-checked because either panel may not exist yet.
        if ( (guideBasePanel!=null&& guideBasePanel.active) || (other!=null&& other.active))
        {
            tran_Anim.gameObject.SetActive(false);
        }
        else
        {
            tran_Anim.gameObject.SetActive(true);
        }
    }

 
}
