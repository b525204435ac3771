/*
 * Keeps one in-memory copy of each saved game record and reads or writes it through
 * GameEntry.DataModule's PlayerPrefs calls. Each record has a private cache field, a getter and a
 * save method that share one string key. The getter loads the record from storage on first use. If
 * nothing usable comes back, it creates a fresh default object. Callers change the object the
 * getter returns and then call the matching save method, which writes that same cached instance
 * back. Without that save call, changes are lost between sessions.
 */
namespace Framework
{
    //存档数据
    public class ArchiveSystem : SystemBase
    {
        //DWC默认存储信息
        DWCManagerStorage dwcManagerStorage;
        public DWCManagerStorage DWCManagerStorage 
        {
            get 
            {
                // Storage is read only while the cache is empty, so later edits to the returned
                // object are kept in memory and never overwritten by a reload.
                if (dwcManagerStorage == null)
                {
                    // The as cast gives null when the key is absent or holds an object of another
                    // type, and the check below then falls back to a default instance.
                    dwcManagerStorage = GameEntry.DataModule.PlayerPrefsLoad("DWCManagerStorage") as DWCManagerStorage;
                    if (dwcManagerStorage == null)
                    {
                        dwcManagerStorage = new DWCManagerStorage();   
                    }
                 }             
                return dwcManagerStorage;            
            }
        }
        /// <summary>
        /// 保存DWC默认存储档
        /// </summary>
        public void SaveDWCDecorationStorageArchive()
        {
            // The save goes through the property, so saving before any read first loads or creates
            // the record and then writes it back unchanged.
            GameEntry.DataModule.PlayerPrefsSave("DWCManagerStorage", this.DWCManagerStorage);
        }

        SoundInfo soundInfo;
        //声音信息
        public SoundInfo SoundInfo
        {
            get 
            {
                if (soundInfo == null)
                {
                    soundInfo = GameEntry.DataModule.PlayerPrefsLoad("SoundInfo") as SoundInfo;
                    if (soundInfo == null)
                    {
                        soundInfo = new SoundInfo();
                    }
                }
                return soundInfo;
            }
        }
        public void SaveSoundArchive()
        {
            GameEntry.DataModule.PlayerPrefsSave("SoundInfo", SoundInfo);
        }


        CustomerInfo customerInfo;
        public CustomerInfo CustomerInfo
        {
            get 
            {
                if (customerInfo == null) 
                {
                    customerInfo = GameEntry.DataModule.PlayerPrefsLoad("CustomerInfo") as CustomerInfo;
                    if(customerInfo==null)
                    {
                        customerInfo = new CustomerInfo();                   
                    }
                }
                return customerInfo;
            }
        }
        public void SaveCustomerInfoArchive()
        {
            GameEntry.DataModule.PlayerPrefsSave("CustomerInfo", CustomerInfo);
        }


        DailyClockInfo dailyClockInfo;
        public DailyClockInfo GetDailyClockInfo
        {
            get 
            {
                if (dailyClockInfo == null)
                {
                    // This key starts with a lower-case letter, unlike BaseInfo or SoundInfo; the
                    // load and save calls must use exactly the same string, or the saved record
                    // will never be found.
                    dailyClockInfo = GameEntry.DataModule.PlayerPrefsLoad("dailyClockInfo") as DailyClockInfo;
                    if (dailyClockInfo == null) 
                    {
                        dailyClockInfo = new DailyClockInfo();                  
                    }
                   
                }
                return dailyClockInfo;
            }
        }

        public void SaveDailyClockInfoArchive()
        {
            // Saves under the same lower-case key that the getter reads from.
            GameEntry.DataModule.PlayerPrefsSave("dailyClockInfo", GetDailyClockInfo);
        }


