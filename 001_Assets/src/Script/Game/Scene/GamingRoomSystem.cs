/*
 * Holds the runtime state of the gaming room: arcade consoles with two seats and a damage flag,
 * unlocked games with pick weights, unlocked staff with a busy flag, customer and special-person
 * role lists, countdowns that drive UI fill images, and the mystery-man task. InitGamingRoom
 * builds the console, game and staff tables from the save storage, and the Set* methods patch them
 * after a purchase or upgrade and fire events for listeners. A customer's seat passes through
 * FindSeat, FindSeatDir, SitDown, Game and GameOk in that order, and the buying queue through
 * FindBuy, BuyCurrencyStart and BuyCurrencyOk. Special people are drawn by weight, one at a time.
 * The mystery-man task is timed in seconds on the "TimeUpdateOne" event, and its progress is saved
 * through the archive system.
 */
using UnityEngine;
using Framework;
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Occupancy and damage state of one arcade console. isLeft and isRight mark which of its two seats
/// is taken.
/// </summary>
public class GameConsoleInfo
{
    public bool isLeft;
    public bool isRight;
    public bool isDamage;

    public GameConsoleInfo()
    {
        this.isLeft = false;
        this.isRight = false;

        this.isDamage = false;
    }
}


/// <summary>
/// Runtime state of one unlocked staff member. WaiterLv starts at 1 until the save level is copied
/// in, and IsBuy marks the member as busy so FindBuy skips it.
/// </summary>
public class WaiterInfo
{
    public int WaiterLv;
    public string PictureName;
    public DWCPersonnelItem DWCPersonnelItem;

    //默认没有出去买
    public bool IsBuy;

    public WaiterInfo()
    {
        this.WaiterLv = 1;
        this.IsBuy = false;
    }
}


/// <summary>
/// Pairs an unlocked game's name with the config row for its current level, read from the level
/// list at GameLevel - 1.
/// </summary>
public class GameInfo
{
    public string GameName;
    public DWCGameItem DWCGameItem;
}

//主要负责存储背包内的装饰设施物信息
public class GamingRoomSystem : SystemBase
{
    //1、用于存储所有游戏机的 信息

    public Dictionary< int, GameConsoleInfo > GameConsoleInfoDic { get; set; }

    //2、存储已解锁的游戏一系列的信息
    public List<GameInfo> GameInfoList { get; set; }

    //3、存储已解锁的员工一系列的信息
    public Dictionary< int, WaiterInfo > WaiterInfoDic { get; private set; }

    //存储顾客的所有排列信息
    public List<RoleData> CustomerList { get; private set; }

    //存储特殊人物的配置表信息
    public List<RoleData> SpecialPersonList { get; private set; }

    //神秘顾客的种类
    public int MysteryManIndex { get; private set; }

    /// <summary>
    /// One running countdown. OnUpdate lowers curCdTime by frame time and sets cdImg's fill to
    /// curCdTime / maxCdTime. Once curCdTime has reached zero, it calls callback with true and
    /// drops the entry.
    /// </summary>
    public class CDTimeInfo
    {
        public Image cdImg;
        public float maxCdTime;
        public float curCdTime;
        public Action<bool> callback;
    }

    private DWCManagerStorage dwcManagerStorage;

    /// <summary>
    /// Pick weights kept index-aligned with GameInfoList. Every add or update of a GameInfo writes
    /// its game_weight at the same position, and GetRandomGameInfo relies on that alignment.
    /// </summary>
    private List<float> gameWeight;

    public override bool IsUpdate => true;

    //特殊人物的个数
    private int specialPersonIndex = -1;

    //提前特殊人物的个数
    private int nextSpecialPersonIndex = -1;

    //负的情绪特殊人的计时器
    private float badmancountTimer;

    //存储特殊人物的比重
    private float[] specialPersonWeightArray;

    //存储特殊人物的解锁等级
    private int[] specialPersonLv;

    //存储提前特殊人物的比重
    private float[] tmpSpecialPersonWeightArray;

    //存储购买与游戏的cd时间
    private List<CDTimeInfo> cdTimeInfoList = new List<CDTimeInfo>();
    /// <summary>
    /// Cached count of cdTimeInfoList that OnUpdate starts its backward loop from; every add and
    /// remove refreshes it.
    /// </summary>
    private int cdTimeInfoLen;

    /// <summary>
    /// The archived customer record. Its MysteryManIndex (0 means no task) and MysteryManTime (a
    /// seconds timestamp) drive the mystery-man timing, and its CurSpecialPersonIndex lets a drawn
    /// special person be restored.
    /// </summary>
    private CustomerInfo customerInfo;

