/*
 * Sends the customer out in two legs, first to the exit point and then to the end point, and
 * returns its GameObject to the pool on the second arrival. When entered with IndexData after
 * playing, it also pays the console seat the game's sell price and money, notifies any damage
 * tracker on that console, and updates the task, daily and level red-pack counters. When entered
 * with an empty string after being driven off, it only walks out.
 */
using System.Collections.Generic;
using UnityEngine;
using Framework;

public class CustomerLeaveState : CustomerStateBase
{
    private Transform exitPoint;

    private Transform endPoint;

    /// <summary>
    /// -1 means the customer is heading to the exit point; 0 means it is heading to the end point.
    /// </summary>
    private int schedule = -1;

    public CustomerLeaveState(Customer customer) : base(customer)
    {}

    public override string StateName => "CustomerLeave";

    public override void Enter(object param)
    {
        base.Enter(param);
        schedule = -1;
        exitPoint = Singleton<GamingRoom>.Instance.Counter.CustomerExitPoint;
        endPoint = Singleton<GamingRoom>.Instance.Counter.CustomerEndPoint;
        Customer.Agent.OnDestinationReached += OnDestinationReached;

        Customer.Agent.SetDestination(exitPoint.position);

        // Callers pass "" to mean no game was played. param must not be null, because ToString is
        // called on it.
        if (string.IsNullOrEmpty(param.ToString()))
        {
            return;
        }

        IndexData indexData = (IndexData)param;
        Singleton<GamingRoom>.Instance.GameConsoleArray.gameConsoleArray[indexData.seatIndex].AddCoin(indexData.seatDir, Customer.GameInfo.DWCGameItem.sell_price, Customer.GameInfo.DWCGameItem.sell_money);
        Dictionary<int, GamingDamage> gamingDamageDic = Singleton<GamingRoom>.Instance.GameConsoleArray.gamingDamageDic;
        // Only consoles that have an entry in gamingDamageDic are notified.
        if (gamingDamageDic.ContainsKey(indexData.seatIndex))
        {
            gamingDamageDic[indexData.seatIndex].RoleLeave();
        }
        Customer.IsGame = false;


        SystemManager.CustomerSystem.StartPlayGame();

        SystemManager.BubbleSystem.GetCustomerBubble(Customer.BubblePos, 2);

        // Adds 1 to achievement counter 1 and 1 to daily counter 2.
        SystemManager.TaskSystem.UpdateArchivementData(1, 1);
        SystemManager.TaskSystem.UpdateDailyData(2, 1);
        //等级红包
        SystemManager.LevelRedPackSystem.AddGuestData();
    }
    public override void Exit()
    {
        base.Exit();
        Customer.Agent.OnDestinationReached -= OnDestinationReached;
    }
    private void OnDestinationReached ()
    {
        if (schedule == -1)
        {
            // Moves on to the second leg, so the next arrival reaches the pooling branch.
            schedule++;
            Customer.Agent.SetDestination(endPoint.position);
            return;
        }
        if (schedule == 0)
        {
            // Pooling happens only after schedule has moved to 0, which means after the end point
            // is reached.
            MainEntry.PoolModule.InitPool(Customer.gameObject);
        }
    }
}