        BaseInfo baseInfo;
        public BaseInfo BaseInfo 
        {         
          get 
            {
                if (baseInfo == null)
                {
                    baseInfo = GameEntry.DataModule.PlayerPrefsLoad("BaseInfo") as BaseInfo;
                    if (baseInfo == null)
                    {
                        baseInfo = new BaseInfo();      
                    }
                }
                return baseInfo;
            }                
        }
        public void SaveBaseInfoArchive()
        {
            GameEntry.DataModule.PlayerPrefsSave("BaseInfo", BaseInfo);
        }
        GuideTaskListInfo guideTaskListInfo;
        public GuideTaskListInfo GetGuideTaskListInfo
        {
            get
            {
                // Unlike the other getters, this one also reloads when the cached list has no
                // entries, so an empty in-memory list is replaced by the stored copy on every
                // access until an item is added.
                if (guideTaskListInfo == null || guideTaskListInfo.InfoList.Count ==0)
                {
                    guideTaskListInfo = GameEntry.DataModule.PlayerPrefsLoad("guideTaskListInfo") as GuideTaskListInfo;
                    // Only the null case creates a new object, so an empty list loaded from
                    // storage is returned as it is and is read again on the next access.
                    if (guideTaskListInfo == null)
                        guideTaskListInfo = new GuideTaskListInfo();
                }
                return guideTaskListInfo;
            }
        }

        public void SaveGuideTaskListInfoArchive()
        {
            GameEntry.DataModule.PlayerPrefsSave("guideTaskListInfo", GetGuideTaskListInfo);
        }


        TaskInfo taskInfo;
        public TaskInfo GetTaskInfo
        {
            get 
            {
                if (taskInfo == null)
                {
                    taskInfo = GameEntry.DataModule.PlayerPrefsLoad("taskInfo") as TaskInfo;
                    if (taskInfo == null)
                    {
                        taskInfo = new TaskInfo();
                    }
                }
                return taskInfo;
            }
        }
        public void SaveTaskInfoAechive()
        {
            GameEntry.DataModule.PlayerPrefsSave("taskInfo", GetTaskInfo);
        }

        /// <summary>
        /// The field, the key and the save method all use the name levelRedPackInfoList, while the
        /// getter is named GetLevelRedPackInfo.
        /// </summary>
        LevelRedPackInfoList levelRedPackInfoList;
        public LevelRedPackInfoList GetLevelRedPackInfo 
        {
            get 
            {
                if (levelRedPackInfoList == null)
                {
                    levelRedPackInfoList = GameEntry.DataModule.PlayerPrefsLoad("levelRedPackInfoList") as LevelRedPackInfoList;
                    if (levelRedPackInfoList == null) 
                    {
                        levelRedPackInfoList = new LevelRedPackInfoList();
                    }
                }
                return levelRedPackInfoList;
            }
        }

        public void SaveLevelRedPackAechive()
        {
            GameEntry.DataModule.PlayerPrefsSave("levelRedPackInfoList", GetLevelRedPackInfo);
        }

        PiggyBankInfo piggyBankInfo;
        public PiggyBankInfo PiggyBankInfo
        {
            get
            {
                if (piggyBankInfo == null)
                {
                    piggyBankInfo  = GameEntry.DataModule.PlayerPrefsLoad("PiggyBankInfo") as PiggyBankInfo;
                    if (piggyBankInfo == null)
                    {
                        piggyBankInfo = new PiggyBankInfo();
                    }
                }
                return piggyBankInfo;
            }
        }

        public void SavePiggyBankAechive()
        {
            GameEntry.DataModule.PlayerPrefsSave("PiggyBankInfo", PiggyBankInfo);
        }

       CalendarVesselInfo calendarVesselInfo;

        public CalendarVesselInfo CalendarVesselInfo
        {
            get
            {
                if (calendarVesselInfo == null)
                {
                    // Same pattern as the other records, using the lower-case key
                    // calendarVesselInfo for both load and save.
                    calendarVesselInfo = GameEntry.DataModule.PlayerPrefsLoad("calendarVesselInfo") as CalendarVesselInfo;
                    if(calendarVesselInfo == null)
                    {
                        calendarVesselInfo = new CalendarVesselInfo();
                    }
                }
                return calendarVesselInfo;
            }
        }

        public void SaveCalendarVesselInfoAechive()
        {
            GameEntry.DataModule.PlayerPrefsSave("calendarVesselInfo", CalendarVesselInfo);
        }

    }
}
