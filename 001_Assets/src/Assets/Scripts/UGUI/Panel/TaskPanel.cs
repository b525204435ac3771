/*
 * Shows a three-tab task window: daily tasks, achievement tasks and a timed special task. Start
 * wires the buttons and tabs, builds one list item per daily task and one per achievement type
 * that still has stages to claim, opens the daily tab, and subscribes to refresh events that
 * redraw those items. Show and the timer event redraw the special tab from config and the
 * game-room state. Claiming the special reward goes through a rewarded ad. Each tab switch
 * recomputes the red badges on the tabs.
 */
using System.Collections.Generic;
using DG.Tweening;
using Framework;
using UnityEngine;
using UnityEngine.UI;

public class TaskPanel : UIBase
{
    public override string UIName => "TaskPanel";
    #region 组件

    private Transform tran_Bg;
    private Button btn_Close;
    private Text txt_Title;

    private Toggle tog_DailyTask;
    private Transform tran_DailyRed;
    private Toggle tog_AchievementTask;
    private Transform tran_AchievementRed;
    private Toggle tog_SpecialTask;

    private Transform tran_DailyTask;
    private Transform tran_DailyTaskContent;

    private Transform tran_AchitvementTask;
    private Transform tran_Achitvement;

    private Transform tran_SpecialTask;
    private Transform tran_SpecialShow;
    private Text txt_NpcName;
    private Text txt_Introduction;
    private Text txt_Reward1;
    private Text txt_Reward2;
    private Text txt_Reward3;
    private Image img_Silder;
    private Text txt_SliderTime;
    private Transform tran_GetOn;
    private Button btn_Receive;
    private Text txt_Receive;
    private Transform tran_SpecialUnShow;
    #endregion

    /// <summary>
    /// Items built in Start are kept here so that refresh events can update them in place instead
    /// of rebuilding the lists.
    /// </summary>
    private List<DailyTaskItem> dailyTaskItems = new List<DailyTaskItem>();
    private List<AchitvementTaskItem> achitvementTaskItem = new List<AchitvementTaskItem>();

    /// <summary>
    /// Reward amounts of the current special task. UpdateSpecialTaskEvent sets them and
    /// OnClickReceive reads them later to play the reward animations, so they hold whatever the
    /// last redraw stored.
    /// </summary>
    int red;
    int money;

