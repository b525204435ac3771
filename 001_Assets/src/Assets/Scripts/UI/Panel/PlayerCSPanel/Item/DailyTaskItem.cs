/*
 * Shows one daily task row. InitUI stores a task id, and UpdateUI combines that task's
 * configuration from TaskSystem.DaliyTaskDic with the player's progress record in
 * info.dailyTaskInfos. From these it sets the reward text, the progress bar, and which one of the
 * go-to button, claim button or claimed marker is visible. Start wires the two buttons: go-to
 * routes by task id to another panel, and claim opens a reward panel whose confirm callback marks
 * the record as rewarded.
 */
using Framework;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

public class DailyTaskItem : UIBase
{
    // 红包数量
    private Text txt_RedCount;
    // 任务的描述
    private Text txt_TaskData;
    // 前往按钮
    private Button btn_Goto;
    // 领取按钮
    private Button btn_Receive;
    // 领取完成
    private Transform tran_ReceiveOk;

    // 进度条
    private Image img_Bar;
    // 进度数
    private Text txt_Count;

    // 任务编号
    private int taskIndex;

    public override string UIName => "DailyTaskItem";

    /// <summary>
    /// Child paths are fixed relative to this item's prefab; if a child is renamed, Find returns
    /// null and the chained GetComponent call throws.
    /// </summary>
    public override void InitComponent()
    {
        txt_RedCount = transform.Find("Bg/RedPackImg/txt_RedCount").GetComponent<Text>();
        txt_TaskData = transform.Find("Bg/txt_TaskData").GetComponent<Text>();
        btn_Goto = transform.Find("Bg/btn_Goto").GetComponent<Button>();
        btn_Receive = transform.Find("Bg/btn_Receive").GetComponent<Button>();
        tran_ReceiveOk = transform.Find("Bg/tran_ReceiveOk").GetComponent<Transform>();
        img_Bar = transform.Find("Bg/imgBarBg/img_Bar").GetComponent<Image>();
        txt_Count = transform.Find("Bg/imgBarBg/txt_Count").GetComponent<Text>();
    }


    public override void Show()
    {
        base.Show();
    }

    public override void Start()
    {
        base.Start();

        OnClick(btn_Goto, OnClickGoto);
        OnClick(btn_Receive, OnClickReceive);

    }

    public void InitUI(int index)
    {
        // taskIndex is both the key into DaliyTaskDic and the TaskId matched in dailyTaskInfos, so
        // configuration and progress must use the same id.
        taskIndex = index;

        UpdateUI();
    }

    /// <summary>
    /// 更新状态
    /// </summary>
    public void UpdateUI()
    {
        var taskData = SystemManager.TaskSystem.DaliyTaskDic[taskIndex];
        if (taskData != null)
        {
            var taskArhive = SystemManager.TaskSystem.info.dailyTaskInfos.Find(t => t.TaskId == taskIndex);
            if (taskArhive != null)
            {
                // Reward_value is scaled by 0.0001, so 5000 becomes 0.5 and displays as "0.5元";
                // the G6 format keeps at most six significant digits.
                txt_RedCount.text = (taskData.Reward_value*0.0001f).ToString("G6") + "元";
                txt_TaskData.text = taskData.Info;

                if (taskArhive.TaskSchedule >= taskData.Condition_value)
                {
                    img_Bar.fillAmount = 1;
                    // Progress beyond the target is shown capped, so a schedule of 12 against a
                    // condition of 10 reads 10/10.
                    txt_Count.text = string.Format("{0}/{1}", taskData.Condition_value, taskData.Condition_value);

                    // 判断是否已经领取
                    if (taskArhive.IsReward)
                    {
                        btn_Goto.gameObject.SetActive(false);
                        btn_Receive.gameObject.SetActive(false);
                        tran_ReceiveOk.gameObject.SetActive(true);

                    }
                    else
                    {
                        btn_Goto.gameObject.SetActive(false);
                        btn_Receive.gameObject.SetActive(true);
                        tran_ReceiveOk.gameObject.SetActive(false);
                    }
                }
                else
                {
                    btn_Goto.gameObject.SetActive(true);
                    btn_Receive.gameObject.SetActive(false);
                    tran_ReceiveOk.gameObject.SetActive(false);

                    // The float cast prevents integer division: a schedule of 3 out of 10 fills
                    // 0.3 instead of 0.
                    img_Bar.fillAmount = taskArhive.TaskSchedule / (float)taskData.Condition_value;
                    txt_Count.text = string.Format("{0}/{1}", taskArhive.TaskSchedule, taskData.Condition_value);
                }
            }
        }
    }

    /// <summary>
    /// 点击前往
    /// </summary>
    private void OnClickGoto()
    {
        // Only ids 2 and 4 and DayTaskEnum.OneClickCustomers have a destination, so for any other
        // id this button does nothing. In each case the task panel is hidden inside the callback,
        // after the destination is opened.
        switch (taskIndex)
        {
            case 2:
                ShowPanel<AutoSolicitPanel>(item =>
                {
                    HidePanel<TaskPanel>();
                });
                break;
            case (int)DayTaskEnum.OneClickCustomers:
                ShowPanel<AutoSolicitPanel>(item =>
                {
                    HidePanel<TaskPanel>();
                });
                break;
            case 4:
                GameEntry.UIModule.GetPanel<GamePanel>().OnRechargeAmountClick(() =>
                {
                    HidePanel<TaskPanel>();
                });
                break;
        }
    }

    /// <summary>
    /// 点击领取
    /// </summary>
    private void OnClickReceive()
    {

        var taskInfo = SystemManager.TaskSystem.DaliyTaskDic[taskIndex];

        // The reward state changes only when the reward panel invokes the callback, not when this
        // button is pressed. The callback does not call UpdateUI, so this row's buttons change
        // only on a later UpdateUI call.
        ShowPanel<RedPackRewardPanel>(panel =>
        {
            (panel as RedPackRewardPanel).InitData(taskInfo.Reward_value, "每日任务", () =>
            {
                // 修改成已经领取
                var taskArchvie = SystemManager.TaskSystem.info.dailyTaskInfos.Find(t => t.TaskId == taskIndex);

                taskArchvie.IsReward = true;

                SystemManager.TaskSystem.UpdateDailyData(1, 1);

                SystemManager.TaskSystem.UpdateTaskRed();
            }, null);
        });
    }
}