    //神秘顾客的间隔时间
    private int mysteryManCdTime;

    public override void Enter()
    {
        base.Enter();

        // Syncs the cached length with any countdowns added before Enter.
        this.cdTimeInfoLen = this.cdTimeInfoList.Count;

        this.customerInfo = SystemManager.ArchiveSystem.CustomerInfo;

        // A task that already ran past its required stay when the system starts gets its start
        // time cleared, so TimeUpdateOne returns early for it.
        if (IsMysteryTask())
        {
            customerInfo.MysteryManTime = 0;
        }

        // TimeUpdateOne runs on each dispatch of this event, which TimeSystem sends roughly once a
        // second; Exit removes the same handler.
        GameEntry.EventModule.AddListener("TimeUpdateOne", TimeUpdateOne);
    }

    public override void Exit()
    {
        base.Exit();

        GameEntry.EventModule.RemoveListener("TimeUpdateOne", TimeUpdateOne);
    }

    /// <summary>
    /// Per-tick step. It counts down the cooldown set after a reward and spawns a new mystery man
    /// when it hits zero (a value of 3 spawns on the third tick). For a running task, it spawns the
    /// mystery man once the required stay is exceeded, clears the start time, and reports the task.
    /// </summary>
    private void TimeUpdateOne()
    {
        if (mysteryManCdTime != 0)
        {
            mysteryManCdTime -= 1;

            if (mysteryManCdTime == 0)
            {
                CreateMysteryMan();
            }
        }

        // A zero start time or zero variant index means no task is running, so there is nothing
        // more to do.
        if (customerInfo.MysteryManTime == 0 || customerInfo.MysteryManIndex == 0)
        {
            return;
        }

        if (IsMysteryTask())
        {
            CreateMysteryMan();

            customerInfo.MysteryManTime = 0;
        }

        // Listeners get the task variant and the seconds elapsed since the start time.
        GameEntry.EventModule.Dispatch("MysteryManTime", customerInfo.MysteryManIndex, GetMysteryManByTime());
    }

    /// <summary>
    /// 第一次进入游戏当中的初始化
    /// </summary>
    public void InitGamingRoom()
    {
        // Recreates every table, so a repeated call drops runtime seat occupancy and busy flags
        // and rebuilds from the save.
        GameConsoleInfoDic = new Dictionary<int, GameConsoleInfo>();

        GameInfoList = new List<GameInfo>();

        gameWeight = new List<float>();

        WaiterInfoDic = new Dictionary<int, WaiterInfo>();

        dwcManagerStorage = SystemManager.ArchiveSystem.DWCManagerStorage;

        var decorationList = dwcManagerStorage.DWCDecorationItemDataList;

        for (int i = 0; i < decorationList.Count; i++)
        {
            DWCDecorationItemData decorationData = decorationList[i];

            GameConsoleInfo tmpGameConsoleInfo = new GameConsoleInfo();

            int key = 0;

            // Only the six arcade types map to keys 0 to 5; any other decoration is nulled and
            // left out. Two save entries of the same arcade type would make Add throw.
            switch (decorationData.type)
            {
                case "1号街机":
                    key = 0;
                    break;
                case "2号街机":
                    key = 1;
                    break;
                case "3号街机":
                    key = 2;
                    break;
                case "4号街机":
                    key = 3;
                    break;
                case "5号街机":
                    key = 4;
                    break;
                case "6号街机":
                    key = 5;
                    break;
                default:
                    tmpGameConsoleInfo = null;
                    break;
            }

            //将数据保存到游戏机当中
            if (tmpGameConsoleInfo != null)
            {
                tmpGameConsoleInfo.isDamage = decorationData.IsDamage;

                GameConsoleInfoDic.Add(key, tmpGameConsoleInfo);
            }
        }

        //过滤已解锁的游戏机个数
        var dwcGameItems = dwcManagerStorage.DwcGameSaveDataList;

        for (int i = 0; i < dwcGameItems.Count; i++)
        {
            DwcGameItemSaveData data = dwcGameItems[i];

            // Only unlocked games whose name exists in the game config are added. GameLevel is
            // 1-based, so level 3 reads index 2 of that game's level list.
            if (data.IsUnlock)
            {
                if (SystemManager.DWCManagerSystem.DWCManagerInfo.dwcGameItems.ContainsKey(data.GameName))
                {
                    var dwcGameItem = SystemManager.DWCManagerSystem.DWCManagerInfo.dwcGameItems[data.GameName][data.GameLevel - 1];

                    var gameInfo = new GameInfo();

                    gameInfo.GameName = data.GameName;

                    gameInfo.DWCGameItem = dwcGameItem;

                    // The weight is appended in the same step as the GameInfo so both lists stay
                    // aligned.
                    gameWeight.Add(dwcGameItem.game_weight);

                    GameInfoList.Add(gameInfo);
                }
            }
        }

        //过滤已解锁的员工个数
        var dwcRoleList = dwcManagerStorage.DwcRoleSaveDataList;

        for (int i = 0; i < dwcRoleList.Count; i++)
        {
            var data = dwcRoleList[i];

            if (data.IsUnlock)
            {
                WaiterInfo tmpWaiterInfo = new WaiterInfo();

                // Staff are matched to config rows by Chinese_name; an unlocked member with no
                // matching row is skipped.
                DWCPersonnelItem personnelItem = SystemManager.DWCManagerSystem.DWCManagerInfo.dWCPersonnels.FirstOrDefault(l => l.Chinese_name == data.RoleName);

                if (personnelItem != null)
                {
                    tmpWaiterInfo.PictureName = personnelItem.Picture_name;
                    tmpWaiterInfo.WaiterLv = data.RoleLevel;
                    tmpWaiterInfo.DWCPersonnelItem = personnelItem;

                    // Keyed by position i in the save list, not by a running count, so keys can
                    // have gaps. For example, unlocked entries 0 and 2 give keys 0 and 2, matching
                    // the FindIndex key SetRoleInfo uses.
                    WaiterInfoDic.Add(i, tmpWaiterInfo);
                }
            }
        }
    }

