/*
 * Shows one decoration in a shop list and opens its detail panel when clicked. init binds the item
 * data and index and loads the icon asynchronously. The owner then calls one of ShowBuy,
 * ShowUnLock, NoUnlock or ShowUse to choose the visible markers, interactivity, buttonSatate and
 * red-dot flag. A click passes the index, buttonSatate, name and type to UseDecorationPanel, so a
 * state method must run before the click for the panel to get the right mode.
 */
using Framework;
using UnityEngine;
using UnityEngine.UI;

public class DecorationItem : UIBase
{
    /// <summary>
    /// Set by init; ShowBuy and OnClickBtn read it, so init must run before either of them.
    /// </summary>
    DWCDecorationItem itemInfo;
    private Button button;
    public int buttonSatate = 0;
    //0显示金币      1已拥有      2使用中



    public int itemIndex { set; get; }
    private Transform tran_red;
    private Image img_icon;
    private Text txt_name;
    private Transform tran_Bought;
    private Transform tran_use;
    private Transform tran_noUnlock;
    private Transform tran_buy;
    private Text txt_money;
    private Transform tran_Frame;
    private Transform tran_Mask;

    public override string UIName => "DecorationItem";

    //红点显示bool值
    private bool IsShowRed=false;
    public override void InitComponent()
    {
        tran_red = transform.Find("tran_red").GetComponent<Transform>();
        img_icon = transform.Find("img_icon").GetComponent<Image>();
        txt_name = transform.Find("txt_name").GetComponent<Text>();
        tran_Bought = transform.Find("tran_Bought").GetComponent<Transform>();
        tran_use = transform.Find("tran_use").GetComponent<Transform>();
        tran_noUnlock = transform.Find("tran_noUnlock").GetComponent<Transform>();
        tran_buy = transform.Find("tran_buy").GetComponent<Transform>();
        txt_money = transform.Find("tran_buy/txt_money").GetComponent<Text>();
        tran_Frame = transform.Find("tran_Frame").GetComponent<Transform>();
        tran_Mask = transform.Find("tran_Mask").GetComponent<Transform>();
        button = GetComponent<Button>();
    }

    public override void Start()
    {
        base.Start();
        //点击显示 装修面板界面
        OnClick(button, OnClickBtn);
    }

    public override void Show()
    {
        base.Show();
    }

    /// <summary>
    /// 初始化商店界面每个装饰玩物品的状态
    /// </summary>
    public void init(DWCDecorationItem item,int index)
    {
        itemInfo = item;
        txt_name.text = itemInfo.itemName;
        itemIndex = index;
        // The sprite is assigned whenever the asset callback runs, so the icon can appear after
        // the name. The asset name is "UI_" followed by icon_name.
        GameEntry.ResourceModule.GetABAsset<Sprite>(ResourcesEnum.UI_Image, "UI_" + itemInfo.icon_name, (Sprite sprite) =>
        {
            img_icon.sprite = sprite;
        });

    }

    /// <summary>
    /// 已经解锁
    /// </summary>
    public void ShowUnLock()
    {
        tran_Mask.gameObject.SetActive(false);
        tran_buy.gameObject.SetActive(false);
        tran_noUnlock.gameObject.SetActive(false);
        tran_use.gameObject.SetActive(false);
        tran_Bought.gameObject.SetActive(true);
        tran_Frame.gameObject.SetActive(false);
        button.interactable = true;
        // The red-dot flag and marker are left as they were before this call.
        buttonSatate = 1;
    }

    /// <summary>
    /// 未购买
    /// </summary>
    public void ShowBuy()
    {
        tran_Mask.gameObject.SetActive(false);
        tran_buy.gameObject.SetActive(true);
        tran_noUnlock.gameObject.SetActive(false);
        tran_use.gameObject.SetActive(false);
        tran_Bought.gameObject.SetActive(false);
        tran_Frame.gameObject.SetActive(false);
        button.interactable = true;
        buttonSatate = 0;
        IsShowRed = true;
        // The price comes from the manager's list for this item's chinese_type, at position
        // itemIndex. If that list has 5 entries and itemIndex is 5, txt_money keeps its previous
        // text.
        var decorations = SystemManager.DWCManagerSystem.DWCManagerInfo.dWCDecorations[itemInfo.chinese_type];
        if (decorations!=null)
        {
            if (decorations.Count > itemIndex)
            {
                txt_money.text = decorations[itemIndex].need_money.ToString();
            }
        }

        tran_red.gameObject.SetActive(true);
    }

    /// <summary>
    /// 未解锁
    /// </summary>
    public void NoUnlock()
    {
        tran_Mask.gameObject.SetActive(true);
        tran_buy.gameObject.SetActive(false);
        tran_noUnlock.gameObject.SetActive(true);
        tran_use.gameObject.SetActive(false);
        tran_Bought.gameObject.SetActive(false);
        tran_Frame.gameObject.SetActive(false);
        // buttonSatate is not changed here and keeps its earlier value, but the disabled button
        // stops clicks from passing it on.
        button.interactable = false;
        IsShowRed = false;
        tran_red.gameObject.SetActive(false);
    }

    /// <summary>
    /// 使用时
    /// </summary>
    public void ShowUse()
    {
        // Only the use marker, the bought marker and the frame are switched; the mask, price and
        // locked markers stay as the previous state call left them.
        tran_use.gameObject.SetActive(true);
        tran_Bought.gameObject.SetActive(false);
        tran_Frame.gameObject.SetActive(true);
        button.interactable = false;
        buttonSatate = 2;
        IsShowRed = false;
        tran_red.gameObject.SetActive(false);
    }


    /// <summary>
    /// 点击打开装修面板
    /// </summary>
    private void OnClickBtn()
    {
        // A click clears the red dot until ShowBuy runs again. The event is dispatched before the
        // detail panel is requested.
        IsShowRed = false;
        tran_red.gameObject.SetActive(false);
        GameEntry.EventModule.Dispatch("DWCMagDecoration");
        ShowPanel<UseDecorationPanel>(item =>
        {
            (item as UseDecorationPanel).
            Init(itemIndex, buttonSatate, itemInfo.itemName, itemInfo.chinese_type, false);
        });
    }


    //返回红点显示状态
    public bool GetRedState()
    {
        // Returns the flag rather than the marker's active state; every method here that changes
        // one also changes the other, so the two match.
        return IsShowRed;
    }
}
