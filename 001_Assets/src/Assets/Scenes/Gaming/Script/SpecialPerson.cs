/*
 * Drives a special NPC that walks the gaming room on a PolyNav agent. Awake connects the agent to
 * the room's nav map, caches two counter positions and the Spine scale, requests a CustomerItem if
 * none is set, and registers patrol and leave states on an FSM. StartMove places the NPC and
 * starts the patrol state. The MysteryManReceive event switches role 4 to the leave state. Each
 * update flips the skeleton's x scale to match the horizontal direction of travel.
 */
using System;

using Framework;

using Spine.Unity;

using UnityEngine;

public class SpecialPerson : MonoBase
{
    private FSM fsm;

    protected override bool IsUpdate => true;
    
    private Vector2 roleScale = Vector2.one;

    private int faceDirection = 1;

    public RoleData RoleData { get; set; }

    public PolyNavAgent Agent { get; private set; }
    
    public SkeletonAnimation Anim { get; private set; }
    
    public Vector2 SpecialPersonPos { get; private set; }
    
    public Vector2 MysteryManPos { get; private set; }
    
    public Vector2[] SpecialPersonPatrolPosList { get; set; }
    
    public int PatrolIndex { get; set; }

    public BoxCollider2D Col2d { get; private set; }
    
    public GameObject ExcalmatoryGo { get; private set; }
    
    public CustomerItem CustomerItem { get; set; }
    
    public GameObject MakePointGo { get; set; }
    
    public MakeMoney MakeMoney { get; set; }

    protected override void Awake()
    {
        base.Awake();
        Agent = GetComponent<PolyNavAgent>();
        // Requires GamingRoom.Show to have finished, since PolyNav2D and Counter are read here.
        Agent.map = GamingRoom.Instance.PolyNav2D;

        Anim = GetComponentInChildren<SkeletonAnimation>();
        Col2d = GetComponent<BoxCollider2D>();
        ExcalmatoryGo = transform.Find("Excalmatory").gameObject;
        
        SpecialPersonPos =  GamingRoom.Instance.Counter.SpecialPersonPos.position;
        MysteryManPos =  GamingRoom.Instance.Counter.MysteryMan.position;

        roleScale = Anim.transform.localScale;
        // faceDirection records the sign the prefab starts with, so later flips keep the scale's
        // magnitude.
        faceDirection = roleScale.x < 0 ? -1 : 1;

        if (CustomerItem == null)
        {
            // The item arrives asynchronously, so CustomerItem can still be null right after
            // Awake.
            GameEntry.UIModule.GetPanel<VesselPanel>(false).AddCustomerItem((item) =>
            {
                CustomerItem = item;
            });
        }

        fsm = new FSM();
        fsm.RegistState(new SpecialPersonPatrolState(this));
        fsm.RegistState(new SpecialPersonLeaveState(this));
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        GameEntry.EventModule.AddListener<bool>(CmdEnum.MysteryManReceive.ToString(),
            OnMysteryManReceiveEvent);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        GameEntry.EventModule.RemoveListener<bool>(CmdEnum.MysteryManReceive.ToString(),
            OnMysteryManReceiveEvent);
    }

    private void OnMysteryManReceiveEvent(bool isReward)
    {
        // Only role 4 leaves, whatever the value of isReward.
        if (RoleData.Id == 4)
        {
            fsm.CutState("SpecialPersonLeave");
        }
    }

    public void StartMove(Vector3 startPos)
    {
        if (RoleData.Id != 4)
        {
            GamingRoom.Instance.Counter.ShowWaiterBubble(RoleData.Id);
        }
        
        transform.position = startPos;
        fsm.PlayState("SpecialPersonPatrol");
    }

    public void GetPatrolIndex()
    {
        int listLength = SpecialPersonPatrolPosList.Length;
        // Role 3 picks a random index in [0, length); if it matches the current index, it advances
        // by one instead, wrapping to 0. For example, with length 3 and PatrolIndex 2, a roll of 2
        // becomes 3, which wraps to 0. Other roles simply cycle through the list.
        if (RoleData.Id == 3)
        {
            int value = UnityEngine.Random.Range(0, listLength);
            if (value != PatrolIndex)
            {
                PatrolIndex = value;
                return;
            }

            PatrolIndex++;
            if (PatrolIndex >= listLength)
            {
                PatrolIndex = 0;
            }
        }
        else
        {
            PatrolIndex++;
            if (PatrolIndex >= listLength)
            {
                PatrolIndex = 0;  
            }
        }
    }
    
    private void OnMouseUpAsButton()
    {
        if (Tools.IsPointerOverGameObject()) return;
        
        if (RoleData.Id == 4)
        {
            GameEntry.UIModule.ShowPanel<SpecialTaskPanel>();
        }
        else
        {
            GameEntry.UIModule.ShowPanel<SpecialNpcPanel>(panel =>
            {
                panel.SetRoleData(RoleData);
            });  
        }
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        //角色走动时修改朝向
        if (Agent.hasPath && Agent.movingDirection.x != 0)
        {
            // Moving right gives -1. With a base x scale of 0.8, heading right sets it to -0.8 and
            // heading left sets it back to 0.8. The scale is rewritten only when the direction
            // changes.
            int value = Agent.movingDirection.x > 0 ? -1 : 1;
            if (value != faceDirection)
            {
                faceDirection = value;
                roleScale.x = Mathf.Abs(roleScale.x) * faceDirection;
                Anim.transform.localScale = roleScale;
            }
        }
    }
}
