/*
 * Shows one mini-game entry in a list and routes clicks to a buy panel or an upgrade panel. Init
 * sets the name and icon. The caller then picks one of ShowBuy, ShowLevelUp, ShowBuyOk or
 * ShowNoUnLock, and each of these sets the visible badge, button interactivity and red dot.
 * ShowBuy, ShowLevelUp and ShowBuyOk also set buttonState. A click clears the red dot, dispatches
 * a "DWCMagGame" event and uses buttonState to choose the panel. GetRedState exposes the red-dot
 * flag to the owner.
 */
using Framework;
using UnityEngine;
using UnityEngine.UI;

public class GameItem : UIBase
{
    private Button btn_BgBtn;
    private Transform tran_red;
    private Image img_GameIcon;
    private Text txt_GameName;
    private Transform tran_BuyImg;
    private Text txt_Gold;
    private Transform tran_UpLevel;
    private Transform tran_BuyOk;
    private Transform tran_NotUnlocked;
    private Transform tran_NotUnlockedMask;
    /// <summary>
    /// This value is read on click: 0 and 2 open BuyGamePanel, and 1 opens GameUpLevelPanel.
    /// ShowNoUnLock leaves the value unchanged but disables the button.
    /// </summary>
    public int buttonState = 0;//标记按钮状态 1为升级 0为购买 2为已拥有

    public override string UIName => "GameItem";
    
    private DWCGameItem _game;
    //由外面传输过来的物品名传输使用
    public string gameName { set; get; }
    
    //装修物品等级
    public int Level { set; get; }

    //红点显示bool值
    private bool IsShowRed = false;
    public override void InitComponent()
    {
        btn_BgBtn = transform.Find("btn_BgBtn").GetComponent<Button>();
        tran_red = transform.Find("btn_BgBtn/tran_red").GetComponent<Transform>();
        img_GameIcon = transform.Find("btn_BgBtn/img_GameIcon").GetComponent<Image>();
        txt_GameName = transform.Find("btn_BgBtn/txt_GameName").GetComponent<Text>();
        tran_BuyImg = transform.Find("btn_BgBtn/tran_BuyImg").GetComponent<Transform>();
        txt_Gold = transform.Find("btn_BgBtn/tran_BuyImg/txt_Gold").GetComponent<Text>();
        tran_UpLevel = transform.Find("btn_BgBtn/tran_UpLevel").GetComponent<Transform>();
        tran_BuyOk = transform.Find("btn_BgBtn/tran_BuyOk").GetComponent<Transform>();
        tran_NotUnlocked = transform.Find("btn_BgBtn/tran_NotUnlocked").GetComponent<Transform>();
        tran_NotUnlockedMask = transform.Find("btn_BgBtn/tran_NotUnlockedMask").GetComponent<Transform>();
    }

    public override void Show()
    {
        base.Show();

    }

    public override void Start()
    {
        base.Start();

        OnClick(btn_BgBtn, OnBuyGameClick);
    }

    /// <summary>
    /// 初始化运动物品的小游戏
    /// </summary>
    public void Init(DWCGameItem game)
    {
        _game = game;
        // gameName is the key for the config lookup in ShowBuy and is passed to both panels, so
        // Init must run before ShowBuy or any click.
        gameName = game.chinese_name;
        txt_GameName.text = game.chinese_name;
        GameEntry.ResourceModule.GetABAsset<Sprite>(ResourcesEnum.UI_Image,game.game_icon,(Sprite sprite) =>
        {
            img_GameIcon.sprite = sprite;
        });
    }

    /// <summary>
    /// 点击购买游戏
    /// </summary>
    private void OnBuyGameClick()
    {
        IsShowRed = false;
        tran_red.gameObject.SetActive(false);
        // The red dot is cleared before the panel opens, so GetRedState returns false until a Show
        // method sets it again.
        GameEntry.EventModule.Dispatch("DWCMagGame");
        //已经升级满了或者需要购买
        if (buttonState == 0 || buttonState == 2)
        {
            //判断购买还是满级
            ShowPanel<BuyGamePanel>(item =>
            {
                //弹出购买游戏界面
                (item as BuyGamePanel).Init(buttonState, gameName);
            });
        }
        else if (buttonState == 1)
        {
            ShowPanel<GameUpLevelPanel>(item =>
            {
                //弹出升级游戏界面
                (item as GameUpLevelPanel).Init(gameName);
            });
        }
    }

    /// <summary>
    /// 已经解锁
    /// </summary>
    public void ShowUnLock()
    {
        // Only the lock overlays are hidden here. The button stays non-interactable until ShowBuy,
        // ShowLevelUp or ShowBuyOk enables it again.
        tran_NotUnlockedMask.gameObject.SetActive(false);
        tran_NotUnlocked.gameObject.SetActive(false);
    }
    /// <summary>
    ///  未解锁
    /// </summary>
    public void ShowNoUnLock()
    {
        tran_UpLevel.gameObject.SetActive(false);
        tran_BuyOk.gameObject.SetActive(false);
        tran_BuyImg.gameObject.SetActive(false);
        tran_NotUnlocked.gameObject.SetActive(true);
        tran_NotUnlockedMask.gameObject.SetActive(true);
        btn_BgBtn.interactable = false;
        IsShowRed = false;
        tran_red.gameObject.SetActive(false);
    }
    /// <summary>
    /// 购买时
    /// </summary>
    public void ShowBuy()
    {
        buttonState = 0;
        tran_BuyImg.gameObject.SetActive(true);
        tran_BuyOk.gameObject.SetActive(false);
        tran_UpLevel.gameObject.SetActive(false);
        btn_BgBtn.interactable = true;
        // The cost is the need_money of the first entry in this game's config list.
        int cost = SystemManager.DWCManagerSystem.DWCManagerInfo.dwcGameItems[gameName][0].need_money;
        txt_Gold.text = cost.ToString();
        IsShowRed = true;
        tran_red.gameObject.SetActive(true);
    }
    /// <summary>
    /// 升级时
    /// </summary>
    public void ShowLevelUp()
    {
        // Buyable and upgradeable entries show the red dot; owned and locked ones do not.
        buttonState = 1;
        tran_BuyImg.gameObject.SetActive(false);
        tran_BuyOk.gameObject.SetActive(false);
        tran_UpLevel.gameObject.SetActive(true);
        btn_BgBtn.interactable = true;
        IsShowRed = true;
        tran_red.gameObject.SetActive(true);
    }
    /// <summary>
    /// 已经拥有
    /// </summary>
    public void ShowBuyOk()
    {
        buttonState = 2;
        tran_BuyImg.gameObject.SetActive(false);
        tran_BuyOk.gameObject.SetActive(true);
        tran_UpLevel.gameObject.SetActive(false);
        btn_BgBtn.interactable = true;
        IsShowRed = false;
        tran_red.gameObject.SetActive(false);
    }

    //返回红点显示状态
    public bool GetRedState()
    {
        return IsShowRed;
    }
}
