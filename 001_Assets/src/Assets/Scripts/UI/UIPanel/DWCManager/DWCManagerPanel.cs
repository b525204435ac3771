/*
 * Hosts three tabs, decoration, game and personnel, and shows one sub-panel at a time under
 * tran_PanelPartent. Each toggle's on event hides every sub-panel already created and shows its
 * own, which is stored in a fixed slot of itemList. Each tab's badge follows its sub-panel's red
 * state through three events that are subscribed on enable and removed on hide. The decoration tab
 * opens first from Start, and the Goto methods switch tabs by turning a toggle on.
 */
using Framework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// 功能：装修经理配置面板
/// 时间：2021年9月24日11:54:30
/// </summary>
public class DWCManagerPanel : UIBase
{
    #region 组件
    private Transform tran_Bg;
    private Button btn_Close;
    private Transform tran_Toggle;
    private Toggle tog_Decoration;
    private Transform tran_decoration;
    private Toggle tog_Game;
    private Transform tran_game;
    private Toggle tog_Personel;
    private Transform tran_personel;
    private Transform tran_PanelPartent;
    #endregion
    #region 参数
    /// <summary>
    /// Slot 0 is decoration, 1 is game and 2 is personnel. A slot stays filled after its sub-panel
    /// is hidden, so badge handlers can still query it.
    /// </summary>
    PanelBase[] itemList=new PanelBase[3];
    #endregion

