/*
 * Shows one withdrawal record: set id, then call UpdateUI, which reads that entry from the server
 * module's record list.
 */
using UnityEngine;
using UnityEngine.UI;

public class WithdrawalsRecordItem : UIBase
{
	private Text txt_prompt;

	private Text txt_Time;

	private Text txt_money;

	public int id;

	public override string UIName => "WithdrawalsRecordItem";

	public override void InitComponent()
	{
		txt_prompt = base.transform.Find("txt_prompt").GetComponent<Text>();
		txt_Time = base.transform.Find("txt_Time").GetComponent<Text>();
		txt_money = base.transform.Find("txt_money").GetComponent<Text>();
	}

	public override void Show()
	{
		base.Show();
	}

	public void UpdateUI()
	{
		// id must index an existing entry in WithDrawRecordDatas before UpdateUI runs.
		WithDrawRecordData withDrawRecordData = MainEntry.ServerModule.WithdrawRedServer.WithDrawRecordDatas[id];
		txt_prompt.text = withDrawRecordData.msg;
		// The amount is in hundredths of a yuan and is shown as a deduction, e.g. 500 becomes
		// "￥-5元".
		txt_money.text = $"￥-{withDrawRecordData.money * 0.01f:G6}元";
		txt_Time.text = withDrawRecordData.created_at;
	}
}
