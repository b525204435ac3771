/*
 * Manages the flow of customers. A timer spawns customers up to a queue cap, and solicit charges
 * accrue over time and can be spent to spawn extra customers. The auto-service and profit-double
 * buffs count down in seconds, and every timer advances in OnTimeUpdateOneEvent, which Enter
 * subscribes to TimeUpdateOne and Exit unsubscribes. CustomerInfo is ArchiveSystem's own object,
 * so counts changed here persist once SaveCustomerInfoArchive runs. StartPlayGame pops the head of
 * CustomerQueueList when a counter and a seat are free, and moves the rest of the queue forward.
 */
using System.Collections.Generic;
using UnityEngine;
using Framework;

/// <summary>
/// 顾客记录
/// </summary>
[System.Serializable]
public class CustomerInfo
{
    /// <summary>
    /// 今日开始时间戳
    /// </summary>
    public int Timestamp { get; set; }
    /// <summary>
    /// 主动揽客的当前人数
    /// </summary>
    public int Todayintopeoplemaxcount { get; set; }
    /// <summary>
    /// 看广告一键揽客的客人次数
    /// </summary>
    public int Byvideoquickgetclickcount { get; set; }
    /// <summary>
    /// 服务员积分
    /// </summary>
    public int Waitermaxvideocount { get; set; }
    /// <summary>
    /// 当前自动服务时间
    /// </summary>
    public int CurWaitermaxvideoTime { get; set; }
    /// <summary>
    /// 收益双倍翻倍的次数
    /// </summary>
    public int Videoletprofitdoublecount { get; set; }
    /// <summary>
    /// 收益双倍翻倍的时间
    /// </summary>
    public int CurVideoletprofitdoubleTime { get; set; }

    /// <summary>
    /// 大款进入的倒计时时间
    /// </summary>
    public int CurRichmantime { get; set; }

    /// <summary>
    /// 高变态进入的倒计时时间
    /// </summary>
    public int CurLivemantime { get; set; }

    /// <summary>
    /// 当前进来的特殊人物(-1表示，无特殊人物，服装如此处理)
    /// </summary>
    public int CurSpecialPersonIndex { get; set; }
    /// <summary>
    /// 神秘顾客剩余时间
    /// </summary>
    public int MysteryManTime { get; set; }
    /// <summary>
    /// 神秘顾客编号
    /// </summary>
    public int MysteryManIndex { get; set; }

    /// <summary>
    /// Timestamp 0 makes CustomerInfoInit treat a fresh record as stale and fill the daily quotas,
    /// provided the current day value is positive.
    /// </summary>
    public CustomerInfo()
    {
        Timestamp = 0;
        Todayintopeoplemaxcount = 0;
        Byvideoquickgetclickcount = 0;
        Waitermaxvideocount = 0;
        CurWaitermaxvideoTime = 0;
        Videoletprofitdoublecount = 0;
        CurVideoletprofitdoubleTime = 0;
        CurRichmantime = 0;
        CurLivemantime = 0;
        CurSpecialPersonIndex = -1;
        MysteryManTime = 0;
    }
}

/// <summary>
/// 顾客系统
/// </summary>
public class CustomerSystem : SystemBase
{
    /// <summary>
    /// Same instance as ArchiveSystem.CustomerInfo; it is changed in place and saved through the
    /// archive system.
    /// </summary>
    public CustomerInfo CustomerInfo { get; private set; }

    private ArchiveSystem archiveSystem;

    /// <summary>
    /// 当前客户创建时间
    /// </summary>
    private float curCustomerCreateTime = 0;
    /// <summary>
    /// 客户创建->时间
    /// </summary>
    private float customerCreateTime = 3;

    /// <summary>
    /// 是否启用客户生成->程序使用
    /// </summary>
    public bool IsCustomerCustomer { get; set; }

    /// <summary>
    /// 自动化排队序列
    /// </summary>
    public List<Customer> CustomerQueueList { get; private set; }

    /// <summary>
    /// 是否正在主动揽客
    /// </summary>
    private bool isSolicitCustomers = false;