    //存储特殊人物的配置表信息
    public void SetSpecialPersonList(RoleData roleData)
    {
        // Created on first use and kept free of duplicates by List.Contains. The order of adding
        // fixes the indices GetSpecialPerson draws and saves, and the fixed index GetMysteryMan
        // reads.
        SpecialPersonList ??= new List< RoleData >();

        if (!SpecialPersonList.Contains(roleData))
        {
            SpecialPersonList.Add(roleData);
        }
    }

    //存储顾客的配置表信息
    public void SetCustomerList(RoleData roleData)
    {
        // Created lazily and deduplicated the same way; GetCustomer picks from it uniformly.
        CustomerList ??= new List<RoleData>();

        if (!CustomerList.Contains(roleData))
        {
            CustomerList.Add(roleData);
        }
    }

    /// <summary>
    /// 当购买某个游戏机之后做的处理 
    /// </summary>
    public void SetDecorationItemInfo(string typeName)
    {
        // Looks up the console by decoration type in the save storage and returns quietly when
        // none matches. InitGamingRoom must have run first so the storage and table exist.
        var decorationData = dwcManagerStorage.DWCDecorationItemDataList.FirstOrDefault(d => d.type == typeName);

        if (decorationData == null)
        {
            return;
        }

        int key = 0;

        switch (decorationData.type)
        {
            case "1号街机":
                key = 0;
                break;
            case "2号街机":
                key = 1;
                break;
            case "3号街机":
                key = 2;
                break;
            case "4号街机":
                key = 3;
                break;
            case "5号街机":
                key = 4;
                break;
            case "6号街机":
                key = 5;
                break;
        }

        // A newly bought console starts undamaged with both seats free, while an existing key
        // keeps its state. The event fires in both cases.
        if (!GameConsoleInfoDic.ContainsKey(key))
        {
            GameConsoleInfo gameConsoleInfo = new GameConsoleInfo();

            GameConsoleInfoDic.Add(key, gameConsoleInfo);
        }

        //Fire---- 传递数据
        GameEntry.EventModule.Dispatch("UpdateDecorationItemInfo",typeName);
    }

    //更新游戏信息
    public void SetGameInfo(string gameName)
    {
        // Re-reads the game's save level. It then either swaps in the new level's config row and
        // weight in place or appends a new entry. Nothing changes when the save entry or the
        // config name is missing.
        var gameData = dwcManagerStorage.DwcGameSaveDataList.FirstOrDefault(d => d.GameName == gameName);

        var gameInfo = GameInfoList.FirstOrDefault(l => l.GameName == gameName);

        var dic = SystemManager.DWCManagerSystem.DWCManagerInfo.dwcGameItems;

        if (dic.ContainsKey(gameName) && gameData != null)
        {
            var dwcGameItem = dic[gameData.GameName][gameData.GameLevel - 1];

            //如果找到相关的游戏信息,更新
            if (gameInfo != null)
            {
                gameInfo.DWCGameItem = dwcGameItem;
                // IndexOf gives the game's slot, so its weight is replaced at the aligned
                // position.
                gameWeight[GameInfoList.IndexOf(gameInfo)] = dwcGameItem.game_weight;
            }
            else//更新游戏的信息
            {
                //重新创建一个新的游戏加入到列表当中
                gameInfo = new GameInfo();
                
                gameInfo.GameName = gameData.GameName;
                gameInfo.DWCGameItem = dwcGameItem;

                gameWeight.Add(dwcGameItem.game_weight);

                GameInfoList.Add(gameInfo);
            }
        }
    }

