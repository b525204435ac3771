/*
 * Popup that grants a one-shot batch of customers in exchange for a rewarded ad. Start wires the
 * buttons and writes the customer count into the prompt, and Show refreshes the remaining daily
 * uses on every opening. Receiving first calls the customer system's one-key solicit. The ad plays
 * only when that call returns true, and the ad's callback reports guide progress, closes the panel
 * and adds one to the daily task.
 */
using Framework;
using UnityEngine;
using UnityEngine.UI;

public class AutoSolicitPanel : UIBase
{
	private Transform tran_Bg;

	private Text txt_Prompt;

	private Button btn_Receive;

	private Button btn_Close;

	private Text txt_UseCount;

	private CustomerSystem customerSystem;

	public override string UIName => "AutoSolicitPanel";

	public override void InitComponent()
	{
		tran_Bg = base.transform.Find("tran_Bg").GetComponent<Transform>();
		txt_Prompt = base.transform.Find("tran_Bg/Bg/txt_Prompt").GetComponent<Text>();
		btn_Receive = base.transform.Find("tran_Bg/Bg/btn_Receive").GetComponent<Button>();
		btn_Close = base.transform.Find("tran_Bg/Bg/btn_Close").GetComponent<Button>();
		txt_UseCount = base.transform.Find("tran_Bg/Bg/UseCountBg/txt_UseCount").GetComponent<Text>();
	}

	public override void Start()
	{
		base.Start();
		OnClick(btn_Receive, OnReceiveClick);
		OnClick(btn_Close, ClosePanel);
		customerSystem = SystemManager.CustomerSystem;
		// The prompt is written once in Start, so it keeps the count read at that moment while the
		// panel object lives.
		txt_Prompt.text = $"立即获得{customerSystem.OneKeySolicitCustomersCount}个客人";
	}

	public override void Show()
	{
		base.Show();
		// This is refreshed in Show rather than Start because the remaining count changes between
		// openings.
		txt_UseCount.text = $"今日剩余{customerSystem.CustomerInfo.Byvideoquickgetclickcount}次";
	}

	private void OnReceiveClick()
	{
		// A false return is reported as no uses left today. Note that the solicit call runs before
		// the ad is shown.
		if (!customerSystem.OneKeySolicitCustomers())
		{
			SystemManager.UITipsSystem.ShowTips("今日一键揽客次数为0", true);
		}
		else
		{
			ShowAdRewarded(delegate
			{
				SystemManager.GuideTaskSystem.UpdateDWCManagerData(GuideTaskEnum.AddSpeedGuest, -1, -1);
				ClosePanel();
				SystemManager.TaskSystem.UpdateDailyData((int)DayTaskEnum.OneClickCustomers, 1);
			}, null, 1);
		}
	}
}
