/*
 * Widget showing the current step of the sequential guide task chain, with buttons to jump to the
 * matching panel or to claim the reward. The current step is guideInfo.TaskId. Its config comes
 * from guideTaskDic and its progress from the matching entry in guideInfo.InfoList. Show and Hide
 * toggle the system's IsShowPanel flag, and Hide asks GamePanel to show its own guide entry again.
 * Claiming plays a money animation, then increments TaskId, saves and redraws, so the next task
 * replaces the old one in place. When the new id has no config, the item shows a tip and hides
 * itself.
 */
using Framework;
using UnityEngine;
using UnityEngine.UI;

public class GuideTaskItem : UIBase
{
	private Transform tran_Undone;

	private Transform tran_Done;

	private Text txt_Prompt;

	private Button btn_Goto;

	private Button btn_Receive;

	private Text txt_Count;

	private Text txt_Reward;

	private Transform tran_Anim;

	private GuideTaskSystem taskSystem;

	public override string UIName => "GuideTaskItem";

	public override void InitComponent()
	{
		tran_Undone = base.transform.Find("Bg/GoldIcon/tran_Undone").GetComponent<Transform>();
		tran_Done = base.transform.Find("Bg/GoldIcon/tran_Done").GetComponent<Transform>();
		txt_Prompt = base.transform.Find("Bg/txt_Prompt").GetComponent<Text>();
		btn_Goto = base.transform.Find("Bg/btn_Goto").GetComponent<Button>();
		btn_Receive = base.transform.Find("Bg/btn_Receive").GetComponent<Button>();
		txt_Count = base.transform.Find("Bg/txt_Count").GetComponent<Text>();
		txt_Reward = base.transform.Find("Bg/RewardBg/txt_Reward").GetComponent<Text>();
		tran_Anim = base.transform.Find("Bg/tran_Anim").GetComponent<Transform>();
	}

	public override void Show()
	{
		base.Show();
		taskSystem.IsShowPanel = true;
		UpdateUI();
		SystemManager.GuideTaskSystem.IsShowGuideTask();
		tran_Anim.gameObject.SetActive(value: true);
	}

