/*
 * Shows one achievement task type as a list item, with its current reward, its progress bar and
 * either a Goto or a Receive button. Init stores the type in taskIndex and calls UpdateUI.
 * UpdateUI looks up the stage list in ArchivementDic and the saved entry whose TaskType matches.
 * That entry's receiveIndex picks the stage on show. Start wires both buttons, and each click
 * reads taskIndex at click time. Claiming a reward opens RedPackRewardPanel, and only its callback
 * moves receiveIndex on to the next stage.
 */
using System;
using DG.Tweening;
using Framework;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class AchitvementTaskItem : UIBase
{
    #region UI的组件
    private Text txt_RedCount;
    private Text txt_TaskData;
    private Button btn_Goto;
    private Button btn_Receive;
    private Image img_Bar;
    private Text txt_Count;
    #endregion
    #region 函数
    public override void InitComponent()
    {
        txt_RedCount = transform.Find("Bg/RedPackImg/txt_RedCount").GetComponent<Text>();
        txt_TaskData = transform.Find("Bg/txt_TaskData").GetComponent<Text>();
        btn_Goto = transform.Find("Bg/btn_Goto").GetComponent<Button>();
        btn_Receive = transform.Find("Bg/btn_Receive").GetComponent<Button>();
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
    /// <summary>
    /// Used three ways: as the ArchivementDic key, as the TaskType to match in the saved infos, and
    /// as the switch value in OnClickGoto.
    /// </summary>
    public int taskIndex;
    public void Init(int index)
    {
        taskIndex = index;
        UpdateUI();
    }
    public override string UIName { get => "AchitvementTaskItem"; }

    public void UpdateUI()
    {

        // The list holds the stages of this achievement in order, and receiveIndex counts how many
        // have been claimed.
        var dataList = SystemManager.TaskSystem.ArchivementDic[taskIndex];
        if (dataList != null)
        {
            var taskInfo = SystemManager.TaskSystem.info.achievementTaskInfos.Find(t => t.TaskType == taskIndex);
            if (taskInfo != null)
            {
                // When every stage is claimed, receiveIndex equals Count, and the texts, bar and
                // buttons keep their previous values.
                if (taskInfo.receiveIndex < dataList.Count)
                {
                    // reward_value is scaled by 0.0001, so 12345 shows as "1.2345元"; G6 keeps at
                    // most six significant digits.
                    txt_RedCount.text = (dataList[taskInfo.receiveIndex].reward_value * 0.0001f).ToString("G6") + "元";
                    txt_TaskData.text = dataList[taskInfo.receiveIndex].info;
                    // Progress at or past the target fills the bar and shows target/target, so
                    // schedule 12 with target 10 reads "10/10".
                    if (taskInfo.TaskSchedule >= dataList[taskInfo.receiveIndex].task_Value)
                    {
                        btn_Goto.gameObject.SetActive(false);
                        btn_Receive.gameObject.SetActive(true);
                        img_Bar.fillAmount = 1;
                        txt_Count.text = string.Format("{0}/{1}", dataList[taskInfo.receiveIndex].task_Value, dataList[taskInfo.receiveIndex].task_Value);
                    }
                    else
                    {
                        btn_Goto.gameObject.SetActive(true);
                        btn_Receive.gameObject.SetActive(false);
                        // With schedule 3 and target 10, the bar fill is 0.3 and the text is
                        // "3/10".
                        img_Bar.fillAmount = (float)taskInfo.TaskSchedule / (float)dataList[taskInfo.receiveIndex].task_Value;
                        txt_Count.text = string.Format("{0}/{1}", taskInfo.TaskSchedule, dataList[taskInfo.receiveIndex].task_Value);
                    }
                }
            }
        }
    }

    private void OnClickGoto()
    {

        // Each type opens its own destination, and the callback closes TaskPanel once that panel
        // is shown. Type 2 does nothing, type 6 only closes TaskPanel, and unlisted types return.
        switch (taskIndex)
        {
            case 1: //请求帮助
                ShowPanel<AutoSolicitPanel>(item =>
                {
                    HidePanel<TaskPanel>();
                });
                break;
            case 2: //游戏界面
                break;
            case 3://添加游戏
                ShowPanel<DWCManagerPanel>(item =>
                {
                    (item as DWCManagerPanel).GotoGamePanel();
                    HidePanel<TaskPanel>();
                });
                break;
            case 4://修饰界面
                ShowPanel<DWCManagerPanel>(item =>
                {
                    (item as DWCManagerPanel).GotoDecorationPanel();
                    HidePanel<TaskPanel>();
                });
                break;
            case 5://解锁地板
                ShowPanel<DWCManagerPanel>(item =>
                {
                    (item as DWCManagerPanel).GotoDecorationPanel();
                    HidePanel<TaskPanel>();
                });
                break;
            case 6://添加游戏
                HidePanel<TaskPanel>();
                break;
            default:
                return;
        }
    }

    private void OnClickReceive()
    {
        // Finds the current stage again at click time, so the reward granted is the stage whose
        // receiveIndex is current when the click happens.
        var taskInfo = SystemManager.TaskSystem.info.achievementTaskInfos.Find(t => t.TaskType == taskIndex);
        var dataInfo = SystemManager.TaskSystem.ArchivementDic[taskIndex][taskInfo.receiveIndex];
        ShowPanel<RedPackRewardPanel>(panel =>
         {
             (panel as RedPackRewardPanel).InitData(dataInfo.reward_value, "成就任务", () =>
               {
                   // The stage is marked claimed only here, in the reward panel's callback. The
                   // state is saved, the UpdateAchitvementUI event lets items refresh, and the
                   // task red dot is recomputed.
                   taskInfo.receiveIndex++;
                   SystemManager.TaskSystem.SaveTaskInfo();
                   GameEntry.EventModule.Dispatch("UpdateAchitvementUI");
                   SystemManager.TaskSystem.UpdateTaskRed();
               }, null);
         });
    }

    #endregion
}