    /// <summary>
    /// <para>一键招揽客户数量</para>
    /// <para>每次一键揽客客户数量</para>
    /// </summary>
    public int OneKeySolicitCustomersCount { get; private set; }
    /// <summary>
    /// <para>剩余揽客次数</para>
    /// <para>可主动揽客人数:最大上限</para>
    /// </summary>
    public int MaxSolicitCustomersCount { get; private set; }
    /// <summary>
    /// <para>当前揽客次数</para>
    /// <para>当前可主动揽客人数：会一直加</para>
    /// </summary>
    public int CurSolicitCustomersCount { get; private set; }
    /// <summary>
    /// 最大揽客时长
    /// </summary>
    public int ManIntime { get; private set; }
    /// <summary>
    /// 当前揽客时长
    /// </summary>
    public int CurIntime { get; private set; }

    /// <summary>
    /// Ticks between periodic archive saves in OnTimeUpdateOneEvent; curTimeIndex counts them.
    /// </summary>
    private int timeIndex = 60;
    private int curTimeIndex = 0;

    /// <summary>
    /// 开启一键服务
    /// </summary>
    private bool isAutomaticService = false;
    /// <summary>
    /// 显示自动服务时间
    /// </summary>
    public string AutomaticServiceTime { get; private set; }
    /// <summary>
    /// 等待时长->自动服务
    /// </summary>
    private int waitertime = 0;
    /// <summary>
    /// 等待上限->自动服务
    /// </summary>
    private int waitermaxtime = 0;

    /// <summary>
    /// 开启收益双倍->直接用开启的协程
    /// </summary>
    private bool isVideoletprofitDouble = false;
    /// <summary>
    /// 显示一键翻倍时间
    /// </summary>
    public string VideoletprofitDoubleTime { get; private set; }
    /// <summary>
    /// 等待时长->一键翻倍
    /// </summary>
    private int videoletprofitdoubletime = 0;
    /// <summary>
    /// 收益恢复最大时长
    /// </summary>
    private int videoletprofitdoublemaxtime = 0;

    /// <summary>
    /// 场上顾客最大数量
    /// </summary>
    private int maxCustomerQueueCount = 15;


    /// <summary>
    /// CustomerSystemInit must run first because it assigns CustomerInfo, which CustomerInfoInit
    /// reads.
    /// </summary>
    public override void Enter()
    {
        base.Enter();

        CustomerSystemInit();

        CustomerInfoInit();

        GameEntry.EventModule.AddListener(EventString.TimeUpdateOne, OnTimeUpdateOneEvent);

        GameEntry.EventModule.AddListener(EventString.InitAllRed, OnInitAllRedEvent);
    }

