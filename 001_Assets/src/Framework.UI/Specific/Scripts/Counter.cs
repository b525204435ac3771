/*
 * Looks up the counter's scene anchors once in Awake and exposes them, then spawns waiter visuals
 * at those anchors. Awake fills the waiter and customer slot arrays from fixed child names, builds
 * the special-person patrol table, and subscribes to "UpdateRoleInfo", which OnDestroy
 * unsubscribes. Show and the event handler both read GamingRoomSystem.WaiterInfoDic and load each
 * entry's PictureName prefab for the matching WaiterList slot.
 */
using System.Collections.Generic;
using Framework;
using UnityEngine;

public class Counter : Framework.MonoBase
{
    public Transform[] WaiterList { get; private set; }

    public Transform[] CustomerList { get; private set; }

    public Transform CustomerBirthPoint { get; private set; }

    public Transform CustomerQueuePoint { get; private set; }

    public Transform CustomerExitPoint { get; private set; }

    public Transform CustomerEndPoint { get; private set; }

    public Transform SpecialPersonPos { get; private set; }

    public Transform RechargeAmountPos { get; private set; }

    public Dictionary<int, Transform[]> SpecialPersonPatrolPosDic { get; private set; }

    public Transform MysteryMan{get;private set;}

    private Transform roleBubblePos;

    private GamingRoomSystem gamingRoomSystem;

    protected override void Awake()
    {
        base.Awake();


        Transform waiterVessel = transform.Find("WaiterVessel");
        // waiterMaxCount is declared last, but field initializers run before Awake, so both arrays
        // already get 4 slots; Find returns null for any missing Waiter_n or Customer_n child.
        WaiterList = new Transform[waiterMaxCount];

        Transform customerVessel = transform.Find("CustomerVessel");
        CustomerList = new Transform[waiterMaxCount];

        for (int i = 0; i < waiterMaxCount; i++)
        {
            WaiterList[i] = waiterVessel.Find(string.Format("Waiter_{0}", i));
            CustomerList[i] = customerVessel.Find(string.Format("Customer_{0}", i));
        }

        roleBubblePos = waiterVessel.Find("RoleBubblePos");

        CustomerBirthPoint = customerVessel.Find("CustomerBirthPoint");
        CustomerQueuePoint = customerVessel.Find("CustomerQueuePoint");
        CustomerExitPoint = customerVessel.Find("CustomerExitPoint");
        CustomerEndPoint = customerVessel.Find("CustomerEndPoint");

        SpecialPersonPos = transform.Find("SpecialPersonPos");
        SetPatrolPos();

        RechargeAmountPos = transform.Find("RechargeAmountPos");

        gamingRoomSystem = SystemManager.GamingRoomSystem;

        // Paired with RemoveListener in OnDestroy using the same method group.
        GameEntry.EventModule.AddListener<int>("UpdateRoleInfo", OnUpdateRoleInfoEvent);
    }

    /// <summary>
    /// Maps roleId (child position plus one) to that child's own children as patrol points, e.g. a
    /// third child with two children gives key 3 holding both of them. The fourth child yields no
    /// entry; MysteryMan is then found by name under the same parent.
    /// </summary>
    private void SetPatrolPos()
    {

        SpecialPersonPatrolPosDic = new Dictionary<int, Transform[]>();

        int count = SpecialPersonPos.childCount;

        for (int i = 0; i < count; i++)
        {
            Transform role = SpecialPersonPos.GetChild(i);
            int patrolPosCount = role.childCount;

            int roleId = i + 1;

            if (roleId == 4)
            {
                continue;
            }

            if (!SpecialPersonPatrolPosDic.ContainsKey(roleId))
            {
                SpecialPersonPatrolPosDic.Add(roleId, new Transform[patrolPosCount]);
            }

            for (int p = 0; p < patrolPosCount; p++)
            {
                SpecialPersonPatrolPosDic[roleId][p] = role.GetChild(p);
            }
        }

        MysteryMan = SpecialPersonPos.Find("MysteryMan");
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        GameEntry.EventModule.RemoveListener<int>("UpdateRoleInfo", OnUpdateRoleInfoEvent);
    }

    /// <summary>
    /// The int payload is used as both a WaiterInfoDic key and a WaiterList index, so it must name
    /// an existing waiter in 0 to 3.
    /// </summary>
    private void OnUpdateRoleInfoEvent(int index)
    {
        Dictionary<int, WaiterInfo> dic = gamingRoomSystem.WaiterInfoDic;

        GameEntry.ResourceModule.GetABAsset<GameObject>(ResourcesEnum.Prefab, dic[index].PictureName  ,(o) => {
            GameEntry.PoolModule.GetPool(o, WaiterList[index]);
        });
    }

    public void Show()
    {
        Dictionary<int, WaiterInfo> dic = gamingRoomSystem.WaiterInfoDic;

        // A foreach variable is fresh per iteration, so each load callback keeps its own index.
        foreach (int index in dic.Keys)
        {
            GameEntry.ResourceModule.GetABAsset<GameObject>(ResourcesEnum.Prefab, dic[index].PictureName  ,(o) => {
                GameEntry.PoolModule.GetPool(o, WaiterList[index]);
            });
        }
    }

    public void ShowWaiterBubble(int site)
    {
        SystemManager.BubbleSystem.GetWaiterBubble(roleBubblePos, site);
    }

    private int waiterMaxCount = 4;
}