    //根据权重来拿游戏信息
    public GameInfo GetRandomGameInfo()
    {
        GameInfo gameInfo = null;

        // The weights go in as an array. An index outside GameInfoList, as when no games are
        // unlocked, gives null.
        int index = CountTool.GetRandomWeightedIndex(gameWeight.ToArray());

        if (index >= 0 && index < GameInfoList.Count)
        {
            gameInfo = GameInfoList[index];
        }

        return gameInfo;
    }

    /// <summary>
    /// 传递员工信息
    /// </summary>
    /// <param name="roleName"></param>
    public void SetRoleInfo(string roleName)
    {
        var roleList = dwcManagerStorage.DwcRoleSaveDataList;

        // Staff are keyed by their save-list position, the same rule InitGamingRoom uses. An
        // unknown name returns, and a locked one is logged and ignored.
        int key = roleList.FindIndex(d => d.RoleName == roleName);

        if (key < 0)
        {
            return;
        }

        if (!roleList[key].IsUnlock)
        {
            GameLog.Log("当前雇员未解锁");

            return;
        }

        // A member unlocked after InitGamingRoom gets a new entry. The level comes from the save,
        // and the picture and config row are set only if a personnel row has the same
        // Chinese_name.
        if (!WaiterInfoDic.ContainsKey(key))
        {
            WaiterInfoDic.Add(key, new WaiterInfo());
        }

        DWCPersonnelItem personnelItem = SystemManager.DWCManagerSystem.DWCManagerInfo.dWCPersonnels.FirstOrDefault(l => l.Chinese_name == roleName);

        WaiterInfoDic[key].WaiterLv = roleList[key].RoleLevel;

        if (personnelItem != null)
        {
            WaiterInfoDic[key].PictureName = personnelItem.Picture_name;

            WaiterInfoDic[key].DWCPersonnelItem = personnelItem;
        }

        // Listeners receive the key, which is the save-list position.
        GameEntry.EventModule.Dispatch("UpdateRoleInfo",key);
    }

    public WaiterInfo GetRoleInfo(int index)
    {
        // A key with no entry, such as a locked staff position, gives null.
        if (WaiterInfoDic.ContainsKey(index)) 
        {
            return WaiterInfoDic[index];
        }

        return null;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        if (cdTimeInfoList.Count == 0)
        {
            return;
        }

        // The loop walks backwards from the cached length so RemoveAt(i) only shifts entries
        // already visited. Expiry is checked before decrementing, so a callback runs on the frame
        // after curCdTime reaches zero or below. An entry added with maxCDTime 0 fires on the next
        // update.
        for (int i = cdTimeInfoLen - 1; i >= 0; i--)
        {
            var cdInfo = cdTimeInfoList[i];

            if (cdInfo.curCdTime <= 0)
            {
                cdInfo.callback?.Invoke(true);

                cdTimeInfoList.RemoveAt(i);

                this.cdTimeInfoLen = cdTimeInfoList.Count;
            }
            else
            {
                cdInfo.curCdTime -= UnityEngine.Time.deltaTime;

                if (cdInfo.cdImg != null)
                {
                    // The fill shrinks linearly: maxCdTime 5 and curCdTime 2 give 0.4.
                    cdInfo.cdImg.fillAmount = cdInfo.curCdTime / cdInfo.maxCdTime;
                }
            }
        }
    }

    /// <summary>
    /// 寻找空闲的购买区
    /// </summary>
    /// <returns></returns>
    public int FindBuy()
    {
        // Returns the first staff key, in dictionary enumeration order, whose IsBuy is false. It
        // returns -1 when every member is busy or there is no staff.
        foreach (var key in WaiterInfoDic.Keys)
        {
            var info = WaiterInfoDic[key];

            if (!info.IsBuy)
            {
                return key;
            }
        }

        return -1;
    }

