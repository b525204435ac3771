/*
 * Shows a special customer and performs its action after a rewarded ad. SetRoleData fills in the
 * title, description and icon. It then branches on roleData.Id (1, 2 or 3) to choose the button
 * label, which reward icon is visible, the amount text and whether the remaining-uses counter
 * appears. Any other Id leaves those widgets as they were. OnReceiveClick reads the stored
 * roleData, so SetRoleData must run first. Once the ad finishes, the handler performs the action
 * for that Id, closes the panel and dispatches "LeaveTheRoom".
 */
using Framework;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 特殊NPC界面
/// </summary>
public class SpecialNpcPanel : UIBase
{
    public override string UIName => "SpecialNpcPanel";

    private Transform tran_Bg;
    private Text txt_Title;
    private Image img_Icon;
    private Text txt_Prompt;
    private Text txt_Gold;
    private Transform tran_GoldIcon;
    private Transform tran_RedIcon;
    private Button btn_Receive;
    private Text txt_Receive;
    private Button btn_Close;
    private Transform tran_UseCountBg;
    private Text txt_UseCount;

    /// <summary>
    /// Assigned by SetRoleData; the ad callback in OnReceiveClick reads its Id.
    /// </summary>
    private RoleData roleData;

    public override void InitComponent()
    {
        tran_Bg = transform.Find("tran_Bg").GetComponent<Transform>();
        txt_Title = transform.Find("tran_Bg/Bg/TitleImg/txt_Title").GetComponent<Text>();
        img_Icon = transform.Find("tran_Bg/Bg/IconMask/img_Icon").GetComponent<Image>();
        txt_Prompt = transform.Find("tran_Bg/Bg/IconMask/txt_Prompt").GetComponent<Text>();
        txt_Gold = transform.Find("tran_Bg/Bg/txt_Gold").GetComponent<Text>();
        tran_GoldIcon = transform.Find("tran_Bg/Bg/txt_Gold/tran_GoldIcon").GetComponent<Transform>();
        tran_RedIcon = transform.Find("tran_Bg/Bg/txt_Gold/tran_RedIcon").GetComponent<Transform>();
        btn_Receive = transform.Find("tran_Bg/Bg/btn_Receive").GetComponent<Button>();
        txt_Receive = transform.Find("tran_Bg/Bg/btn_Receive/txt_Receive").GetComponent<Text>();
        btn_Close = transform.Find("tran_Bg/Bg/btn_Close").GetComponent<Button>();
        tran_UseCountBg = transform.Find("tran_Bg/Bg/tran_UseCountBg").GetComponent<Transform>();
        txt_UseCount = transform.Find("tran_Bg/Bg/tran_UseCountBg/txt_UseCount").GetComponent<Text>();
    }

    public override void Start()
    {
        base.Start();

        OnClick(btn_Receive, OnReceiveClick);
        OnClick(btn_Close, ClosePanel);
    }

    public override void Show()
    {
        base.Show();
    }

    public void SetRoleData(RoleData roleData)
    {
        this.roleData = roleData;
        // Picture_name is used as the asset name without any prefix. The sprite arrives later
        // through the callback.
        GameEntry.ResourceModule.GetABAsset<Sprite>(ResourcesEnum.RoleSprite, roleData.Picture_name, sprite =>
        {
            img_Icon.sprite = sprite;
        });
        txt_Title.text = roleData.Chinese_name;
        txt_Prompt.text = roleData.Chinese_desp;
        switch (roleData.Id)
        {
            //土豪
            case 1:
                {
                    txt_Receive.text = "召唤土豪";
                    // Amount = one recharge amount × the first value of the "Richmancount" config.
                    // For example, 200 × 3 gives "+600".
                    richmancount = SystemManager.DWCManagerSystem.GetOneRechargeAmount();
                    richmancount *= SystemString.GetSystem("Richmancount").Item1;

                    // Id 1 shows the gold icon, Id 2 shows the red icon, and Id 3 hides both.
                    tran_GoldIcon.gameObject.SetActive(true);
                    tran_RedIcon.gameObject.SetActive(false);
                    txt_Gold.text = "+" + richmancount;
                    tran_UseCountBg.gameObject.SetActive(true);
                    // The counter text reads "N left today", using CurRichmantime.
                    txt_UseCount.text = string.Format("今日剩余{0}次", SystemManager.CustomerSystem.CustomerInfo.CurRichmantime);
                }
                break;
            //主播
            case 2:
                {
                    txt_Receive.text = "老铁直播";
                    // Integer division, then a floor at Livemanlowcount. For example, with
                    // GetRed() = 1000 and Livemancount = 30 the result is 33; if Livemanlowcount
                    // is 50, the panel shows "+50".
                    red = SystemManager.BaseSystem.GetRed();
                    int _count = SystemString.GetSystem("Livemancount").Item1;
                    int _countlow = SystemString.GetSystem("Livemanlowcount").Item1;
                    red = red / _count;
                    if (red < _countlow)
                    {
                        red = _countlow;
                    }
                    tran_GoldIcon.gameObject.SetActive(false);
                    tran_RedIcon.gameObject.SetActive(true);
                    txt_Gold.text = "+" + red;
                    tran_UseCountBg.gameObject.SetActive(true);
                    // Same counter, but reading CurLivemantime.
                    txt_UseCount.text = string.Format("今日剩余{0}次", SystemManager.CustomerSystem.CustomerInfo.CurLivemantime);
                }
                break;
            //闹事
            case 3:
                {
                    txt_Receive.text = "赶走他";
                    tran_GoldIcon.gameObject.SetActive(false);
                    tran_RedIcon.gameObject.SetActive(false);
                    // Id 3 shows the Chinese_desp2 text where the amount would go, and it has no
                    // use counter.
                    txt_Gold.text = roleData.Chinese_desp2;
                    tran_UseCountBg.gameObject.SetActive(false);
                }
                break;
        }
    }
    /// <summary>
    /// Written only in SetRoleData, for Id 1 and Id 2 respectively.
    /// </summary>
    int richmancount;
    int red;
    private void OnReceiveClick()
    {
        // Nothing below runs until the rewarded ad completes.
        ShowAdRewarded(() =>
        {
            // After the switch, "LeaveTheRoom" is dispatched for every Id, including ones no case
            // matches. For matched Ids, that dispatch follows ClosePanel.
            switch (roleData.Id)
            {
                //土豪
                case 1:
                    {
                        SystemManager.TaskSystem.UpdateDailyData(5, 1);
                        // Decrements the Id 1 daily count, which SetRoleData displays as
                        // CurRichmantime.
                        SystemManager.GamingRoomSystem.LessCurRichmantime();
                        ClosePanel();
                    }
                    break;
                //主播
                case 2:
                    {
                        // Decrements the Id 2 daily count, which SetRoleData displays as
                        // CurLivemantime.
                        SystemManager.GamingRoomSystem.LessCurLivemantime();
                        ClosePanel();
                    }
                    break;
                //闹事
                case 3:
                    {
                        // Id 3 sets this CustomerSystem flag and then starts the GamingRoomSystem
                        // timer.
                        SystemManager.CustomerSystem.IsCustomerCustomer = true;
                        SystemManager.GamingRoomSystem.RecordingBadmancountTimer();
                        ClosePanel();
                    }
                    break;
            }
            //离开房间
            GameEntry.EventModule.Dispatch("LeaveTheRoom");
        });
    }

}
