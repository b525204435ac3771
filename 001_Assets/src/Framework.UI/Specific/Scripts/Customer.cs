/*
 * Drives one customer's movement and animation: Awake wires the nav agent to the room's PolyNav2D
 * map and registers four states on a private FSM, and StartMove, Buy and OnUpdate act through that
 * FSM and agent. OnUpdate picks the Spine clip every frame from IsGame and the agent's path, and
 * flips facing by moving direction.
 */
using Framework;
using Spine.Unity;
using UnityEngine;

public class Customer : Framework.MonoBase
{
    public GamingRoomSystem GamingRoomSystem;
    private Framework.FSM fsm;

    public CustomerSystem CustomerSystem { get; set; }
    
    protected override bool IsUpdate => true;
    
    public PolyNavAgent Agent { get; set; }
    
    public CustomerItem CustomerItem { get; set; }

    public SkeletonAnimation Anim { get; set; }

    public Transform ItemPos { get; set; }

    public Transform BubblePos { get; private set; }

    public GameInfo GameInfo { get; set; }

    public Transform ExpressionPos { get; private set; }

    public bool IsGame { get; set; }

    protected override void Awake()
    {
        base.Awake();
        CustomerSystem = SystemManager.CustomerSystem;
        Agent = GetComponent<PolyNavAgent>();
        Agent.map = Singleton<GamingRoom>.Instance.PolyNav2D;
        GamingRoomSystem = SystemManager.GamingRoomSystem;
        Anim = GetComponentInChildren<SkeletonAnimation>();
        ItemPos = transform.Find("ItemPos");
        BubblePos = transform.Find("BubblePos");
        ExpressionPos = transform.Find("ExpressionPos");
        // A CustomerItem is requested from VesselPanel only when none is set yet; it arrives
        // through the callback rather than as a return value.
        if (CustomerItem == null)
        {
            GameEntry.UIModule.GetPanel<VesselPanel>().AddCustomerItem((item) =>
            {
                CustomerItem = item;
            });
        }

        fsm = new Framework.FSM();
        fsm.RegistState(new CustomerQueueState(this));
        fsm.RegistState(new CustomerBuyState(this));
        fsm.RegistState(new CustomerGameState(this));
        fsm.RegistState(new CustomerLeaveState(this));
    }



    /// <summary>
    /// Places the customer at startPos, then enters the queue state with CutState when currently in
    /// the leave state and PlayState otherwise.
    /// </summary>
    public void StartMove(Vector3 startPos)
    {

        transform.position = startPos;

        if(fsm.CurStateName == "CustomerLeave")
        {
            fsm.CutState("CustomerQueue");
        }
        else
        {
            fsm.PlayState("CustomerQueue");
        }
    }

    /// <summary>
    /// Does nothing unless the FSM is in the queue state, where it signals that state's destination
    /// as reached.
    /// </summary>
    public void Buy()
    {
        if (fsm.CurStateName == "CustomerQueue")
        {
            (fsm.GetState("CustomerQueue") as CustomerQueueState).OnDestinationReached();
        }
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        // IsGame overrides the path-based choice; while walking, localScale becomes (±1, 1, 1) by
        // the sign of movingDirection.x, and a zero x keeps the last facing.
        if (IsGame)
        {
            Anim.AnimationName = "zuoxia";
        }
        else
        {
            if (!Agent.hasPath)
            {
                Anim.AnimationName = "daiji";
            }
            else
            {
                Anim.AnimationName = "zoulu";

                if(Agent.movingDirection.x != 0)
                {
                    Vector3 v = Vector3.one;
                    v.x = Agent.movingDirection.x > 0 ? 1 : -1;
                    transform.localScale = v;
                }
            }
        }
    }
}
