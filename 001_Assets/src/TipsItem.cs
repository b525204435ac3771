/*
 * Shows a tip message and, optionally, two star decorations. SetContent writes the same text to an
 * outer label and to an inner label nested under a background, and IsStar toggles both stars
 * together.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipsItem : UIBase
{
	private Text txt_TmpContent;

	private Transform tran_CDBg;

	private Text txt_Content;

	private Transform tran_Star1;

	private Transform tran_Star2;

	public override string UIName => "TipsItem";

	public override void InitComponent()
	{
		txt_TmpContent = base.transform.Find("txt_TmpContent").GetComponent<Text>();
		tran_CDBg = base.transform.Find("txt_TmpContent/tran_CDBg").GetComponent<Transform>();
		txt_Content = base.transform.Find("txt_TmpContent/tran_CDBg/txt_Content").GetComponent<Text>();
		tran_Star1 = base.transform.Find("txt_TmpContent/tran_Star1").GetComponent<Transform>();
		tran_Star2 = base.transform.Find("txt_TmpContent/tran_Star2").GetComponent<Transform>();
	}

	public override void Show()
	{
		base.Show();
	}

	public void SetContent(string content)
	{
		// Both labels receive the same string; txt_Content sits under tran_CDBg, which is itself a
		// child of txt_TmpContent.
		txt_TmpContent.text = (txt_Content.text = content);
	}

	public void IsStar(bool isShow)
	{
		// The two stars always share one visibility state.
		tran_Star1.gameObject.SetActive(isShow);
		tran_Star2.gameObject.SetActive(isShow);
	}
}
