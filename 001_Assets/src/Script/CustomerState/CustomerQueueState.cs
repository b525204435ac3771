/*
 * Adds the customer to the queue, walks it to a slot behind the queue point and, on arrival, looks
 * for a free counter slot, a seat and a seat side. It reserves them and switches to CustomerBuy
 * with their indices only when all three are found; if any lookup returns -1, the handler returns
 * without reserving anything. A "GossipEnterRoom" event releases any reservation already made,
 * stops the customer and, after an expression, sends it to CustomerLeave with an empty parameter.
 */
using UnityEngine;
using Framework;

public class CustomerQueueState : CustomerStateBase
{
    private bool isGossipEnterRoom;

    private IndexData data;

    public CustomerQueueState(Customer customer) : base(customer)
    {}

    public override string StateName => "CustomerQueue";

    public override void Enter(object param)
    {
        base.Enter(param);
        isGossipEnterRoom = false;
        Customer.Agent.OnDestinationReached += OnDestinationReached;

        MainEntry.EventModule.AddListener("GossipEnterRoom", OnGossipEnterRoomEvent);

        Customer.CustomerSystem.AddCustomer(Customer);
        // Count is read after AddCustomer has run.
        int count = Customer.CustomerSystem.CustomerQueueList.Count;
        Vector3 birthPos = Singleton<GamingRoom>.Instance.Counter.CustomerBirthPoint.position;
        Vector3 queuePos = Singleton<GamingRoom>.Instance.Counter.CustomerQueuePoint.position;
        Vector3 direction = (queuePos - birthPos).normalized;
        if (count > 0)
        {
            // Example: with count 3, the target sits 0.4 × 3 = 1.2 units back from the queue point
            // along the birth-to-queue line.
            queuePos -= direction * 0.4f * count;
        }
        // Shifts the slot across the queue line by up to 0.2 so customers do not stack exactly,
        // but only when the line runs along the x or y axis.
        float random = Random.Range(-0.2f, 0.2f);
        if (direction.x == 0)
        {
            queuePos.x += random;
        }
        else if(direction.y == 0)
        {
            queuePos.y += random;
        }

        Customer.Agent.SetDestination(queuePos);
        Customer.IsGame = false;
    }
    public override void Exit()
    {
        base.Exit();
        Customer.Agent.OnDestinationReached -= OnDestinationReached;

        MainEntry.EventModule.RemoveListener("GossipEnterRoom", OnGossipEnterRoomEvent);
        // Cleared so the next Enter starts with no reservation.
        data = null;
    }
    public void OnDestinationReached ()
    {
        if (isGossipEnterRoom)
        {
            return;
        }
        // Each lookup returns -1 when nothing is free. Checking stops at the first failure, so
        // nothing is reserved unless all three succeed.
        int buyIndex = Customer.GamingRoomSystem.FindBuy();
        if (buyIndex == -1)
        {
            return;
        }
        int seatIndex = Customer.GamingRoomSystem.FindSeat();
        if (seatIndex == -1)
        {
            return;
        }
        int seatDir = Customer.GamingRoomSystem.FindSeatDir(seatIndex);
        if (seatDir == -1)
        {
            return;
        }

        data = new IndexData {
            buyIndex = buyIndex,
            seatIndex = seatIndex,
            seatDir = seatDir,
        };
        // Both reservations are made here, before the state change hands data on.
        Customer.GamingRoomSystem.BuyCurrencyStart(buyIndex);
        Customer.GamingRoomSystem.SitDown(seatIndex, seatDir);

        CutState("CustomerBuy", data);
    }
    private void OnGossipEnterRoomEvent()
    {
        isGossipEnterRoom = true;

        // data is set only after a successful reservation, so null means there is nothing to
        // release.
        if (data != null)
        {
            Customer.GamingRoomSystem.BuyCurrencyOk(data.buyIndex);
            Customer.GamingRoomSystem.GameOk(data.seatIndex, data.seatDir);
        }
        Customer.Agent.Stop();
        SystemManager.UITipsSystem.ShowExpression(Customer.ExpressionPos, () => {
            CutState("CustomerLeave", "");
        });
    }
}
