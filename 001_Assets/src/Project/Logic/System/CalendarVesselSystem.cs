/*
 * Tracks daily sign-in. CalendarVesselSystem reads the archived CalendarVesselInfo in Enter.
 * ShowCalendarPanel compares today's day value with the last recorded one, and on a new day it
 * updates and saves both fields.
 */
using UnityEngine;

/// <summary>
/// 签到系统容器
/// </summary>
[System.Serializable]
public class CalendarVesselInfo
{
    /// <summary>
    /// 最后登录时间
    /// </summary>
    public int LastLoginTime;
    /// <summary>
    /// 累计签到次数
    /// </summary>
    public int GrandTotalCount;
    public CalendarVesselInfo()
    {
        LastLoginTime = 0;
        GrandTotalCount = 0;
    }
}

/// <summary>
/// 签到系统
/// </summary>
public class CalendarVesselSystem : BaseSystem
{

    public CalendarVesselInfo calendarInfo;
    public override void Enter()
    {
        base.Enter();

        calendarInfo = SystemManager.ArchiveSystem.CalendarVesselInfo;
    }


    /// <summary>
    /// 是否显示签到界面
    /// </summary>
    public bool ShowCalendarPanel()
    {

        int time = TimeTool.GetNowDayTimeInt();

        // The first call on a new day returns true and stores the day, so later calls that day
        // return false; for example a count of 4 becomes 5.
        if (calendarInfo.LastLoginTime != time)
        {
            calendarInfo.LastLoginTime = time;

            calendarInfo.GrandTotalCount++;

            SaveCalendarData();

            return true;
        }

        return false;
    }

    /// <summary>
    /// 保存签到界面存档
    /// </summary>
    private void SaveCalendarData()
    {
        SystemManager.ArchiveSystem.SaveCalendarVesselInfoAechive();
    }

}
