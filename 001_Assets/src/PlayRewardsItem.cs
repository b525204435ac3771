/*
 * Displays two reward amounts in text fields and exposes the object's CanvasGroup, which is looked
 * up in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayRewardsItem : UIBase
{
	private Text txt_Money;

	private Text txt_Red;

	public override string UIName => "PlayRewardsItem";

	public CanvasGroup CanvasGroup { get; set; }

	public override void InitComponent()
	{
		txt_Money = base.transform.Find("RewardVessel/Money/txt_Money").GetComponent<Text>();
		txt_Red = base.transform.Find("RewardVessel/Red/txt_Red").GetComponent<Text>();
	}

	public override void Awake()
	{
		base.Awake();
		// CanvasGroup stays null until Awake runs, and is null if the object has no CanvasGroup
		// component.
		CanvasGroup = base.gameObject.GetComponent<CanvasGroup>();
	}

	public override void Show()
	{
		base.Show();
	}

	public void SetRewards(int price, int money)
	{
		// string.Concat turns the int into plain decimal text, e.g. 25 becomes "25"; price fills
		// the money label and money fills the red label.
		txt_Money.text = string.Concat(price);
		txt_Red.text = string.Concat(money);
	}
}
