/*
 * Lets the player share the game's share URL to two share targets or save it as a QR code image.
 * Three toggles set curSelectType to 0, 1 or 2. ShowTopUI changes the button label and swaps
 * between the share logo and the QR image, and OnClickShare branches on the same value. Show
 * rebuilds the QR sprite from the share URL in the server module's version data each time the
 * panel is shown.
 */
using UnityEngine;
using Framework;
using UnityEngine.UI;
using LanberelPlugins;

public class InvitePanel : UIBase
{
    public override string UIName
    {
        get
        {
            return "InvitePanel";
        }
    }
    /// <summary>
    /// 0 and 1 select the two QrcodeShare targets and 2 selects saving the QR code. Both ShowTopUI
    /// and OnClickShare handle any other value like 2.
    /// </summary>
    private int curSelectType;
    private Transform tran_Bg;
    private Transform tran_ShareLogo;
    private Image img_QRCode;
    private Toggle tog_Wecat;
    private Toggle tog_WecatFriends;
    private Toggle tog_QRCode;
    private Button btn_share;
    private Text txt_Prompt;
    private Button btn_Close;

    public override void InitComponent()
    {
        tran_Bg = transform.Find("tran_Bg").GetComponent<Transform>();
        tran_ShareLogo = transform.Find("tran_Bg/Bg/Scroll View/Viewport/Content/tran_ShareLogo").GetComponent<Transform>();
        img_QRCode = transform.Find("tran_Bg/Bg/Scroll View/Viewport/Content/img_QRCode").GetComponent<Image>();
        tog_Wecat = transform.Find("tran_Bg/Bg/Scroll View/Viewport/Content/Bottom/toggleGroup/tog_Wecat").GetComponent<Toggle>();
        tog_WecatFriends = transform.Find("tran_Bg/Bg/Scroll View/Viewport/Content/Bottom/toggleGroup/tog_WecatFriends").GetComponent<Toggle>();
        tog_QRCode = transform.Find("tran_Bg/Bg/Scroll View/Viewport/Content/Bottom/toggleGroup/tog_QRCode").GetComponent<Toggle>();
        btn_share = transform.Find("tran_Bg/Bg/Scroll View/Viewport/Content/Bottom/btn_share").GetComponent<Button>();
        txt_Prompt = transform.Find("tran_Bg/Bg/Scroll View/Viewport/Content/Bottom/btn_share/txt_Prompt").GetComponent<Text>();
        btn_Close = transform.Find("tran_Bg/Bg/Scroll View/Viewport/Content/Bottom/btn_Close").GetComponent<Button>();
    }
    public override void Start()
    {
        base.Start();
        OnClick(btn_Close, ClosePanel);
        OnClick(btn_share, OnClickShare);
        OnToggle(tog_Wecat, OnToggleWecat);
        OnToggle(tog_WecatFriends, OnToggleWecatFriends);
        OnToggle(tog_QRCode, OnToggleQRCode);
        // Set after the handlers are registered, so the change can reach OnToggleWecat and set up
        // the label and visibility for type 0.
        tog_Wecat.isOn = true;
    }

    public override void Show()
    {
        base.Show();
        // Builds a 100 by 100 code from share_url. The Unity object check below is false for a
        // null sprite, which leaves the previous sprite on img_QRCode.
        Sprite sprite = Social.GetQRCodeImage(100, 100, MainEntry.ServerModule.BeforeLoginServer.curVersionData.GameVersion.share_url);
        if (sprite)
        {
            img_QRCode.sprite = sprite;
        }
        else
        {
            Debug.Log("");
        }


    }


    private void OnToggleWecat(bool isOn)
    {
        // Only the call with isOn true updates the selection, so a toggle turning off leaves
        // curSelectType to the toggle turning on.
        if (isOn)
        {
            curSelectType = 0;
            ShowTopUI();
        }
    }
    private void OnToggleWecatFriends(bool isOn)
    {
        if (isOn)
        {
            curSelectType = 1;
            ShowTopUI();
        }
    }
    private void OnToggleQRCode(bool isOn)
    {
        if (isOn)
        {
            curSelectType = 2;
            ShowTopUI();
        }
    }
    private void ShowTopUI()
    {
        if (curSelectType == 0)
        {
            txt_Prompt.text = "分享好友";
            tran_ShareLogo.gameObject.SetActive(true);
            img_QRCode.gameObject.SetActive(false);
        }
        else if (curSelectType == 1)
        {
            txt_Prompt.text = "分享朋友圈";
            tran_ShareLogo.gameObject.SetActive(true);
            img_QRCode.gameObject.SetActive(false);
        }
        else
        {
            txt_Prompt.text = "保存二维码";
            tran_ShareLogo.gameObject.SetActive(false);
            img_QRCode.gameObject.SetActive(true);
        }
    }


    private void OnClickShare()
    {
        if (curSelectType == 0)
        {
            // The first argument matches curSelectType, so 0 and 1 pass straight through as the
            // share target.
            Social.QrcodeShare(0, MainEntry.ServerModule.BeforeLoginServer.curVersionData.GameVersion.share_url, null);
        }
        else if (curSelectType == 1)
        {
            Social.QrcodeShare(1, MainEntry.ServerModule.BeforeLoginServer.curVersionData.GameVersion.share_url, null);
        }
        else
        {
            // Saving reports its result through the callback, and each outcome shows its own tip.
            Social.QrcodeSave(MainEntry.ServerModule.BeforeLoginServer.curVersionData.GameVersion.share_url, isOk =>
            {
                if (isOk)
                {
                    SystemManager.UITipsSystem.ShowTips("二维码保存成功", true);
                }
                else
                {
                    SystemManager.UITipsSystem.ShowTips("二维码保存失败", true);
                }
            });
        }

    }
}
