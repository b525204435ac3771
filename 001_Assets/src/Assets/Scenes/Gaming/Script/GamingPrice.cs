/*
 * Holds the coins and red packets one arcade machine has collected and lets the player claim them.
 * AddCoin adds to both counts, activates the object and dispatches UpdateMoneyGetPanelUI so an
 * open panel can refresh. GetCoin returns the current pair to whoever reads it. A click that is
 * not over UI plays the button sound and opens MoneyGetPanel. The GetAllReward event is listened
 * to only while the object is enabled; it zeroes both counts and hides the object, which also
 * unsubscribes it until something reactivates it.
 */
using UnityEngine;

using Framework;

public class GamingPrice : MonoBase
{
    private CustomerSystem customerSystem;
    
    //收集到金币
    private int price = 0;
    
    //收集到的小红包数量
    private int money = 0;

    public int GamingIndex { get; set; }
    
    void OnMouseUpAsButton()
    {
        // A click is ignored while the pointer is over a UI element.
        if (Tools.IsPointerOverGameObject()) return;
        
        OnClickReceive();
    }
    
    protected override void OnEnable()
    {
        base.OnEnable();
        GameEntry.EventModule.AddListener(CmdEnum.GetAllReward.ToString(), OnGetAllRewardEvent);
    }
    
    protected override void OnDisable()
    {
        base.OnDisable();
        GameEntry.EventModule.RemoveListener(CmdEnum.GetAllReward.ToString(), OnGetAllRewardEvent);
    }

    protected override void Awake()
    {
        base.Awake();
        customerSystem = SystemManager.CustomerSystem;
    }

    protected override void Start()
    {
        base.Start();
    }

    private void OnGetAllRewardEvent()
    {
        GetAllReward();
    }

    private void GetAllReward()
    {
        price = 0;
        money = 0;
        gameObject.SetActive(false);
    }
    
    private void OnClick()
    {
        GameEntry.SoundModule.AePlay("Button");

        GameEntry.UIModule.ShowPanel<RewardsVesselPanel>(panel =>
        {
            Vector2 pos = Camera.main.WorldToScreenPoint(transform.position);
            if (customerSystem.Videoletprofitdouble())
            {
                price = price * 2;
            }
            panel.AddPlayRewards(price, money, pos);
            SystemManager.BaseSystem.ChangeCoin(price);
            SystemManager.BaseSystem.ChangeRed(money);
            SystemManager.UITipsSystem.MoneyAnim(price, pos);
            SystemManager.UITipsSystem.RedAnim(money, pos);
            
        });
        GameLog.Log($"我获得金钱={price},红包={money}");
        
        price = 0;
        money = 0;
        gameObject.SetActive(false);
    }

    private void OnClickReceive()
    {
        GameEntry.SoundModule.AePlay("Button");
        GameEntry.UIModule.ShowPanel<MoneyGetPanel>();
    }

    /// <summary>
    /// Activates the object and clears both counts. Unlike GetAllReward, it leaves the object
    /// visible.
    /// </summary>
    public void InitCoin()
    {
        gameObject.SetActive(true);
        price = 0;
        money = 0;
    }
    
    /// <summary>
    /// Amounts add to what is already held, so two calls of (10, 1) leave price at 20 and money at
    /// 2. transform.parent must exist for the log line.
    /// </summary>
    public void AddCoin(int _price, int _money)
    {
        GameLog.Log($"街机名称={transform.parent.name}");
        gameObject.SetActive(true);
        
        price += _price;
        money += _money;
        GameEntry.EventModule.Dispatch(CmdEnum.UpdateMoneyGetPanelUI.ToString());
    }

    public (int, int) GetCoin()
    {
        return (price, money);
    }
}