    /// <summary>
    /// 寻找一个没满的装饰物
    /// </summary>
    /// <returns></returns>
    public int FindSeat()
    {
        // Returns the first console key that is undamaged and has at least one free side; a
        // console with only its right side taken still qualifies. -1 means no seat.
        foreach (var key in GameConsoleInfoDic.Keys)
        {
            var info = GameConsoleInfoDic[key];

            if (!info.isDamage)
            {
                if (!(info.isLeft && info.isRight))
                {
                    return key;
                }
            }
        }

        return -1;
    }

    /// <summary>
    /// 找到该装饰物，哪边没坐
    /// </summary>
    /// <param name="seatIndex"></param>
    /// <returns></returns>
    public int FindSeatDir(int seatIndex)
    {
        // seatIndex must be an existing key, as returned by FindSeat, or the indexer throws
        // KeyNotFoundException. The left side (0) is offered before the right (1), and -1 means
        // both are taken.
        var info = GameConsoleInfoDic[seatIndex];

        if (!info.isLeft)
        {
            return 0;
        }
        else if (!info.isRight)
        {
            return 1;
        }

        return -1;
    }

    //用于区分相关游戏已经损坏 但没有顾客在玩
    public bool FindSeatRealDamage(int seatIndex)
    {
        var info = GameConsoleInfoDic[seatIndex];

        // True only for a damaged console with both sides empty, which sets it apart from one that
        // broke while customers are still playing.
        if (info.isDamage && !info.isLeft && !info.isRight)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 找到装饰物坏了
    /// </summary>
    /// <returns></returns>
    public bool FindSeatDamage(int seatIndex)
    {
        // Throws for an unknown key, like the other seat lookups.
        return GameConsoleInfoDic[seatIndex].isDamage;
    }

    /// <summary>
    /// 改变装饰物的状态 变坏
    /// </summary>
    public void SeatDamage(int seatIndex)
    {
        //修改游戏机的损坏信息
        GameConsoleInfoDic[seatIndex].isDamage = true;
    }

    /// <summary>
    /// 改变装饰物的状态 修复
    /// </summary>
    public void SeatRepair(int seatIndex)
    {
        // Clearing the flag lets FindSeat offer the console again; occupancy is left as is.
        GameConsoleInfoDic[seatIndex].isDamage = false;
    }

    //渲染cd时间
    public void BuyCurrency(float maxCDTime,Image cd,Action<bool> callback)
    {
        // Starts a countdown of maxCDTime seconds of frame time, with the image starting full. The
        // callback gets true when the countdown runs out.
        cdTimeInfoList.Add(new CDTimeInfo()
        {
            cdImg = cd,
            maxCdTime = maxCDTime,
            curCdTime = maxCDTime,
            callback = callback
        });

        // Keeps the cached length in step so OnUpdate includes the new entry on its next pass.
        this.cdTimeInfoLen = this.cdTimeInfoList.Count;
    }

    //开始扫描服务员排队
    public void BuyCurrencyStart(int buyIndex)
    {
        // Marks the staff member busy so FindBuy skips it until BuyCurrencyOk clears the flag. The
        // key must exist in WaiterInfoDic.
        WaiterInfoDic[buyIndex].IsBuy = true;
    }

    //排队完毕
    public void BuyCurrencyOk(int buyIndex)
    {
        WaiterInfoDic[buyIndex].IsBuy = false;
    }

    /// <summary>
    /// 坐下
    /// </summary>
    public void SitDown(int seatIndex, int seatDir)
    {
        // Rejects the -1 results of FindSeat and FindSeatDir with a log instead of indexing with
        // them.
        if (seatIndex == -1)
        {
            GameLog.Log("传递的座位下标有问题");

            return;
        }

        if (seatDir == -1)
        {
            GameLog.Log("座位的方向有问题");

            return;
        }

        var info = GameConsoleInfoDic[seatIndex];

        // Direction 0 takes the left side and 1 the right, matching FindSeatDir; any other value
        // changes nothing.
        if (seatDir == 0)
        {
            info.isLeft = true;
        }
        else if (seatDir == 1)
        {
            info.isRight = true;
        }
    }

    /// <summary>
    /// 游戏
    /// </summary>
    public void Game(float maxCDTime, Image cd, Action<bool> callback)
    {
        // Same countdown as BuyCurrency, here for a customer's play time; GameOk frees the seat
        // afterwards.
        cdTimeInfoList.Add(new CDTimeInfo()
        {
            cdImg = cd,
            maxCdTime = maxCDTime,
            curCdTime = maxCDTime,
            callback = callback
        });

        this.cdTimeInfoLen = this.cdTimeInfoList.Count;
    }

    /// <summary>
    /// 游戏结束了
    /// </summary>
    public void GameOk(int seatIndex, int seatDir)
    {
        if (seatIndex == -1)
        {
            GameLog.Log("传递的座位下标有问题");

            return;
        }

        if (seatDir == -1)
        {
            GameLog.Log("座位的方向有问题");

            return;
        }

        // Frees the side SitDown took for the same index and direction, leaving the damage flag
        // untouched.
        var info = GameConsoleInfoDic[seatIndex];

        if (seatDir == 0)
        {
            info.isLeft = false;
        }
        else if (seatDir == 1)
        {
            info.isRight = false;
        }
    }

    /// <summary>
    /// 获得特殊人物
    /// </summary>
    public RoleData GetSpecialPerson()
    {
        // Restores a draw saved in the archive. This happens when no "next" person is excluded, a
        // saved index exists and nothing has been drawn yet. The saved index then becomes current
        // and that person is returned without a new draw.
        if (nextSpecialPersonIndex == -1 && customerInfo.CurSpecialPersonIndex != -1 && specialPersonIndex < 0)
        {
            specialPersonIndex = customerInfo.CurSpecialPersonIndex;

            return SpecialPersonList[specialPersonIndex];
        }

        // Only one special person is drawn at a time. Once specialPersonIndex is set, every call
        // returns null until InitSpecialPerson with isMysteryMan false resets it to -1.
        if (specialPersonIndex >= 0)
        {
            return null;
        }

        int curUserLv = MainEntry.ServerModule.PersonalInfo.userLevel;

        int specialPersonLen = SpecialPersonList.Count;

        // Each of these config entries holds a weight in Item1 and, in Item2, the RoleData Id of
        // the person it applies to.
        var richManPercent = SystemString.GetSystem("Richmanpercent");

        var liveManPercent = SystemString.GetSystem("Livemanpercent");

        var badManPercent = SystemString.GetSystem("Badmanpercent");

        //---------------------------------------------- ->初始化比重
        if (specialPersonWeightArray == null || specialPersonWeightArray.Length == 0)
        {
            specialPersonWeightArray = new float[specialPersonLen];
            tmpSpecialPersonWeightArray = new float[specialPersonLen];
            specialPersonLv = new int[specialPersonLen];

            int richManLevel = SystemString.GetSystem("Richmanlevel").Item1;

            int liveManLevel = SystemString.GetSystem("Livemanlevel").Item1;

            int badManLevel = SystemString.GetSystem("Badmanlevel").Item1;

            for (int i = 0; i < specialPersonLen; i++)
            {
                RoleData perosnInfo = SpecialPersonList[i];

                if (perosnInfo.Id == richManPercent.Item2)
                {
                    specialPersonWeightArray[i] = richManPercent.Item1;

                    specialPersonLv[i] = richManLevel;
                }
                else if (perosnInfo.Id == liveManPercent.Item2)
                {
                    specialPersonWeightArray[i] = liveManPercent.Item1;

                    specialPersonLv[i] = liveManLevel;
                }
                else if (perosnInfo.Id == badManPercent.Item2)
                {
                    specialPersonWeightArray[i] = badManPercent.Item1;

                    specialPersonLv[i] = badManLevel;
                }

            }
        }

        //---------------------------------------------- ->赋值俩内置数据到 另一数据内

        //内存的索引
        int curIndex_RichMan = -1;

        int curIndex_LiveMan = -1;

        int curIndex_BadMan = -1;

        // tmpLen starts at the list size and drops by one for every person excluded. Example: rich
        // man out of uses, live man above the player's level and bad man on cooldown give 3 - 3 =
        // 0, so the method returns null.
        int tmpLen = specialPersonLen;

        //遍历该特殊人物
        for (int i = 0; i < specialPersonLen; i++)
        {
            var perosnInfo = SpecialPersonList[i];

            //财神爷逻辑处理
            if (perosnInfo.Id == richManPercent.Item2)
            {
                //正常出现的概率是由配置表决定

                //首先要处理 提前出现的情况
                if (i == nextSpecialPersonIndex)
                {
                    curIndex_RichMan = i;
                }
                else
                {
                    //再者处理 不提前出现的情况 满足某种条件的概率才会提前出现
                    //次数处理
                    if (customerInfo.CurRichmantime <= 0)//次数不满足
                    {
                        tmpSpecialPersonWeightArray[i] = 0;

                        tmpLen -= 1;
                    }
                    //等级不满足---> 当对应的人的等级大于玩家等级时，自动不提前出现
                    else if (curUserLv < specialPersonLv[i])
                    {
                        tmpSpecialPersonWeightArray[i] = 0;

                        tmpLen -= 1;
                    }
                    else
                    {
                        tmpSpecialPersonWeightArray[i] = specialPersonWeightArray[i];
                    }
                }
            }
            else if (perosnInfo.Id == liveManPercent.Item2)
            {
                //正常出现的概率是由配置表决定

                //首先要处理 提前出现的情况
                if (i == nextSpecialPersonIndex)
                {
                    curIndex_LiveMan = i;
                }
                else
                {
                    //再者处理 不提前出现的情况
                    //次数处理
                    if (customerInfo.CurLivemantime <= 0)//次数不满足
                    {
                        tmpSpecialPersonWeightArray[i] = 0;

                        tmpLen -= 1;
                    }
                    //等级不满足---> 当对应的人的等级大于玩家等级时，自动不提前出现
                    else if (curUserLv < specialPersonLv[i])
                    {
                        tmpSpecialPersonWeightArray[i] = 0;

                        tmpLen -= 1;
                    }
                    else
                    {

                        tmpSpecialPersonWeightArray[i] = specialPersonWeightArray[i];
                    }
                }
            }
            else if (perosnInfo.Id == badManPercent.Item2)
            {
                //正常出现的概率是由配置表决定

                //不用处理提前出现的情况

                //时间到了 正常出现
                if ((SystemString.GetSystem("Badmancd").Item1 + (int)badmancountTimer) < Time.time || badmancountTimer == 0)
                {
                    tmpSpecialPersonWeightArray[i] = specialPersonWeightArray[i];
                }
                else//时间没到 不出现
                {
                    curIndex_BadMan = i;
                }
            }
        }

        // Only one of the rich-man and live-man marks is applied, rich man first; the bad-man mark
        // is applied separately.
        if (curIndex_RichMan != -1)
        {
            tmpSpecialPersonWeightArray[curIndex_RichMan] = 0;

            tmpLen -= 1;
        }
        else if (curIndex_LiveMan != -1)
        {
            tmpSpecialPersonWeightArray[curIndex_LiveMan] = 0;

            tmpLen -= 1;
        }

        if (curIndex_BadMan != -1)
        {
            tmpSpecialPersonWeightArray[curIndex_BadMan] = 0;

            tmpLen -= 1;
        }

        if (tmpLen <= 0)
        {
            return null;
        }

        //随机出特殊人物的下标
        specialPersonIndex = CountTool.GetRandomWeightedIndex(tmpSpecialPersonWeightArray);

        customerInfo.CurSpecialPersonIndex = specialPersonIndex;

        SystemManager.ArchiveSystem.SaveCustomerInfoArchive();

        return specialPersonIndex < 0 ? null : SpecialPersonList[specialPersonIndex];
    }


    public void CreateMysteryMan()
    {
        // With a task received but its required stay not yet exceeded, nothing spawns; with no
        // task or a finished one, the mystery man is spawned.
        if (IsMysteyTaskReceive())
        {
            if (!IsMysteryTask())
            {
                return;
            }
        }

        var roleData = GetMysteryMan();

        if (roleData != null)
        {
            // Loads the prefab named by the role's Picture_name asynchronously. It takes an
            // instance from the pool, hands it the role, and starts it walking from the counter's
            // customer birth point.
            GameEntry.ResourceModule.GetABAsset<GameObject>(ResourcesEnum.sounds_snd107, roleData.Picture_name, (go) =>
            {
                var tmpGo = GameEntry.PoolModule.GetPool(go);

                var specialPerson = tmpGo.GetComponent<SpecialPerson>();

                specialPerson.RoleData = roleData;

                specialPerson.StartMove(GamingRoom.Instance.Counter.CustomerBirthPoint.position);
            });
        }
    }

    private RoleData GetMysteryMan()
    {
        // A new task gets variant 1 when CountTool.IsPercentage(OldManInPercent) is true and 2
        // otherwise, while a received task keeps its stored variant. Either way the same list
        // entry is returned.
        if (customerInfo.MysteryManIndex == 0)
        {
            int oldManInPercent = SystemString.GetSystem("OldManInPercent").Item1;

            MysteryManIndex = CountTool.IsPercentage(oldManInPercent) ? 1 : 2;
        }
        else
        {
            MysteryManIndex = customerInfo.MysteryManIndex;
        }

        return SpecialPersonList[3];
    }

    public void MysteryManReceive(Action<bool> callback)
    {
        // With no task running, this starts one: it stores the current seconds timestamp and the
        // variant chosen by GetMysteryMan, then reports false to listeners and the callback.
        if (customerInfo.MysteryManIndex == 0)
        {
            customerInfo.MysteryManTime = TimeTool.GetNowSecondsTime();
            customerInfo.MysteryManIndex = MysteryManIndex;
          
            GameEntry.EventModule.Dispatch("MysteryManReceive", false);
            callback?.Invoke(false);
            
        }
        else
        {
            MysteryManIndex = customerInfo.MysteryManIndex;

            // The required stay is the OldManInTime config for the variant, in minutes converted
            // to seconds: 5 gives 300.
            int needMinutes = SystemString.GetSystem($"OldManInTime{MysteryManIndex}").Item1;

            int needTime = needMinutes * 60;

            //客户滞留时间
            if (GetMysteryManByTime() >= needTime)
            {
                int doubleProfitMinutes = SystemString.GetSystem($"OldManInReward{MysteryManIndex}2").Item1;

                SystemManager.CustomerSystem.SetVideoletprofitdouble(doubleProfitMinutes * 60);

                customerInfo.MysteryManTime = 0;

                customerInfo.MysteryManIndex = 0;

                MysteryManIndex = 0;

                // With OldManInCD 30 this stores 31, and TimeUpdateOne spawns the next mystery man
                // on the 31st tick, when the count first hits 0.
                mysteryManCdTime = SystemString.GetSystem("OldManInCD").Item1 + 1;

                GameEntry.EventModule.Dispatch("MysteryManReceive", true);

                callback?.Invoke(true);
            }
        }

        // Saves on every call, including when the stay is not yet reached.
        SystemManager.ArchiveSystem.SaveCustomerInfoArchive();
    }


    public int GetMysteryManByTime()
    {
        // -1 before Enter has set customerInfo; otherwise the seconds elapsed since
        // MysteryManTime.
        if (customerInfo == null)
        {
            return -1;
        }

        return TimeTool.GetNowSecondsTime() - customerInfo.MysteryManTime;
    }

    public bool IsMysteyTaskReceive()
    {
        if (customerInfo == null)
        {
            return false;
        }

        // A variant index of 0 means no task has been received.
        if (customerInfo.MysteryManIndex == 0)
        {
            return false;
        }
        return true;
    }

    public bool IsMysteryTask()
    {
        if (!IsMysteyTaskReceive())
        {
            return false;
        }

        int elapse = GetMysteryManByTime();

        int needMinutes = SystemString.GetSystem($"OldManInTime{customerInfo.MysteryManIndex}").Item1;

        int needTime = needMinutes * 60;

        //客户滞留时间
        if (elapse > needTime)
        {
            return true;
        }

        return false;
    }

    public void LessCurRichmantime()
    {
        var curCs = SystemManager.CustomerSystem.CustomerInfo;

        // Does nothing once the archived rich-man uses are spent. Otherwise it excludes the
        // current special person from the next draw, spends one use and saves.
        if (curCs.CurRichmantime <= 0)
        {
            return;
        }

        nextSpecialPersonIndex = specialPersonIndex;

        curCs.CurRichmantime -= 1;

        SystemManager.ArchiveSystem.SaveCustomerInfoArchive();
    }

    public void LessCurLivemantime()
    {
        var curCs = SystemManager.CustomerSystem.CustomerInfo;

        // Same as LessCurRichmantime, for the live-man use count.
        if (curCs.CurLivemantime <= 0)
        {
            return;
        }

        nextSpecialPersonIndex = specialPersonIndex;

        curCs.CurLivemantime -= 1;

        SystemManager.ArchiveSystem.SaveCustomerInfoArchive();
    }

    public void RecordingBadmancountTimer()
    {
        // Excludes the current person from the next draw and stamps the time that GetSpecialPerson
        // compares with the Badmancd cooldown.
        nextSpecialPersonIndex = specialPersonIndex;

        badmancountTimer = Time.time;
    }

    //预先加载一遍特殊人物用作隐藏显示 true为永久 false为临时
    public void InitSpecialPerson(GameObject go, bool isMysteryMan)
    {
        // A temporary special person frees the one-at-a-time slot in GetSpecialPerson, while a
        // mystery man leaves it alone. Either way the object goes to the pool.
        if (!isMysteryMan)
        {
            //临时
            specialPersonIndex = -1;
        }

        //隐藏显示
        GameEntry.PoolModule.InitPool(go);
    }

    //获取一个随机的顾客信息
    public RoleData GetCustomer()
    {
        // Random.Range with int bounds excludes the upper bound, so every list index can come out;
        // an empty list makes the indexing throw.
        int index = UnityEngine.Random.Range(0, CustomerList.Count);

        return CustomerList[index];
    }
}
