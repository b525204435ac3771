/*
 * Single-button message dialog. Callers fill in the title, content and an optional confirm action
 * through ShowPopOnePanel. The OK button closes the panel and then runs that action, if there is
 * one.
 */
using System;
using Framework;
using UnityEngine;
using UnityEngine.UI;

public class PopOnePanel : UIBase
{
    private Transform tran_Vessel;
    private Button btn_Ok;
    private Text txt_Title;
    private Text txt_content;
    /// <summary>
    /// Replaced on each ShowPopOnePanel call, so passing null clears any earlier action.
    /// </summary>
    private Action determine;

    public override string UIName => "PopOnePanel";

    public override void InitComponent()
    {
        tran_Vessel = transform.Find("tran_Vessel").GetComponent<Transform>();
        btn_Ok = transform.Find("tran_Vessel/Bg/btn_Ok").GetComponent<Button>();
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
        OnClick(btn_Ok, OnClickDetermine);
    }
    
    private void OnClickDetermine()
    {
        ClosePanel();
        determine?.Invoke();
    }

    public void ShowPopOnePanel(string content, string title = "提示", Action _determine = null)
    {
        determine = _determine;
        txt_Title.text = title;
        txt_content.text = content;
    }
}
