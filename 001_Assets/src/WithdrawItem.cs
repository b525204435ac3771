/*
 * Represents one withdrawal amount option, stored in hundredths of a yuan and shown in yuan.
 * UpdateUI compares it with the option currently chosen in WithdrawRedSystem to toggle a selection
 * marker, and it shows how many withdrawals remain for this amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class WithdrawItem : UIBase
{
	public int money;

	private Image img_Bg;

	private Transform tran_Select;

	private Text txt_WithdrawCount;

	private Text txt_Money;

	public override string UIName => "WithdrawItem";

	public override void InitComponent()
	{
		img_Bg = base.transform.Find("img_Bg").GetComponent<Image>();
		tran_Select = base.transform.Find("img_Bg/tran_Select").GetComponent<Transform>();
		txt_WithdrawCount = base.transform.Find("img_Bg/PromptCount/txt_WithdrawCount").GetComponent<Text>();
		txt_Money = base.transform.Find("img_Bg/txt_Money").GetComponent<Text>();
	}

	public override void Show()
	{
		base.Show();
	}

	public void Init(int _money)
	{
		money = _money;
		// Init(150) shows "1.5元"; G6 drops trailing zeros, so Init(100) shows "1元".
		txt_Money.text = (_money * 0.01f).ToString("G6") + "元";
	}

	public void UpdateUI()
	{
		// Selection is matched by amount alone, so any items with equal money values are selected
		// together.
		if (SystemManager.WithdrawRedSystem.GetCurWithdrawRedItemInfo().money == money)
		{
			tran_Select.gameObject.SetActive(value: true);
		}
		else
		{
			tran_Select.gameObject.SetActive(value: false);
		}
		int curWithdrawRedCount = SystemManager.WithdrawRedSystem.GetCurWithdrawRedCount(money);
		// A count of -1 means unlimited and 0 means none left; any other count is shown as the
		// remaining number, e.g. 3 gives "剩余3次".
		if (curWithdrawRedCount == -1)
		{
			txt_WithdrawCount.text = "不限制次数";
		}
		else if (curWithdrawRedCount == 0)
		{
			txt_WithdrawCount.text = "无可用次数";
		}
		else
		{
			txt_WithdrawCount.text = $"剩余{curWithdrawRedCount}次";
		}
	}
}