    public override void Exit()
    {
        base.Exit();

        GameEntry.EventModule.RemoveListener(EventString.TimeUpdateOne, OnTimeUpdateOneEvent);

        GameEntry.EventModule.RemoveListener(EventString.InitAllRed, OnInitAllRedEvent);
    }
    /// <summary>
    /// 顾客初始化
    /// </summary>
    private void CustomerSystemInit()
    {
        archiveSystem = SystemManager.ArchiveSystem;

        CustomerInfo = archiveSystem.CustomerInfo;

        CustomerQueueList = new List<Customer>();

        // Each setting is Item1 of a system constant, and a missing key gives 0; a queue cap of 0,
        // for example, stops every timed spawn.
        waitertime = SystemString.GetSystem(SystemString.Waitertime).Item1;
        waitermaxtime = SystemString.GetSystem(SystemString.Waitermaxtime).Item1;

        videoletprofitdoubletime = SystemString.GetSystem(SystemString.Videoletprofitdoubletime).Item1;
        videoletprofitdoublemaxtime = SystemString.GetSystem(SystemString.Videoletprofitdoublemaxtime).Item1;

        maxCustomerQueueCount = SystemString.GetSystem(SystemString.Sortpeopleautocount).Item1;
        customerCreateTime = SystemString.GetSystem(SystemString.Peopleintoduration).Item1;

        OneKeySolicitCustomersCount = SystemString.GetSystem(SystemString.Byvideoquickgetcustomercount).Item1;
        MaxSolicitCustomersCount = SystemString.GetSystem(SystemString.ManCount).Item1;
        ManIntime = SystemString.GetSystem(SystemString.ManIntime).Item1;

        // Solicit progress lasts one session only: charges and the refill timer start from zero
        // each time Enter runs.
        CurIntime = 0;
        CurSolicitCustomersCount = 0;
        curCustomerCreateTime = 0;
        curTimeIndex = 0;
    }
    /// <summary>
    /// 顾客数据初始化
    /// </summary>
    private void CustomerInfoInit()
    {
        int nowDayTime = TimeTool.GetNowDayTimeInt();
        // Daily reset: once the stored day is older than today, the quotas and special-guest
        // countdowns are refilled from config and saved.
        if (CustomerInfo.Timestamp < nowDayTime)
        {
            CustomerInfo.Timestamp = nowDayTime;
            CustomerInfo.Todayintopeoplemaxcount = SystemString.GetSystem(SystemString.Todayintopeoplemaxcount).Item1;
            CustomerInfo.Byvideoquickgetclickcount = SystemString.GetSystem(SystemString.Byvideoquickgetclickcount).Item1;
            CustomerInfo.Waitermaxvideocount = SystemString.GetSystem(SystemString.Waitermaxvideocount).Item1;
            CustomerInfo.Videoletprofitdoublecount = SystemString.GetSystem(SystemString.Videoletprofitdoublecount).Item1;
            CustomerInfo.CurRichmantime = SystemString.GetSystem(SystemString.Richmantime).Item1;
            CustomerInfo.CurLivemantime = SystemString.GetSystem(SystemString.Livemantime).Item1;

            archiveSystem.SaveCustomerInfoArchive();
        }
        // Remaining buff seconds are persisted, so a buff still running from an earlier session
        // resumes its countdown.
        isAutomaticService = CustomerInfo.CurWaitermaxvideoTime > 0;
        isVideoletprofitDouble = CustomerInfo.CurVideoletprofitdoubleTime > 0;
    }

    /// <summary>
    /// 一秒时间队列
    /// </summary>
    private void OnTimeUpdateOneEvent()
    {
        if (IsCustomerCustomer)
        {
            // The check is strictly greater, so with customerCreateTime 3 a customer is created on
            // every fourth tick; CreateCustomer(true) respects the queue cap.
            curCustomerCreateTime++;
            if (curCustomerCreateTime > customerCreateTime)
            {
                CreateCustomer(true);

                curCustomerCreateTime = 0;
            }
        }

        if (isSolicitCustomers)
        {
            // Each time CurIntime passes ManIntime one charge is added; with ManIntime 10 and a
            // maximum of 3, a charge arrives every 11 ticks until three are held.
            CurIntime++;

            if (CurIntime > ManIntime)
            {
                CurSolicitCustomersCount++;

                if (CurSolicitCustomersCount >= MaxSolicitCustomersCount)
                {
                    // At the maximum, accrual stops and CurIntime is held at ManIntime so the
                    // timer reads full; SolicitCustomers restarts it.
                    CurSolicitCustomersCount = MaxSolicitCustomersCount;
                    isSolicitCustomers = false;
                    CurIntime = ManIntime;
                }
                else
                {
                    CurIntime = 0;
                }
            }

            // Dispatched on every tick while accruing, so the solicit button can redraw its timer
            // and count.
            GameEntry.EventModule.Dispatch(EventString.AddSolicitCustomersUI);
        }
        if (isAutomaticService)
        {
            // Auto service counts down one second per tick; on reaching 0 the flag is cleared, but
            // this tick still formats and dispatches the final value.
            CustomerInfo.CurWaitermaxvideoTime--;
            if (CustomerInfo.CurWaitermaxvideoTime <= 0)
            {
                isAutomaticService = false;
            }

            AutomaticServiceTime = TimeTool.ConversionDisplayTime(CustomerInfo.CurWaitermaxvideoTime, false);

            GameEntry.EventModule.Dispatch(EventString.AutomaticService);
        }
        if (isVideoletprofitDouble)
        {
            // Same countdown pattern for the profit-double buff.
            CustomerInfo.CurVideoletprofitdoubleTime--;
            if (CustomerInfo.CurVideoletprofitdoubleTime <= 0)
            {
                isVideoletprofitDouble = false;
            }
            VideoletprofitDoubleTime = TimeTool.ConversionDisplayTime(CustomerInfo.CurVideoletprofitdoubleTime, false);

            GameEntry.EventModule.Dispatch(EventString.VideoletprofitDouble);
        }

        // Saves every 60 ticks, so countdowns advanced only in memory are written out
        // periodically.
        curTimeIndex++;
        if (curTimeIndex >= timeIndex)
        {
            archiveSystem.SaveCustomerInfoArchive();
            curTimeIndex = 0;
        }
    }

