/*
 * Popup that turns on automatic income collection for a period in exchange for a rewarded ad. Each
 * Show rebuilds the duration and remaining-uses texts from the "Waitertime" config and the saved
 * customer info. Receiving checks the saved daily count before showing the ad. The ad callback
 * then enables the service through the customer system, redraws, closes and reports guide
 * progress.
 */
using Framework;
using UnityEngine;
using UnityEngine.UI;

public class AutomaticServicePanel : UIBase
{
	private Transform tran_Bg;

	private Text txt_Prompt;

	private Button btn_Receive;

	private Button btn_Close;

	private Text txt_UseCount;

	public override string UIName => "AutomaticServicePanel";

	public override void InitComponent()
	{
		tran_Bg = base.transform.Find("tran_Bg").GetComponent<Transform>();
		txt_Prompt = base.transform.Find("tran_Bg/Bg/txt_Prompt").GetComponent<Text>();
		btn_Receive = base.transform.Find("tran_Bg/Bg/btn_Receive").GetComponent<Button>();
		btn_Close = base.transform.Find("tran_Bg/Bg/btn_Close").GetComponent<Button>();
		txt_UseCount = base.transform.Find("tran_Bg/Bg/UseCountBg/txt_UseCount").GetComponent<Text>();
	}

	public override void Show()
	{
		base.Show();
		UpdateUI();
	}

	public override void Hide()
	{
		base.Hide();
	}

	public override void Start()
	{
		base.Start();
		OnClick(btn_Close, ClosePanel);
		OnClick(btn_Receive, OnClickReceive);
	}

	private void UpdateUI()
	{
		int waiterTime = SystemString.GetSystem("Waitertime").Item1;
		CustomerInfo customerInfo = SystemManager.ArchiveSystem.CustomerInfo;
		// The config value is divided by 60 with integer division. For example 150 shows as 2
		// minutes, and anything under 60 shows as 0.
		txt_Prompt.text = $"{waiterTime / 60}分钟内自动收取所有收益";
		txt_UseCount.text = $"今日剩余{customerInfo.Waitermaxvideocount}次";
	}

	private void OnClickReceive()
	{
		// The ad is offered only while the saved count is positive. This panel reads the count but
		// never changes it.
		if (SystemManager.ArchiveSystem.CustomerInfo.Waitermaxvideocount <= 0)
		{
			SystemManager.UITipsSystem.ShowTips("今日次数已达上限", true);
			return;
		}
		ShowAdRewarded(delegate
		{
			SystemManager.CustomerSystem.SetAutomaticService();
			// Redraws from the saved info after SetAutomaticService has run, and before the panel
			// closes.
			UpdateUI();
			ClosePanel();
			SystemManager.GuideTaskSystem.UpdateDWCManagerData(GuideTaskEnum.Auto_Service, -1, -1);
		}, null, 1);
	}
}
