/*
 * Customer state entered with the counter and seat indices chosen while queueing. The customer
 * walks to its assigned counter slot and runs a timed purchase whose length depends on the game
 * and on the waiter's level buff, then passes the same IndexData on to CustomerGame. A
 * "GossipEnterRoom" event at any point frees the reserved counter and seat, stops the agent and,
 * after an expression plays, sends the customer to CustomerLeave. Exit has to undo both
 * subscriptions made in Enter, or a reused customer would receive callbacks twice.
 */
using UnityEngine;
using Framework;

public class CustomerBuyState : CustomerStateBase
{
    private IndexData indexData;

    /// <summary>
    /// Set by the gossip event. The arrival and purchase callbacks check it so that an interrupted
    /// customer does not go on to buy or play.
    /// </summary>
    private bool isGossipEnterRoom;

    public CustomerBuyState(Customer customer) : base(customer)
    {}

    public override string StateName => "CustomerBuy";

    public override void Enter(object param)
    {
        base.Enter(param);

        isGossipEnterRoom = false;

        Customer.Agent.OnDestinationReached += OnDestinationReached;

        MainEntry.EventModule.AddListener("GossipEnterRoom", OnGossipEnterRoomEvent);

        indexData = (IndexData)param;
        // The customer leaves the waiting queue before walking off, so the queue count used to
        // place new arrivals drops by one.
        Customer.CustomerSystem.RemoveCustomer(Customer);
        Transform pos = Singleton<GamingRoom>.Instance.Counter.CustomerList[indexData.buyIndex];
        Customer.Agent.SetDestination(pos.position);
    }
    public override void Exit()
    {
        base.Exit();
        Customer.Agent.OnDestinationReached -= OnDestinationReached;

        MainEntry.EventModule.RemoveListener("GossipEnterRoom", OnGossipEnterRoomEvent);
    }
    private void OnDestinationReached ()
    {
        if (isGossipEnterRoom)
        {
            return;
        }
        Customer.CustomerItem.Tran_CDBg.gameObject.SetActive(true);

        Customer.CustomerItem.transform.position = Camera.main.WorldToScreenPoint(Customer.ItemPos.position);
        Customer.GameInfo = Customer.GamingRoomSystem.GetRandomGameInfo();
        WaiterInfo waiterInfo = Customer.GamingRoomSystem.GetRoleInfo(indexData.buyIndex);
        // The buff list is indexed from level 1, so WaiterLv must be at least 1. Example: a buff
        // of 20 gives 1 - 0.2 = 0.8, and an eat_time of 10 then gives a wait of 8.
        float waitTime = 1 - (waiterInfo.DWCPersonnelItem.RoleBuff[waiterInfo.WaiterLv-1] * 0.01f);
        waitTime = Customer.GameInfo.DWCGameItem.eat_time * waitTime;
        // The callback reports success; only a true result moves the customer on.
        Customer.GamingRoomSystem.BuyCurrency(waitTime, Customer.CustomerItem.Img_CD, (bool isBuyOk) => {
            if (isBuyOk)
            {
                if (isGossipEnterRoom)
                {
                    return;
                }
                Customer.CustomerItem.Tran_CDBg.gameObject.SetActive(false);
                Customer.GamingRoomSystem.BuyCurrencyOk(indexData.buyIndex);
                CutState("CustomerGame", indexData);
            }
        });
    }
    private void OnGossipEnterRoomEvent()
    {
        Customer.CustomerItem.Tran_CDBg.gameObject.SetActive(false);
        isGossipEnterRoom = true;
        // Frees both the counter slot and the seat reserved in the queue state so other customers
        // can use them.
        if (indexData != null)
        {
            Customer.GamingRoomSystem.BuyCurrencyOk(indexData.buyIndex);
            Customer.GamingRoomSystem.GameOk(indexData.seatIndex, indexData.seatDir);
        }
        Customer.Agent.Stop();
        SystemManager.UITipsSystem.ShowExpression(Customer.ExpressionPos, () => {
            // An empty string tells CustomerLeave to skip the payout and counters and only walk
            // out.
            CutState("CustomerLeave", "");
        });
    }
}