    /// <summary>
    /// 初始化红点数据
    /// </summary>
    private void OnInitAllRedEvent()
    {
        // Sends the profit-double red-dot state when all red dots are initialised.
        UpdateVideoletprofitdoubleRed();
    }

    /// <summary>
    /// 设置自动服务
    /// </summary>
    public void SetAutomaticService()
    {
        // Each use spends one daily use; with none left the call does nothing.
        if (CustomerInfo.Waitermaxvideocount <= 0)
        {
            //暂无次数
            return;
        }

        CustomerInfo.Waitermaxvideocount--;

        isAutomaticService = true;

        // Adds waitertime and clamps at waitermaxtime; for example 1500 + 600 with a cap of 1800
        // ends at 1800.
        CustomerInfo.CurWaitermaxvideoTime += waitertime;

        if (CustomerInfo.CurWaitermaxvideoTime > waitermaxtime)
        {
            CustomerInfo.CurWaitermaxvideoTime = waitermaxtime;
        }
        AutomaticServiceTime = TimeTool.ConversionDisplayTime(CustomerInfo.CurWaitermaxvideoTime, false);

        GameEntry.EventModule.Dispatch(EventString.AutomaticService);

        archiveSystem.SaveCustomerInfoArchive();

        // DailyClockSystem.AddDailyClockCount is called only after a successful use.
        SystemManager.DailyClockSystem.AddDailyClockCount();
    }

    /// <summary>
    /// 设置自动服务
    /// </summary>
    public void SetAutomaticService(int time)
    {
        // This overload adds time without spending a use and without clamping to waitermaxtime.
        isAutomaticService = true;

        CustomerInfo.CurWaitermaxvideoTime += time;

        AutomaticServiceTime = TimeTool.ConversionDisplayTime(CustomerInfo.CurWaitermaxvideoTime, false);

        GameEntry.EventModule.Dispatch(EventString.AutomaticService);

        archiveSystem.SaveCustomerInfoArchive();
    }

    /// <summary>
    /// 是否扩展自动服务
    /// </summary>
    /// <returns></returns>
    public bool AutomaticService()
    {
        return isAutomaticService;
    }

    /// <summary>
    /// 设置收益双倍
    /// </summary>
    public void SetVideoletprofitdouble()
    {
        // Same rules as SetAutomaticService: one use is spent, and the time is added and then
        // clamped at videoletprofitdoublemaxtime.
        if (GetVideoletprofitdoubleCount() <= 0)
        {
            //暂无次数
            return;
        }

        CustomerInfo.Videoletprofitdoublecount--;

        isVideoletprofitDouble = true;

        CustomerInfo.CurVideoletprofitdoubleTime += videoletprofitdoubletime;

        if (CustomerInfo.CurVideoletprofitdoubleTime > videoletprofitdoublemaxtime)
        {
            CustomerInfo.CurVideoletprofitdoubleTime = videoletprofitdoublemaxtime;
        }
        VideoletprofitDoubleTime= TimeTool.ConversionDisplayTime(CustomerInfo.CurVideoletprofitdoubleTime, false);

        GameEntry.EventModule.Dispatch(EventString.VideoletprofitDouble);

        archiveSystem.SaveCustomerInfoArchive();

        // The remaining count changed, so the red dot is refreshed.
        UpdateVideoletprofitdoubleRed();
    }

