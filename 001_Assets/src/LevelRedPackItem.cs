/*
 * One row of the level red-packet list, identified by the level number passed to Init. UpdateUI
 * joins the saved state for that level with its config. It then shows the cash amount and the
 * progress toward the required customer count, and picks one of three looks. Claiming opens
 * RedPackRewardPanel with the configured reward. That panel's callback marks the level as claimed,
 * saves, redraws the row and calls UpdateRed.
 */
using Framework;
using UnityEngine;
using UnityEngine.UI;

public class LevelRedPackItem : UIBase
{
	private Text txt_RedCount;

	private Image img_SilderBar;

	private Text txt_SilderTxt;

	private Text txt_Prompt;

	private Button btn_Receive;

	private Transform tran_ReceiveOk;

	private Transform tran_GetOn;

	private int itemIndex;

	public override string UIName => "LevelRedPackItem";

	public override void InitComponent()
	{
		txt_RedCount = base.transform.Find("RedPackImg/txt_RedCount").GetComponent<Text>();
		img_SilderBar = base.transform.Find("Silder/img_SilderBar").GetComponent<Image>();
		txt_SilderTxt = base.transform.Find("Silder/txt_SilderTxt").GetComponent<Text>();
		txt_Prompt = base.transform.Find("txt_Prompt").GetComponent<Text>();
		btn_Receive = base.transform.Find("btn_Receive").GetComponent<Button>();
		tran_ReceiveOk = base.transform.Find("tran_ReceiveOk").GetComponent<Transform>();
		tran_GetOn = base.transform.Find("tran_GetOn").GetComponent<Transform>();
	}

	public override void Show()
	{
		base.Show();
		UpdateUI();
	}

	public override void Start()
	{
		base.Start();
		OnClick(btn_Receive, OnClickReceiveBtn);
	}

	/// <summary>
	/// Init must run before Show, since UpdateUI looks up both records by this value. It is matched
	/// against the level field, not a list position.
	/// </summary>
	public void Init(int index)
	{
		itemIndex = index;
	}

	public void UpdateUI()
	{
		LevelRedPackSystem levelRedPackSystem = SystemManager.LevelRedPackSystem;
		LevelRedPackInfo levelRedPackInfo = levelRedPackSystem.levelRedPackInfo.levelRedPackInfos.Find((LevelRedPackInfo t) => t.level == itemIndex);
		LevelRedPackData levelRedPackData = levelRedPackSystem.levelRedPackDatas.Find((LevelRedPackData t) => t.Level == itemIndex);
		// If either record is missing, the row keeps whatever it last displayed.
		if (levelRedPackInfo == null || levelRedPackData == null)
		{
			return;
		}
		txt_Prompt.text = $"接待{levelRedPackData.Man_in}名客人可领取";
		// The stored reward is scaled by one ten-thousandth. For example 15000 becomes 1.5, and
		// "G6" prints it as "1.5" with at most six significant digits.
		float rewardYuan = levelRedPackData.Reward * 0.0001f;
		txt_RedCount.text = rewardYuan.ToString("G6") + "元";
		// Example: 30 customers of a target of 50 gives a fill of 0.6. A count past the target
		// gives a ratio above 1.
		img_SilderBar.fillAmount = (float)SystemManager.LevelRedPackSystem.levelRedPackInfo.ItemCount / (float)levelRedPackData.Man_in;
		// The counter text is capped at the target, so 70 of 50 shows "50/50".
		if (SystemManager.LevelRedPackSystem.levelRedPackInfo.ItemCount >= levelRedPackData.Man_in)
		{
			txt_SilderTxt.text = $"{levelRedPackData.Man_in}/{levelRedPackData.Man_in}";
		}
		else
		{
			txt_SilderTxt.text = $"{SystemManager.LevelRedPackSystem.levelRedPackInfo.ItemCount}/{levelRedPackData.Man_in}";
		}
		// State 1 shows the claim button, state 2 shows the claimed mark, and any other value
		// shows the in-progress mark.
		if (levelRedPackInfo.ItemState == 1)
		{
			btn_Receive.gameObject.SetActive(value: true);
			tran_ReceiveOk.gameObject.SetActive(value: false);
			tran_GetOn.gameObject.SetActive(value: false);
		}
		else if (levelRedPackInfo.ItemState == 2)
		{
			btn_Receive.gameObject.SetActive(value: false);
			tran_ReceiveOk.gameObject.SetActive(value: true);
			tran_GetOn.gameObject.SetActive(value: false);
		}
		else
		{
			btn_Receive.gameObject.SetActive(value: false);
			tran_ReceiveOk.gameObject.SetActive(value: false);
			tran_GetOn.gameObject.SetActive(value: true);
		}
	}

	private void OnClickReceiveBtn()
	{
		ShowPanel<RedPackRewardPanel>(delegate(PanelBase panel)
		{
			RedPackRewardPanel redPackRewardPanel = panel as RedPackRewardPanel;
			LevelRedPackSystem levelRedPackSystem = SystemManager.LevelRedPackSystem;
			LevelRedPackData data = levelRedPackSystem.levelRedPackDatas.Find((LevelRedPackData t) => t.Level == itemIndex);
			redPackRewardPanel.InitData(data.Reward, "等级红包", delegate
			{
				// The state changes to 2 only inside the reward panel's callback, so closing that
				// panel without the callback leaves the row claimable.
				levelRedPackSystem.levelRedPackInfo.levelRedPackInfos.Find((LevelRedPackInfo t) => t.level == itemIndex).ItemState = 2;
				SystemManager.LevelRedPackSystem.SaveLevelRedPack();
				UpdateUI();
				SystemManager.LevelRedPackSystem.UpdateRed();
			}, null);
		});
	}
}