    #region 周期函数
    public override string UIName { get { return "DWCManagerPanel"; } }
    public override void InitComponent()
    {
        tran_Bg = this.transform.Find("tran_Bg").GetComponent<Transform>();
        btn_Close = this.transform.Find("tran_Bg/Bg/btn_Close").GetComponent<Button>();
        tran_Toggle = this.transform.Find("tran_Bg/Bg/tran_Toggle").GetComponent<Transform>();
        tog_Decoration = this.transform.Find("tran_Bg/Bg/tran_Toggle/tog_Decoration").GetComponent<Toggle>();
        tran_decoration = this.transform.Find("tran_Bg/Bg/tran_Toggle/tog_Decoration/tran_decoration").GetComponent<Transform>();
        tog_Game = this.transform.Find("tran_Bg/Bg/tran_Toggle/tog_Game").GetComponent<Toggle>();
        tran_game = this.transform.Find("tran_Bg/Bg/tran_Toggle/tog_Game/tran_game").GetComponent<Transform>();
        tog_Personel = this.transform.Find("tran_Bg/Bg/tran_Toggle/tog_Personel").GetComponent<Toggle>();
        tran_personel = this.transform.Find("tran_Bg/Bg/tran_Toggle/tog_Personel/tran_personel").GetComponent<Transform>();
        tran_PanelPartent = this.transform.Find("tran_Bg/Bg/tran_PanelPartent").GetComponent<Transform>();
    }
    public override void Start()
    {
        base.Start();
        OnClick(btn_Close, ClosePanel);
        OnToggle(tog_Decoration, OnDecorationTog);
        OnToggle(tog_Game, OnGameTog);
        OnToggle(tog_Personel, OnPersonelTog);

        // Opens the decoration tab directly, without waiting for a toggle event.
        ShowDecorationPanel();
    }
    public override void Show()
    {
        base.Show();
    }
    /// <summary>
    /// The badge events are subscribed here and removed in Hide, so the badges only update while
    /// the panel is enabled.
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();
        GameEntry.EventModule.AddListener("DWCMagDecoration", IsShowDecorationTitleRedEvent);
        GameEntry.EventModule.AddListener("DWCMagGame", ShowGameTitleRedEvent);
        GameEntry.EventModule.AddListener("DWCMagPersonel", ShowPersonelRedEvent);
        showAllRed();
    }
    public override void Hide()
    {
        base.Hide();
        GameEntry.EventModule.RemoveListener("DWCMagDecoration", IsShowDecorationTitleRedEvent);
        GameEntry.EventModule.RemoveListener("DWCMagGame", ShowGameTitleRedEvent);
        GameEntry.EventModule.RemoveListener("DWCMagPersonel", ShowPersonelRedEvent);
    }
    #endregion
    #region 功能函数
    /// <summary>
    /// 跳转3个界面
    /// </summary>
    public void GotoDecorationPanel()
    {
        // Turning the toggle on leads to the same handler registered in Start, so this has the
        // same effect as the player tapping that tab.
        tog_Decoration.isOn = true;
    }
    public void GotoGamePanel()
    {
        tog_Game.isOn = true;
    }
    public void GotoPersonelPanel()
    {
        tog_Personel.isOn = true;
    }
    /// <summary>
    /// Only the toggle that turns on acts; the off event of the tab it replaces is ignored.
    /// </summary>
    void OnDecorationTog(bool isOn)
    {
        if (isOn)
        {
            ShowDecorationPanel();
        }
    }
    void OnGameTog(bool isOn)
    {
        if (isOn)
        {
            ShowGamePanel();
        }
    }
    void OnPersonelTog(bool isOn)
    {
        if (isOn)
        {
            ShowPersonelPanel();
        }
    }
    /// <summary>
    /// Every sub-panel already created is hidden before the new one is shown, so only one tab's
    /// content is visible.
    /// </summary>
    private void ShowDecorationPanel()
    {
        for (int i = 0; i < itemList.Length; i++)
        {
            if (itemList[i] != null)
            {
                HideItem(itemList[i]);
            }
        }
        // The slot is filled from the callback, so it stays null until ShowItem hands over the
        // item.
        ShowItem<DWCManagerDecorationItem>(tran_PanelPartent, item =>
        {
            itemList[0] = item;
        });
    }
    private void ShowGamePanel()
    {
        for (int i = 0; i < itemList.Length; i++)
        {
            if (itemList[i] != null)
            {
                HideItem(itemList[i]);
            }
        }
        ShowItem<DWCManagerGameItem>(tran_PanelPartent, item =>
        {
            itemList[1] = item;
        });
    }
    private void ShowPersonelPanel()
    {
        for (int i = 0; i < itemList.Length; i++)
        {
            if (itemList[i] != null)
            {
                HideItem(itemList[i]);
            }
        }
        ShowItem<DWCManagerPersonelItem>(tran_PanelPartent, item =>
        {
            itemList[2] = item;
        });
    }

    void IsShowDecorationTitleRedEvent()
    {
        if(itemList!=null)
        {
            //显示
            DWCManagerDecorationItem data = itemList[0] as DWCManagerDecorationItem;
            tran_decoration.gameObject.SetActive(data.IsShowItemRed());
        }
    }
    /// <summary>
    /// The game badge follows the game sub-panel's IsShowRedState and is left alone until that tab
    /// has been opened once.
    /// </summary>
    void ShowGameTitleRedEvent()
    {
        if (itemList[1] != null)
        {
            DWCManagerGameItem data = itemList[1] as DWCManagerGameItem;
            tran_game.gameObject.SetActive(data.IsShowRedState());
        }
    }
    void ShowPersonelRedEvent()
    {
        if (itemList[2] != null)
        {
            DWCManagerPersonelItem data = itemList[2] as DWCManagerPersonelItem;
            tran_personel.gameObject.SetActive(data.IsShowRedState());
        }
    }
    /// <summary>
    /// 初始化显示角标
    /// </summary>
    void showAllRed()
    {
        // All three badges start visible, and each existing sub-panel is then asked to refresh.
        // Tabs that have never been opened keep their badge on, because their slots are null and
        // the ?. calls are skipped.
        tran_game.gameObject.SetActive(true);
        tran_decoration.gameObject.SetActive(true);
        tran_personel.gameObject.SetActive(true);
        DWCManagerDecorationItem decorationData = itemList[0] as DWCManagerDecorationItem;
        DWCManagerGameItem gameData = itemList[1] as DWCManagerGameItem;
        DWCManagerPersonelItem personelData = itemList[2] as DWCManagerPersonelItem;
        decorationData?.UpdateRed();
        gameData?.UpdateItemState();
        personelData?.UpdateWaiterItem();
    }
    #endregion
}