    /// <summary>
    /// 设置收益双倍
    /// </summary>
    public void SetVideoletprofitdouble(int time)
    {
        // Adds time without spending a use and without the clamp.
        isVideoletprofitDouble = true;

        CustomerInfo.CurVideoletprofitdoubleTime += time;

        VideoletprofitDoubleTime = TimeTool.ConversionDisplayTime(CustomerInfo.CurVideoletprofitdoubleTime, false);

        GameEntry.EventModule.Dispatch(EventString.VideoletprofitDouble);

        archiveSystem.SaveCustomerInfoArchive();
    }

    /// <summary>
    /// 是否扩展收益双倍
    /// </summary>
    /// <returns></returns>
    public bool Videoletprofitdouble()
    {
        return isVideoletprofitDouble;
    }

    /// <summary>
    /// 获取收益翻倍次数
    /// </summary>
    /// <returns></returns>
    public int GetVideoletprofitdoubleCount()
    {
        return CustomerInfo.Videoletprofitdoublecount;
    }

    /// <summary>
    /// 更新收益双倍->留名
    /// </summary>
    private void UpdateVideoletprofitdoubleRed()
    {
        // The event payload is true while profit-double uses remain.
        GameEntry.EventModule.Dispatch(EventString.VideoletprofitdoubleRed, GetVideoletprofitdoubleCount() > 0);
    }
    /// <summary>
    /// 开始顾客来访
    /// </summary>
    public void StartCustomerCustomer()
    {
        // Enables timed spawns, creates one customer at once (still capped), starts solicit
        // accrual and asks GamingRoomSystem for a mystery man.
        IsCustomerCustomer = true;

        curCustomerCreateTime = 0;
        CreateCustomer(true);
        StartSolicitCustomers();

        //顾客排队之后生成八卦客人
        SystemManager.GamingRoomSystem.CreateMysteryMan();
        GameLog.Log("我创建顾客");
    }
    /// <summary>
    /// 结束顾客来访
    /// </summary>
    public void EndCustomerCustomer()
    {
        // Stops timed spawns and solicit accrual; the buff countdowns keep running while the
        // handler stays subscribed.
        IsCustomerCustomer = false;

        curCustomerCreateTime = 0;

        EndSolicitCustomers();
    }

    /// <summary>
    /// 顾客生成
    /// </summary>
    /// <param name="isUpper"></param>
    private void CreateCustomer(bool isUpper)
    {
        GamingRoomSystem gaming = SystemManager.GamingRoomSystem;

        // A special person, when GetSpecialPerson returns one, spawns on every call regardless of
        // the queue cap.
        RoleData specialPerson = gaming.GetSpecialPerson();

        if (specialPerson != null)
        {
            GameEntry.ResourceModule.GetABAsset<GameObject>(ResourcesEnum.Role, specialPerson.Picture_name, (GameObject go) =>
            {
                SpecialPerson special = GameEntry.PoolModule.GetPool(go).GetComponent<SpecialPerson>();
                special.RoleData = specialPerson;
                special.StartMove(Singleton<GamingRoom>.Instance.Counter.CustomerBirthPoint.position);
            });
        }


        // The cap applies only to timed spawns (isUpper true); solicit and one-key spawns pass
        // false and can exceed it.
        if (CustomerQueueList.Count >= maxCustomerQueueCount & isUpper)
        {
            //数量达到上限
            return;
        }

        //普通顾客
        RoleData roleData = gaming.GetCustomer();
        int roleIndex = Random.Range(1, 10);
        // The prefab loads asynchronously; a pooled instance then walks from the customer birth
        // point.
        GameEntry.ResourceModule.GetABAsset<GameObject>(ResourcesEnum.Role, roleData.Picture_name, (GameObject go) =>
        {
            GameEntry.PoolModule.GetPool(go).GetComponent<Customer>().StartMove(Singleton<GamingRoom>.Instance.Counter.CustomerBirthPoint.position);
        });
    }

    /// <summary>
    /// 开始主动揽客
    /// </summary>
    private void StartSolicitCustomers()
    {
        // Resets the refill timer but keeps any charges already held.
        isSolicitCustomers = true;

        CurIntime = 0;
    }

    /// <summary>
    /// 结束主动揽客
    /// </summary>
    private void EndSolicitCustomers()
    {
        isSolicitCustomers = false;

        CurIntime = 0;
    }

