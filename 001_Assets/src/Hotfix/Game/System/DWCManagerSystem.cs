/*
 * Builds runtime lookup tables from the decoration, game-upgrade and role configs, seeds the
 * archived save lists when they are empty, and then runs a timed tip pool for the bar. Enter must
 * run first: it fills DWCManagerInfo, seeds storage and subscribes to "TimeUpdateOne". After that,
 * every barRewardTime ticks adds one round of tips computed from the decorations currently in use.
 * The pool is capped by rechargeAmountUp, which stays 0 until AddRechargeAmountUp reads the cap
 * from the "吧台" decoration in use. Every change to the pool dispatches "UpdateRechargeAmountUI"
 * and writes the archive.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Framework
{
    /// <summary>
    /// Archived state: the current tip pool plus one save list each for decoration types, games and
    /// type-1 roles; initSaveData fills these lists only while they are empty.
    /// </summary>
    [Serializable]
    public class DWCManagerStorage
    {
        public int CurRechargeAmount = 0;
        public List<DWCDecorationItemData> DWCDecorationItemDataList = new List<DWCDecorationItemData>();
        public List<DwcGameItemSaveData> DwcGameSaveDataList = new List<DwcGameItemSaveData>();
        public List<DWCRoleSaveData> DwcRoleSaveDataList = new List<DWCRoleSaveData>();
    }

    // 存储 指定类型的数据ID
    [Serializable]
    public class DWCDecorationItemData
    {
        /// <summary>
        /// Decoration type key; it must match a key of DWCManagerInfo.dWCDecorations, because
        /// GetOneRechargeAmount and AddRechargeAmountUp look it up there.
        /// </summary>
        public string type{ get; set; }

        public int Unlockindex { get; set; }

        /// <summary>
        /// Position of the item in use within that type's config list, in ItemConfig enumeration
        /// order; 0 picks the first item of the type.
        /// </summary>
        public int useIndex { get; set; }
        /// <summary>
        /// Set by GamingDamage for the entry whose type is a numbered slot name.
        /// </summary>
        public bool IsDamage { get; set; }
        public DWCDecorationItemData()
        {
            type = "";
            Unlockindex = 0;
            useIndex = 0;
            IsDamage = false;
        }
    }

    /// <summary>
    /// One ItemConfig row copied for runtime use; tip_add is the amount the tip pool sums, and for
    /// the "吧台" item it is the pool cap.
    /// </summary>
    public class DWCDecorationItem
    {
        public int id;
        public string itemName;
        public string chinese_type;
        public int itemType;
        public bool isPrefab;
        public string icon_name;
        public int level;
        public int need_money;
        public int give_money;
        public int tip_add;
        public string description;
    }

    /// <summary>
    /// One GameUpgradeConfig row, grouped with the other levels of the same game under its
    /// Chinese_name.
    /// </summary>
    public class DWCGameItem
    {
        public int id;
        public string chinese_name;
        public string chinese_desp;
        public int food_id;
        public int level;
        public int cook_time;
        public int eat_time;
        public int need_money;
        public int give_money;
        public int sell_price;
        public int sell_money;
        public string game_icon;
        public float game_weight;
    }

    [Serializable]
    public class DwcGameItemSaveData
    {
        public string GameName;
        /// <summary>
        /// Position of the game in the dwcGameItems key order at the time the list was seeded.
        /// </summary>
        public int GameIndex;
        public int GameLevel;
        public bool IsUnlock;
    }

    /// <summary>
    /// A type-1 role from RoleConfig, with its comma-separated columns parsed into integer lists.
    /// </summary>
    public class DWCPersonnelItem
    {
        public int Id;
        public string Picture_name;
        public string Chinese_name;
        public string Chinese_desp;
        public int Type;
        public List<int> RoleBuff;
        public List<int> UpLevelMoney;
        public List<int> UpLevelRedPack;      
    }

    [Serializable]
    public class DWCRoleSaveData
    {
        public string RoleName;
        public int RoleLevel;
        public bool IsUnlock;
    }

    public class DWCManagerSystem : SystemBase
    {
        /// <summary>
        /// Ticks between tip rounds; Enter replaces the default of 60 with the "BarRewardTime"
        /// system value.
        /// </summary>
        int barRewardTime = 60;
        ArchiveSystem archiveSystem;
        /// <summary>
        /// Ticks counted since the last tip round.
        /// </summary>
        int curTime;
        /// <summary>
        /// Cap on CurRechargeAmount; it is 0 until AddRechargeAmountUp runs, so every round before
        /// that clamps the pool to 0.
        /// </summary>
        int rechargeAmountUp;
        /// <summary>
        /// 数据信息
        /// </summary>
        public DWCManagerInfo DWCManagerInfo
        {
            get;
            private set;
        }
         /// <summary>
         /// 存储监听数据
         /// </summary>
        public DWCManagerStorage DWCManagerStorage { get; private set; }

        public override void Enter()
        {
            base.Enter();
            DWCManagerInfo = new DWCManagerInfo();
            // The three config tables are built before initSaveData, which enumerates them to seed
            // the save lists. initDWCRoleData also passes type 0 and type 2 roles to
            // GamingRoomSystem before InitGamingRoom runs.
            initDecorationData();
            initDWCGameData();
            initDWCRoleData();
            // initSaveData reads DWCManagerInfo through SystemManager.DWCManagerSystem, so it sees
            // the tables just built only when that property returns this instance.
            initSaveData();
            SystemManager.GamingRoomSystem.InitGamingRoom();
            
            archiveSystem = SystemManager.ArchiveSystem;
            // The storage field is assigned only here, after seeding, so the tip methods must not
            // be called before Enter.
            DWCManagerStorage = archiveSystem.DWCManagerStorage;
            barRewardTime = SystemString.GetSystem("BarRewardTime").Item1;
            curTime = 0;
            GameEntry.EventModule.AddListener("TimeUpdateOne",OnTimeUpdateOneEvent);
        }

        public override void Exit()
        {
            base.Exit();
             GameEntry.EventModule.RemoveListener("TimeUpdateOne",OnTimeUpdateOneEvent);
        }

        /// <summary>
        /// Runs once per "TimeUpdateOne" event. With barRewardTime 60, the 60th call adds a round
        /// unless the pool already equals the cap. The counter restarts at 0 either way, so a full
        /// pool skips that round rather than delaying it.
        /// </summary>
        private void OnTimeUpdateOneEvent()    
        {
            curTime++;
            if(curTime >= barRewardTime)
            {
                if(DWCManagerStorage.CurRechargeAmount != rechargeAmountUp)
                {
                    AddRechargeAmount();
                }
                curTime = 0;
            }
        }

         // 初始化装修物品数据
        private void initDecorationData()
        {
            // Entries are appended per Chinese_type in dictionary enumeration order, and saved
            // useIndex values index these lists, so reordering the config changes which item an
            // index picks.
            foreach (var itemData in ItemConfig.ItemDic)
            {
                if (!DWCManagerInfo.dWCDecorations.ContainsKey( itemData.Value.Chinese_type))
                    DWCManagerInfo.dWCDecorations.Add(itemData.Value.Chinese_type, new List<DWCDecorationItem>());
                DWCDecorationItem item = new DWCDecorationItem();
                item.id = itemData.Value.Id;
                item.itemName = itemData.Value.Chinese_name;
                item.itemType = itemData.Value.Decoration_id;
                item.isPrefab = itemData.Value.Is_prefab == 1;
                item.icon_name = itemData.Value.Icon_name;
                item.level = itemData.Value.Level;
                item.need_money = itemData.Value.Need_money;
                item.give_money = itemData.Value.Give_money;
                item.tip_add = itemData.Value.Tip_add;
                item.chinese_type = itemData.Value.Chinese_type;
                item.description = itemData.Value.Description;     
                DWCManagerInfo.dWCDecorations[itemData.Value.Chinese_type].Add(item);
            }
        }

         // 初始化游戏升级数据
        private void initDWCGameData()
        {
            // Same grouping as the decorations but keyed by Chinese_name, so each key holds every
            // upgrade level of one game.
            foreach (var game in GameUpgradeConfig.GameUpgradeDic)
            {
                if (!DWCManagerInfo.dwcGameItems.ContainsKey(game.Value.Chinese_name))
                    DWCManagerInfo.dwcGameItems.Add(game.Value.Chinese_name, new List<DWCGameItem>());
                DWCGameItem gameItem = new DWCGameItem();
                gameItem.id = game.Value.Id;
                gameItem.chinese_name = game.Value.Chinese_name;
                gameItem.chinese_desp = game.Value.Chinese_desp;
                gameItem.cook_time = game.Value.Cook_time;
                gameItem.eat_time = game.Value.Eat_time;
                gameItem.food_id = game.Value.Food_id;
                gameItem.game_icon = game.Value.Game_icon;
                gameItem.give_money = game.Value.Give_money;
                gameItem.level = game.Value.Level;
                gameItem.need_money = game.Value.Need_money;
                gameItem.sell_money = game.Value.Sell_money;
                gameItem.sell_price = game.Value.Sell_price;
                gameItem.game_weight = game.Value.Game_weight;
                DWCManagerInfo.dwcGameItems[game.Value.Chinese_name].Add(gameItem);
            }
        }


        // 初始化角色数据
        private void initDWCRoleData()
        {
            foreach (var role in RoleConfig.RoleDic)
            {

                // Type 1 becomes a personnel entry; types 0 and 2 go to GamingRoomSystem as
                // special people and customers; any other type is skipped.
                switch (role.Value.Type)
                {
                    case 1:
                        DWCPersonnelItem personnel = new DWCPersonnelItem();
                        personnel.Id = role.Value.Id;
                        personnel.Picture_name = role.Value.Picture_name;
                        personnel.Chinese_name = role.Value.Chinese_name;
                        personnel.Chinese_desp = role.Value.Chinese_desp;
                        personnel.Type = role.Value.Type;
                        personnel.RoleBuff = new List<int>();
                        personnel.UpLevelMoney = new List<int>();
                        personnel.UpLevelRedPack = new List<int>();
                        // Each part must be an integer or int.Parse throws. For example, "5,10,15"
                        // becomes [5, 10, 15], while an empty column splits into one empty part,
                        // which also throws.
                        string[] speeds = role.Value.Cook_speed_accelerate.Split(',');
                        string[] upLevelMoneys = role.Value.Upgrade_need_coin.Split(',');
                        string[] upLevelRedPacks = role.Value.Upgrade_give_coin.Split(',');
                     
                        for (int i = 0; i < speeds.Length; i++)
                        {
                            personnel.RoleBuff.Add(int.Parse(speeds[i]));
                        }
                        for (int i = 0; i < upLevelMoneys.Length; i++)
                        {
                            personnel.UpLevelMoney.Add(int.Parse(upLevelMoneys[i]));
                        }
                        for (int i = 0; i < upLevelRedPacks.Length; i++)
                        {
                            personnel.UpLevelRedPack.Add(int.Parse(upLevelRedPacks[i]));
                        }
                        DWCManagerInfo.dWCPersonnels.Add(personnel);
                        break;
                    case 0:
                        SystemManager.GamingRoomSystem.SetSpecialPersonList(role.Value);
                        break;
                    case 2:
                        SystemManager.GamingRoomSystem.SetCustomerList(role.Value);
                        break;
                }

            }


        }

        private void initSaveData()
        {
            //---------------------存储管理---------------------
            DWCManagerStorage dWCManagerStorage = SystemManager.ArchiveSystem.DWCManagerStorage;
            Dictionary<string, List<DWCGameItem>> items = SystemManager.DWCManagerSystem.DWCManagerInfo.dwcGameItems;
            List<DWCPersonnelItem> roles = SystemManager.DWCManagerSystem.DWCManagerInfo.dWCPersonnels;
            Dictionary<string, List<DWCDecorationItem>> itemType = SystemManager.DWCManagerSystem.DWCManagerInfo.dWCDecorations;
            // Each list is seeded only when it is empty, so existing save data is never
            // overwritten and config types added later are not appended.
            if (dWCManagerStorage.DWCDecorationItemDataList.Count <= 0)
            {
                foreach (var item in itemType.Keys)
                {            
                    // Only decoration types named in the comma list of NewDataConfig entry 1 get a
                    // save entry, starting with item 0 in use and unlock index 0.
                    string[] keys = NewDataConfig.Get(1).DataName.Split(',');
                    DWCDecorationItemData dWCDecorationItemData = new DWCDecorationItemData();
                    for (int i = 0;i < keys.Length;i++)
                    {
                        if (keys[i] == item)
                        {
                            dWCDecorationItemData.type = item;
                            dWCDecorationItemData.useIndex = 0;
                            dWCDecorationItemData.Unlockindex = 0;
                            dWCManagerStorage.DWCDecorationItemDataList.Add(dWCDecorationItemData);
                        }
                    }
                }
            }
            // Every game gets an entry at level 1, numbered 0, 1, 2 and so on in key order; only
            // the game named by NewDataConfig entry 2 starts unlocked.
            if (dWCManagerStorage.DwcGameSaveDataList.Count <= 0)
            {
                int gameIndex = 0;
                foreach (var item in items.Keys)
                {
                    NewDataData data = NewDataConfig.Get(2);
                    DwcGameItemSaveData gameItemSaveData = new DwcGameItemSaveData();
                    gameItemSaveData.GameName = item;
                    gameItemSaveData.GameLevel = 1;
                    gameItemSaveData.IsUnlock = false;
                    gameItemSaveData.GameIndex = gameIndex;
                    if (data.DataName == item) 
                    { 
                        gameItemSaveData.IsUnlock = true;
                    }
                    dWCManagerStorage.DwcGameSaveDataList.Add(gameItemSaveData);
                    gameIndex++;
                }
            }
            // Roles follow the same rule: each starts at level 1, and only the one named by
            // NewDataConfig entry 3 starts unlocked.
            if (dWCManagerStorage.DwcRoleSaveDataList.Count <= 0)
            {
                NewDataData data = NewDataConfig.Get(3);
                for (int i = 0;i< roles.Count;i++)
                {
                    DWCRoleSaveData dwcRoleSaveData = new DWCRoleSaveData();
                    dwcRoleSaveData.RoleName = roles[i].Chinese_name;
                    dwcRoleSaveData.RoleLevel = 1;
                    dwcRoleSaveData.IsUnlock = false;
                    if (roles[i].Chinese_name == data.DataName)
                    {
                        dwcRoleSaveData.IsUnlock = true;
                    }
                    dWCManagerStorage.DwcRoleSaveDataList.Add(dwcRoleSaveData);
                }
            }
            // The archive is written on every Enter, whether or not anything was seeded.
            SystemManager.ArchiveSystem.SaveDWCDecorationStorageArchive();
        }

        //更新吧台充值上限
        public void AddRechargeAmountUp()
        {          
            // Uses the first "吧台" save entry, whose useIndex picks the config item whose tip_add
            // becomes the cap. If no such entry exists, the cap keeps its old value and no UI
            // event is sent.
            var decorationItemDataList = this.DWCManagerStorage.DWCDecorationItemDataList;
            for (int i = 0; i < decorationItemDataList.Count; i++)
            {
                var it = decorationItemDataList[i];
                if (it.type == "吧台")
                {
                    rechargeAmountUp = this.DWCManagerInfo.dWCDecorations["吧台"][it.useIndex].tip_add;
                    GameEntry.EventModule.Dispatch("UpdateRechargeAmountUI");
                    break;
                }
            }
        }

        // 增加充值金额
        public void AddRechargeAmount()
        {
            // Adds one round, then clamps: pool 40, round 30 and cap 50 give 70, which is clamped
            // to 50.
            this.DWCManagerStorage.CurRechargeAmount += GetOneRechargeAmount();
            if (DWCManagerStorage.CurRechargeAmount > rechargeAmountUp)
            {
                DWCManagerStorage.CurRechargeAmount = rechargeAmountUp;
            }
            GameEntry.EventModule.Dispatch("UpdateRechargeAmountUI");
            archiveSystem.SaveDWCDecorationStorageArchive();
        }

        // 返回每轮充值金额
        public int GetOneRechargeAmount()
        {
            // Sums the tip_add of the item in use for each saved decoration type except "吧台",
            // clamping the running total to the cap after each addition. With cap 10 and items
            // worth 4 and 8, the total goes 4, then 12, which is clamped to 10.
            int coin = 0;
            var decorationItemDataList = this.DWCManagerStorage.DWCDecorationItemDataList;
            for (int i = 0; i < decorationItemDataList.Count; i++)
            {
                var it = decorationItemDataList[i];
                if (it.type == "吧台") continue;
                int useIndex = it.useIndex;
                // A saved type missing from the config tables is logged and adds nothing.
                if (DWCManagerInfo.dWCDecorations.ContainsKey(it.type))
                {
                    coin += DWCManagerInfo.dWCDecorations[it.type][useIndex].tip_add;
                    if (coin > rechargeAmountUp)
                    {
                        coin = rechargeAmountUp;
                    }
                }
                else 
                {
                    GameLog.LogError("吧台充值 当前有问题的类型=" + it.type);
                }

            }

            return coin;
        }

        // 移除充值金额
        public void RemoveRechargeAmount(int coin)
        {
            // The pool never goes below 0; removing 30 from 20 leaves 0.
            this.DWCManagerStorage.CurRechargeAmount -= coin;
            if (DWCManagerStorage.CurRechargeAmount < 0)
            {
                DWCManagerStorage.CurRechargeAmount = 0;
            }
            GameEntry.EventModule.Dispatch("UpdateRechargeAmountUI");
            archiveSystem.SaveDWCDecorationStorageArchive();
        }



        public void GamingDamage(int gamingIndex,bool isDamage)
        {
            // Maps the zero-based slot to a type name, so slot 0 looks up "1号街机". If no save entry
            // has that type, the call changes nothing and saves nothing.
            string name = (gamingIndex + 1)+"号街机";
            var item = this.DWCManagerStorage.DWCDecorationItemDataList.FirstOrDefault(d => d.type == name);
            if (item == null)
            {
                return;
            }
            item.IsDamage = isDamage;
            archiveSystem.SaveDWCDecorationStorageArchive();
        }

    }
}