    public override void InitComponent()
    {
        tran_Bg = transform.Find("tran_Bg").GetComponent<Transform>();
        btn_Close = transform.Find("tran_Bg/Bg/btn_Close").GetComponent<Button>();
        txt_Title = transform.Find("tran_Bg/Bg/TitleImg/txt_Title").GetComponent<Text>();

        tog_DailyTask = transform.Find("tran_Bg/Bg/ToggleGroup/tog_DailyTask").GetComponent<Toggle>();
        tran_DailyRed = transform.Find("tran_Bg/Bg/ToggleGroup/tog_DailyTask/tran_DailyRed").GetComponent<Transform>();
        tog_AchievementTask = transform.Find("tran_Bg/Bg/ToggleGroup/tog_AchievementTask").GetComponent<Toggle>();
        tran_AchievementRed = transform.Find("tran_Bg/Bg/ToggleGroup/tog_AchievementTask/tran_AchievementRed").GetComponent<Transform>();
        tog_SpecialTask = transform.Find("tran_Bg/Bg/ToggleGroup/tog_SpecialTask").GetComponent<Toggle>();

        tran_DailyTask = transform.Find("tran_Bg/Bg/Content/tran_DailyTask").GetComponent<Transform>();
        tran_DailyTaskContent = transform.Find("tran_Bg/Bg/Content/tran_DailyTask/Viewport/tran_DailyTaskContent").GetComponent<Transform>();

        tran_AchitvementTask = transform.Find("tran_Bg/Bg/Content/tran_AchitvementTask").GetComponent<Transform>();
        tran_Achitvement = transform.Find("tran_Bg/Bg/Content/tran_AchitvementTask/Viewport/tran_Achitvement").GetComponent<Transform>();

        tran_SpecialTask = transform.Find("tran_Bg/Bg/Content/tran_SpecialTask").GetComponent<Transform>();
        tran_SpecialShow = transform.Find("tran_Bg/Bg/Content/tran_SpecialTask/tran_SpecialShow").GetComponent<Transform>();
        txt_NpcName = transform.Find("tran_Bg/Bg/Content/tran_SpecialTask/tran_SpecialShow/TopBg/txt_NpcName").GetComponent<Text>();
        txt_Introduction = transform.Find("tran_Bg/Bg/Content/tran_SpecialTask/tran_SpecialShow/TopBg/txt_Introduction").GetComponent<Text>();
        txt_Reward1 = transform.Find("tran_Bg/Bg/Content/tran_SpecialTask/tran_SpecialShow/Bottom/Reward1/txt_Reward1").GetComponent<Text>();
        txt_Reward2 = transform.Find("tran_Bg/Bg/Content/tran_SpecialTask/tran_SpecialShow/Bottom/Reward2/txt_Reward2").GetComponent<Text>();
        txt_Reward3 = transform.Find("tran_Bg/Bg/Content/tran_SpecialTask/tran_SpecialShow/Bottom/Reward3/txt_Reward3").GetComponent<Text>();
        img_Silder = transform.Find("tran_Bg/Bg/Content/tran_SpecialTask/tran_SpecialShow/Bottom/Time/Silder/img_Silder").GetComponent<Image>();
        txt_SliderTime = transform.Find("tran_Bg/Bg/Content/tran_SpecialTask/tran_SpecialShow/Bottom/Time/Silder/txt_SliderTime").GetComponent<Text>();
        tran_GetOn = transform.Find("tran_Bg/Bg/Content/tran_SpecialTask/tran_SpecialShow/Bottom/Time/tran_GetOn").GetComponent<Transform>();
        btn_Receive = transform.Find("tran_Bg/Bg/Content/tran_SpecialTask/tran_SpecialShow/Bottom/Time/btn_Receive").GetComponent<Button>();
        txt_Receive = transform.Find("tran_Bg/Bg/Content/tran_SpecialTask/tran_SpecialShow/Bottom/Time/btn_Receive/txt_Receive").GetComponent<Text>();
        tran_SpecialUnShow = transform.Find("tran_Bg/Bg/Content/tran_SpecialTask/tran_SpecialUnShow").GetComponent<Transform>();
    }

    public override void Show()
    {
        base.Show();
        // Runs on every show, so the special tab reflects the current timer each time the panel
        // opens and not only on first build.
        InitLoadSpecialTaskItem();
    }

    public override void Start()
    {
        base.Start();
        OnClick(btn_Close, ClosePanel);
        OnToggle(tog_DailyTask, ShowDailyTaskPanel);
        OnToggle(tog_AchievementTask, ShowAchitvement);
        OnToggle(tog_SpecialTask, showSpecialTask);
        OnClick(btn_Receive, OnClickReceive);

        // The item lists are built once here. Later changes reach them through the two event
        // listeners below, not by rebuilding.
        InitLoadDailyTaskItem();
        InitLoadAchitvement();

        // Called directly so that the daily page is visible and the badges are set on first open,
        // even if the toggle raised no change event.
        ShowDailyTaskPanel(true);

        GameEntry.EventModule.AddListener("UpdateAchitvementUI", UpdateAchitvement);
        GameEntry.EventModule.AddListener("UpdateDailyTaskUI", UpdateDailyTaskUI);
    }

    public override void OnEnable()
    {
        base.OnEnable();
        // This listener is tied to enable and disable, so timer updates arrive only while the
        // panel is active. OnDisable removes the same handler.
        GameEntry.EventModule.AddListener<int, int>("MysteryManTime", UpdateSpecialTaskEvent);
    }

    public override void OnDisable()
    {
        base.OnDisable();
        GameEntry.EventModule.RemoveListener<int, int>("MysteryManTime", UpdateSpecialTaskEvent);
    }

    public override void Hide()
    {
        base.Hide();
    }