	/// <summary>
	/// Show and Hide both dereference taskSystem, so it is cached here in Awake rather than in
	/// Start.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		taskSystem = SystemManager.GuideTaskSystem;
	}

	public override void Start()
	{
		base.Start();
		OnClick(btn_Goto, OnClickGoto);
		OnClick(btn_Receive, OnClickReceive);
	}

	public override void Hide()
	{
		base.Hide();
		taskSystem.IsShowPanel = false;
		GetPanel<GamePanel>()?.ShowGuideTask();
	}

	private void UpdateUI()
	{
		// An id with no config entry is treated as the end of the chain: a "no new task" tip is
		// shown and the item hides.
		if (taskSystem.guideTaskDic.ContainsKey(taskSystem.guideInfo.TaskId))
		{
			TaskData taskData = taskSystem.guideTaskDic[taskSystem.guideInfo.TaskId];
			GuideTaskInfo guideTaskInfo = taskSystem.guideInfo.InfoList.Find((GuideTaskInfo t) => t.TaskId == taskSystem.guideInfo.TaskId);
			// If the config exists but no progress record matches the id, texts and buttons keep
			// their previous state.
			if (guideTaskInfo != null)
			{
				txt_Prompt.text = taskData.Condition_info;
				txt_Count.text = $"{guideTaskInfo.TaskSchedule}/{taskData.Condition_value}";
				// Progress that reaches the target switches the item to the claim state. For
				// example 3/3 shows Receive and the done icon, while 2/3 keeps Go and the undone
				// icon.
				if (guideTaskInfo.TaskSchedule >= taskData.Condition_value)
				{
					btn_Receive.gameObject.SetActive(value: true);
					btn_Goto.gameObject.SetActive(value: false);
					tran_Undone.gameObject.SetActive(value: false);
					tran_Done.gameObject.SetActive(value: true);
				}
				else
				{
					btn_Receive.gameObject.SetActive(value: false);
					btn_Goto.gameObject.SetActive(value: true);
					tran_Undone.gameObject.SetActive(value: true);
					tran_Done.gameObject.SetActive(value: false);
				}
				txt_Reward.text = "+" + taskData.Reward_money;
			}
		}
		else
		{
			SystemManager.UITipsSystem.ShowTips("暂无新任务", true);
			HideItem(this);
		}
	}

	private void OnClickGoto()
	{
		// This relies on UpdateUI having found the config, because the dictionary indexer throws
		// when the id is absent.
		TaskData taskData = taskSystem.guideTaskDic[taskSystem.guideInfo.TaskId];
		GuideTaskInfo guideTaskInfo = taskSystem.guideInfo.InfoList.Find((GuideTaskInfo t) => t.TaskId == taskSystem.guideInfo.TaskId);
		// Each case opens the panel where the condition can be met, passing config fields to its
		// Init where it has one, and hides this item once that panel is ready. A condition type
		// with no case does nothing.
		switch (taskData.Condition_type)
		{
		case (int)GuideTaskEnum.Buy_Adornment:
			ShowPanel<UseDecorationPanel>(delegate(PanelBase item)
			{
				(item as UseDecorationPanel).Init(taskData.Condition_param2, 0, taskData.Chinese_type, taskData.Chinese_name, true);
				HideItem(this);
			});
			break;
		case (int)GuideTaskEnum.Buy_Game:
			ShowPanel<BuyGamePanel>(delegate(PanelBase item)
			{
				(item as BuyGamePanel).Init(0, taskData.Chinese_type);
				HideItem(this);
			});
			break;
		case (int)GuideTaskEnum.Buy_Waiter:
			ShowPanel<BuyRolePanel>(delegate(PanelBase item)
			{
				(item as BuyRolePanel).Init(taskData.Chinese_type, 0);
				HideItem(this);
			});
			break;
		case (int)GuideTaskEnum.Waiter_UpLevel:
			ShowPanel<RoleUpLevelPanel>(delegate(PanelBase item)
			{
				(item as RoleUpLevelPanel).Init(taskData.Chinese_type);
				HideItem(this);
			});
			break;
		case (int)GuideTaskEnum.AddSpeedGuest:
			ShowPanel<AutoSolicitPanel>(delegate(PanelBase item)
			{
				HideItem(this);
			});
			break;
		case (int)GuideTaskEnum.DoubleReward:
			ShowPanel<IncomeDoublePanel>(delegate(PanelBase item)
			{
				HideItem(this);
			});
			break;
		case (int)GuideTaskEnum.Auto_Service:
			ShowPanel<AutomaticServicePanel>(delegate(PanelBase item)
			{
				HideItem(this);
			});
			break;
		}
	}

	private void OnClickReceive()
	{
		TaskData taskData = taskSystem.guideTaskDic[taskSystem.guideInfo.TaskId];
		// The rest of the claim waits for the money animation's completion callback, which starts
		// from this item's position.
		SystemManager.UITipsSystem.MoneyAnim(taskData.Reward_money, transform.position, delegate
		{
			// The analytics event fires only for ids 2 through 5, and it uses the id before the
			// increment below.
			if (taskSystem.guideInfo.TaskId < 6 && taskSystem.guideInfo.TaskId > 1)
			{
				MainEntry.BuriedPointModule.GetTelmeZoBuriedPoint().SetEvent($"guide_{taskSystem.guideInfo.TaskId}");
			}
			// Advancing the id, saving, and then calling UpdateUI shows the next task, or hides
			// the item if no config exists for it.
			taskSystem.guideInfo.TaskId++;
			taskSystem.guideInfo.InfoList.Find((GuideTaskInfo t) => t.TaskId == taskSystem.guideInfo.TaskId);
			taskSystem.SaveTaskList();
			UpdateUI();
			SystemManager.GuideTaskSystem.UpdateGuideTaskRed();
		}, true, 10);
	}

	public override void OnDisable()
	{
		base.OnDisable();
	}
}
