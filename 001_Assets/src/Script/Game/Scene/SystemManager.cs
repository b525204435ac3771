/*
 * Gives static, lazily cached access to the game's systems. On first read, each property asks
 * GameEntry.SystemModule.GetSystem for its type and stores the result in a private static field;
 * later reads return that field. A null result is not kept as a cached value, so the lookup
 * repeats on the next read until a system comes back. Nothing in this class ever clears the
 * fields, so once a reference is stored it is returned from then on, even if the module later
 * holds a different instance.
 */
using Framework;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SystemManager
{
    /// <summary>
    /// Backing cache for PersinInfoSystem; it stays null until a read gets a system back from
    /// GetSystem.
    /// </summary>
    private static PersinInfoSystem persinInfoSystem;
    public static PersinInfoSystem PersinInfoSystem
    {
        get
        {
            if (persinInfoSystem == null)
            {
                // The result is stored even when it is null. That leaves the check above true, so
                // the next read queries the module again instead of returning a cached null.
                persinInfoSystem = GameEntry.SystemModule.GetSystem<PersinInfoSystem>();
            }

            return persinInfoSystem;
        }
    }


    private static UITipsSystem uiTipsSystem;
    /// <summary>
    /// Each system type has exactly one field and one property here, so all callers of an accessor
    /// share the same cached instance.
    /// </summary>
    public static UITipsSystem UITipsSystem
    {
        get
        {
            if (uiTipsSystem == null)
            {
                uiTipsSystem = GameEntry.SystemModule.GetSystem<UITipsSystem>();
            }

            return uiTipsSystem;
        }
    }


    private static DWCManagerSystem dwcManagerSystem;
    public static DWCManagerSystem DWCManagerSystem
    {
        get
        {
            if (dwcManagerSystem == null)
            {
                dwcManagerSystem = GameEntry.SystemModule.GetSystem<DWCManagerSystem>();
            }

            return dwcManagerSystem;
        }
    }

    private static BaseSystem baseSystem;
    public static BaseSystem BaseSystem
    {
        get
        {
            if (baseSystem == null)
            {
                // Only the first successful read pays for the module lookup; every later read is a
                // plain field access.
                baseSystem = GameEntry.SystemModule.GetSystem<BaseSystem>();
            }

            return baseSystem;
        }
    }

    private static ArchiveSystem archiveSystem;
    public static ArchiveSystem ArchiveSystem
    {
        get
        {
            if (archiveSystem == null)
            {
                archiveSystem = GameEntry.SystemModule.GetSystem<ArchiveSystem>();
            }

            return archiveSystem;
        }
    }

    private static GamingRoomSystem gamingRoomSystem;
    public static GamingRoomSystem GamingRoomSystem
    {
        get
        {
            if (gamingRoomSystem == null)
            {
                gamingRoomSystem = GameEntry.SystemModule.GetSystem<GamingRoomSystem>();
            }

            return gamingRoomSystem;
        }
    }

    private static CustomerSystem customerSystem;
    public static CustomerSystem CustomerSystem
    {
        get
        {
            if (customerSystem == null)
            {
                customerSystem = GameEntry.SystemModule.GetSystem<CustomerSystem>();
            }

            return customerSystem;
        }
    }

    private static TaskSystem taskSystem;
    public static TaskSystem TaskSystem
    {
        get
        {
            if (taskSystem == null)
            {
                taskSystem = GameEntry.SystemModule.GetSystem<TaskSystem>();
            }

            return taskSystem;
        }
    }

    private static BubbleSystem bubbleSystem;
    /// <summary>
    /// Returns the system whose Enter builds the talk index. Enter must already have run on that
    /// instance before its bubble methods are called, or the index is still null.
    /// </summary>
    public static BubbleSystem BubbleSystem
    {
        get
        {
            if (bubbleSystem == null)
            {
                bubbleSystem = GameEntry.SystemModule.GetSystem<BubbleSystem>();
            }

            return bubbleSystem;
        }
    }

    private static LevelRedPackSystem levelRedPackSystem;
    public static LevelRedPackSystem LevelRedPackSystem
    {
        get
        {
            if (levelRedPackSystem == null)
            {
                levelRedPackSystem = GameEntry.SystemModule.GetSystem<LevelRedPackSystem>();
            }

            return levelRedPackSystem;
        }
    }

    private static PiggyBankSystem piggyBankSystem;
    public static PiggyBankSystem PiggyBankSystem
    {
        get
        {
            if (piggyBankSystem == null)
            {
                piggyBankSystem = GameEntry.SystemModule.GetSystem<PiggyBankSystem>();
            }

            return piggyBankSystem;
        }
    }

    private static GuideTaskSystem guideTaskSystem;
    public static GuideTaskSystem GuideTaskSystem
    {
        get
        {
            if (guideTaskSystem == null)
            {
                guideTaskSystem = GameEntry.SystemModule.GetSystem<GuideTaskSystem>();
            }

            return guideTaskSystem;
        }
    }

    private static CalendarVesselSystem calendarVesselSystem;
    public static CalendarVesselSystem CalendarVesselSystem
    {
        get
        {
            if (calendarVesselSystem == null)
            {
                calendarVesselSystem = GameEntry.SystemModule.GetSystem<CalendarVesselSystem>();
            }

            return calendarVesselSystem;
        }
    }

    private static DailyClockSystem dailyClockSystem;
    public static DailyClockSystem DailyClockSystem
    {
        get
        {
            if (dailyClockSystem == null)
            {
                dailyClockSystem = GameEntry.SystemModule.GetSystem<DailyClockSystem>();
            }

            return dailyClockSystem;
        }
    }

    private static SoundSystem soundSystem;
    public static SoundSystem SoundSystem
    {
        get
        {
            if (soundSystem == null)
            {
                soundSystem = GameEntry.SystemModule.GetSystem<SoundSystem>();
            }

            return soundSystem;
        }
    }


    private static WithdrawRedSystem withdrawRedSystem;
    /// <summary>
    /// Each accessor repeats the same field-plus-null-check pattern with no shared generic helper,
    /// so a new system type needs its own field and property written this way.
    /// </summary>
    public static WithdrawRedSystem WithdrawRedSystem
    {
        get
        {
            if (withdrawRedSystem == null)
            {
                withdrawRedSystem = GameEntry.SystemModule.GetSystem<WithdrawRedSystem>();
            }

            return withdrawRedSystem;
        }
    }
}