    /// <summary>
    /// Tab handlers act only on the true call. A toggle turning off is ignored, because the handler
    /// of the newly selected tab shows its own page and hides the others.
    /// </summary>
    private void ShowDailyTaskPanel(bool isOn)
    {
        if (isOn)
        {
            tran_DailyTask.gameObject.SetActive(true);
            tran_AchitvementTask.gameObject.SetActive(false);
            tran_SpecialTask.gameObject.SetActive(false);
            UpdateRed();
        }
    }

    private void ShowAchitvement(bool isOn)
    {
        if (isOn)
        {
            tran_DailyTask.gameObject.SetActive(false);
            tran_AchitvementTask.gameObject.SetActive(true);
            tran_SpecialTask.gameObject.SetActive(false);
            UpdateRed();
        }
    }

    private void showSpecialTask(bool isOn)
    {
        if (isOn)
        {
            tran_DailyTask.gameObject.SetActive(false);
            tran_AchitvementTask.gameObject.SetActive(false);
            tran_SpecialTask.gameObject.SetActive(true);
            UpdateRed();
        }
    }

    /// <summary>
    /// Makes one DailyTaskItem for each key of DaliyTaskDic and gives it that key. Items are added
    /// to dailyTaskItems inside the callback, so the list fills as ShowItem delivers them.
    /// </summary>
    private void InitLoadDailyTaskItem()
    {
        foreach (var item in SystemManager.TaskSystem.DaliyTaskDic)
        {
            ShowItem<DailyTaskItem>(tran_DailyTaskContent, (tmp) =>
            {
                DailyTaskItem dailyTaskItem = tmp as DailyTaskItem;
                dailyTaskItem.InitUI(item.Key);
                dailyTaskItems.Add(dailyTaskItem);
            });
        }
    }

    private void InitLoadAchitvement()
    {
        foreach (var item in SystemManager.TaskSystem.ArchivementDic)
        {
            // An achievement type gets an item only while its receiveIndex is below the number of
            // stages in its entry. For example, with 5 stages and receiveIndex 5, every stage is
            // claimed and no item is made.
            if (SystemManager.TaskSystem.info.achievementTaskInfos.Find((t) => t.TaskType == item.Key).receiveIndex < item.Value.Count)
            {
                ShowItem<AchitvementTaskItem>(tran_Achitvement, (tmp) =>
                {
                    AchitvementTaskItem achitvementTaskItem = tmp as AchitvementTaskItem;
                    achitvementTaskItem.Init(item.Key);
                    this.achitvementTaskItem.Add(achitvementTaskItem);
                });
            }
        }
    }

    private void InitLoadSpecialTaskItem()
    {
        // The introduction text comes from RoleConfig entry 4. The null-conditional leaves the
        // text null if that entry is missing.
        txt_Introduction.text = RoleConfig.Get(4)?.Chinese_desp;

        int MysteryManIndex = SystemManager.ArchiveSystem.CustomerInfo.MysteryManIndex;
        int time = SystemManager.GamingRoomSystem.GetMysteryManByTime();
        // Feeds the saved mystery-man index and the current elapsed time into the same redraw that
        // the timer event uses.
        UpdateSpecialTaskEvent(MysteryManIndex, time);
    }

    /// <summary>
    /// Called through the "UpdateDailyTaskUI" event. Each existing item redraws itself, and then
    /// the badges are recomputed.
    /// </summary>
    private void UpdateDailyTaskUI()
    {
        for (int i = 0; i < dailyTaskItems.Count; i++)
        {
            dailyTaskItems[i].UpdateUI();
        }

        UpdateRed();
    }

    private void UpdateAchitvement()
    {
        // First removes items whose type has reached receiveIndex >= stage count. It destroys the
        // view and drops it from the list, so the loop below updates only the remaining items.
        foreach (var item in SystemManager.TaskSystem.ArchivementDic)
        {
            AchitvementTaskItem doneItem = achitvementTaskItem.Find((t) => t.taskIndex == item.Key);
            if (doneItem != null && SystemManager.TaskSystem.info.achievementTaskInfos.Find((t) => t.TaskType == item.Key).receiveIndex >= item.Value.Count)
            {
                GameEntry.UIModule.Destroy(doneItem);
                achitvementTaskItem.Remove(doneItem);
            }
        }

        for (int i = 0; i < achitvementTaskItem.Count; i++)
        {
            achitvementTaskItem[i].UpdateUI();
        }
    }

