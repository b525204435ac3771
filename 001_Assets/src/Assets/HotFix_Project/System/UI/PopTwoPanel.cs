/*
 * Two-choice dialog set up through ShowPopTwoPanel with a title, content and optional confirm and
 * cancel actions. OK closes the panel and runs the confirm action. The cancel and close buttons
 * share one handler, which closes the panel and runs the cancel action.
 */
using System;
using Framework;
using UnityEngine;
using UnityEngine.UI;

public class PopTwoPanel : UIBase
{
    private Action determine;
    /// <summary>
    /// Overwritten on each ShowPopTwoPanel call, so an omitted action becomes null and handlers
    /// from an earlier dialog don't carry over.
    /// </summary>
    private Action cancel;

    private Transform tran_Vessel;
    private Button btn_Ok;
    private Button btn_Cancel;
    private Button btn_close;
    private Text txt_Title;
    private Text txt_content;
    
    public override string UIName => "PopTwoPanel";

    public override void InitComponent()
    {
        tran_Vessel = transform.Find("tran_Vessel").GetComponent<Transform>();
        btn_Ok = transform.Find("tran_Vessel/Bg/btn_Ok").GetComponent<Button>();
        btn_Cancel = transform.Find("tran_Vessel/Bg/btn_Cancel").GetComponent<Button>();
        btn_close = transform.Find("tran_Vessel/Bg/btn_close").GetComponent<Button>();
        txt_Title = transform.Find("tran_Vessel/Bg/txt_Title").GetComponent<Text>();
        txt_content = transform.Find("tran_Vessel/Bg/txt_content").GetComponent<Text>();
    }

    public override void Show()
    {
        base.Show();
    }

    public override void Start()
    {
        base.Start();
        OnClick(btn_Cancel, OnClickCancle);
        OnClick(btn_Ok, OnClickDetermine);
        // Close behaves exactly like cancel, so the caller's cancel action runs either way.
        OnClick(btn_close, OnClickCancle);
    }
    
    private void OnClickDetermine()
    {
        ClosePanel();
        determine?.Invoke();
    }

    private void OnClickCancle()
    {
        ClosePanel();
        cancel?.Invoke();
    }

    /// <summary>
    /// The labels only change here, so call this after obtaining the panel; the title falls back to
    /// its default when omitted.
    /// </summary>
    public void ShowPopTwoPanel(string content, string title = "提示", Action _determine = null, Action _cancel = null)
    {
        determine = _determine;
        cancel = _cancel;
        txt_Title.text = title;
        txt_content.text = content;
    }
}