    /// <summary>
    /// 当前揽客数量
    /// </summary>
    public bool SolicitCustomers()
    {
        // Spends one solicit charge to spawn a customer past the cap, and returns false when no
        // charge is held.
        if (CurSolicitCustomersCount <= 0)
        {
            return false;
        }
        // At the maximum, accrual had stopped with CurIntime at ManIntime, so the timer restarts
        // from zero before the charge is taken.
        if (CurSolicitCustomersCount== MaxSolicitCustomersCount)
        {
            CurIntime = 0;
        }

        isSolicitCustomers = true;

        CreateCustomer(false);

        CurSolicitCustomersCount--;

        return true;
    }

    /// <summary>
    /// 一键揽客次数
    /// </summary>
    public bool OneKeySolicitCustomers()
    {
        // Spends one daily one-key use and spawns OneKeySolicitCustomersCount customers, for
        // example 5, all ignoring the queue cap.
        if (CustomerInfo.Byvideoquickgetclickcount <= 0)
        {
            return false;
        }

        CustomerInfo.Byvideoquickgetclickcount--;

        for (int i = 0; i < OneKeySolicitCustomersCount; i++)
        {
            CreateCustomer(false);
        }

        return true;
    }

    /// <summary>
    /// 一键揽客次数
    /// </summary>
    public void OneKeySolicitCustomers(int roleCount)
    {
        // Spawns roleCount customers, ignoring the cap, without spending any daily use.
        for (int i = 0; i < roleCount; i++)
        {
            CreateCustomer(false);
        }
    }

    /// <summary>
    /// 出顾客入座
    /// </summary>
    public void StartPlayGame()
    {
        // Serves the queue head only when a counter, a free seat and a direction for that seat are
        // all found and the queue is not empty; otherwise nothing changes.
        GamingRoomSystem game = SystemManager.GamingRoomSystem;

        //找是否有空闲店员柜台
        if (game.FindBuy() == -1)
        {
            return;
        }
        //查找是否有空闲桌子
        int seat = game.FindSeat();
        if (seat == -1)
        {
            return;
        }
        if (game.FindSeatDir(seat) == -1)
        {
            return;
        }

        if (CustomerQueueList.Count == 0)
        {
            return;
        }
        //移除第一个客户
        Customer customer = CustomerQueueList[0];
        // Removing index 0 first means the loop below re-targets only the customers still waiting.
        CustomerQueueList.RemoveAt(0);

        //设置
        customer.Buy();

        int count = CustomerQueueList.Count;
        //依次前移
        for (int i = 0; i < count; i++)
        {
            Customer queueCus = CustomerQueueList[i];

            Vector3 min = Singleton<GamingRoom>.Instance.Counter.CustomerBirthPoint.position;
            Vector3 max = Singleton<GamingRoom>.Instance.Counter.CustomerQueuePoint.position;
            // The queue line runs from the birth point toward the queue point, and slot i sits 0.4
            // units per place back from the queue point; index 2, for example, is 0.8 back.
            Vector3 dir = (max - min).normalized;

            if (i>0)
            {
                max -= dir * 0.4f * i;
            }

            // On a vertical or horizontal line the customer keeps its own cross-axis coordinate,
            // so only the along-queue coordinate changes.
            if (dir.x == 0)
            {
                max.x = queueCus.transform.position.x;
            }
            else if (dir.y == 0)
            {
                max.y = queueCus.transform.position.y;
            }

            // The cast to Vector2 drops z before the agent is given its destination.
            queueCus.Agent.SetDestination((Vector2)max);
        }
    }

    /// <summary>
    /// 添加顾客
    /// </summary>
    /// <param name="customer"></param>
    public void AddCustomer(Customer customer)
    {
        // A customer already in the queue is ignored, so the list holds no duplicates.
        if (!CustomerQueueList.Contains(customer))
        {
            CustomerQueueList.Add(customer);
        }
    }

    /// <summary>
    /// 移除顾客
    /// </summary>
    /// <param name="customer"></param>
    public void RemoveCustomer(Customer customer)
    {
        // Removing a customer that is not in the queue does nothing.
        if (CustomerQueueList.Contains(customer))
        {
            CustomerQueueList.Remove(customer);
        }
    }

}