    private void UpdateSpecialTaskEvent(int index, int time)
    {
        // When no task has been received, the placeholder replaces the task details and nothing
        // else is updated.
        bool isShow = SystemManager.GamingRoomSystem.IsMysteyTaskReceive();
        tran_SpecialShow.gameObject.SetActive(isShow);
        tran_SpecialUnShow.gameObject.SetActive(!isShow);

        if (isShow)
        {
            // Config keys are built from the index. Index 2 reads "OldManInReward21" for the red
            // and money amounts, "OldManInReward22" for the added minutes and "OldManInTime2" for
            // the required minutes.
            red = SystemConstantConfig.Get($"OldManInReward{index}1").Value_1;
            money = SystemConstantConfig.Get($"OldManInReward{index}1").Value_2;
            int maxTime = SystemConstantConfig.Get($"OldManInTime{index}").Value_1;
            int addTime = SystemConstantConfig.Get($"OldManInReward{index}2").Value_1;

            // red is scaled by 0.0001 and shown with two decimals, so red 12345 gives "1.23"
            // before the unit suffix.
            txt_Reward1.text = (red * .0001f).ToString("0.00") + "元";
            txt_Reward2.text = money.ToString();
            txt_Reward3.text = addTime + "分钟";

            // When IsMysteryTask reports true, the bar is drawn full and the claim button replaces
            // the in-progress marker.
            if (SystemManager.GamingRoomSystem.IsMysteryTask())
            {
                img_Silder.fillAmount = 1;
                txt_SliderTime.text = $"{maxTime}分钟/{maxTime}分钟";
                btn_Receive.gameObject.SetActive(true);
                tran_GetOn.gameObject.SetActive(false);
            }
            else
            {
                // time is in seconds and maxTime is in minutes. With maxTime 30 and time 900, the
                // fill is 900 / 1800 = 0.5 and the text shows 15.00 of 30 minutes.
                img_Silder.fillAmount = time / (maxTime * 60f);
                float minutes = time / 60f;
                txt_SliderTime.text = $"{minutes.ToString("0.00")}分钟/{maxTime}分钟";
                btn_Receive.gameObject.SetActive(false);
                tran_GetOn.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Claiming first plays a rewarded ad, and only its callback hides the panel and sends the
    /// claim. If the claim reports a reward, the stored red and money amounts animate from the
    /// button. The special tab is then redrawn either way.
    /// </summary>
    void OnClickReceive()
    {
        ShowAdRewarded(() =>
        {
            HidePanel(this);
            SystemManager.GamingRoomSystem.MysteryManReceive((isReward) =>
            {
                if (isReward)
                {
                    SystemManager.UITipsSystem.RedAnim(red, btn_Receive.transform.position, null, false, 10);
                    SystemManager.UITipsSystem.MoneyAnim(money, btn_Receive.transform.position, null, false, 10);
                }

                InitLoadSpecialTaskItem();
            });
        }, null, 1);
    }

    /// <summary>
    /// Each badge shows only while its own tab is not selected and the task system reports
    /// something ready on it, so the badge of the tab in view stays hidden.
    /// </summary>
    void UpdateRed()
    {
        if ((tog_DailyTask.isOn || tog_SpecialTask.isOn) && SystemManager.TaskSystem.GetArchivementIsOk())
        {
            tran_AchievementRed.gameObject.SetActive(true);
        }
        else
        {
            tran_AchievementRed.gameObject.SetActive(false);
        }

        if ((tog_AchievementTask.isOn || tog_SpecialTask.isOn) && SystemManager.TaskSystem.GetDaliyIsOk())
        {
            tran_DailyRed.gameObject.SetActive(true);
        }
        else
        {
            tran_DailyRed.gameObject.SetActive(false);
        }
    }
}
