/*
 * Sums frame time and dispatches "TimeUpdateOne" whenever the total exceeds one second, then
 * resets to zero, dropping the excess; GamingRoomSystem counts its mystery-man seconds on it.
 */
using UnityEngine;
using Framework;

public class TimeSystem : SystemBase
{

    private float curTime;

    //每 1s 执行一次的派发事件
    private float interval = 1f; 

    public override bool IsUpdate => true;

    public override void OnUpdate()
    {
        base.OnUpdate();

        if (curTime > interval)
        {
            TimeUpdateOne();

            curTime = 0;
        }
        else
        {
            curTime += Time.deltaTime;
        }
    }


    private void TimeUpdateOne()
    {
        GameEntry.EventModule.Dispatch("TimeUpdateOne");
    }
}
