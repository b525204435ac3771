/*
 * Drives a special person from arrival to an idle patrol: it walks to the counter's queue point,
 * then to its own spot, where it enables its collider and marker. Roles other than 4 then loop
 * through a list of the counter's points for that role plus their own spot, pausing three seconds
 * at that spot each round; role 4 only idles. A LeaveTheRoom event, heard between Enter and Exit,
 * halts movement and tweens and switches to the leave state, which reuses the same list and index.
 */
using DG.Tweening;
using Framework;
using Spine.Unity;
using UnityEngine;

public class SpecialPersonPatrolState: SpecialPersonStateBase
{
    public SpecialPersonPatrolState(SpecialPerson specialPerson) : base(specialPerson)
    {
    }

    public override string StateName => "SpecialPersonPatrol";

    public override void Enter(object param)
    {
        base.Enter(param);

        GameEntry.EventModule.AddListener("LeaveTheRoom", LeaveTheRoom);

        SpecialPerson.Anim.AnimationName = "zoulu";

        SpecialPerson.Col2d.enabled = false;

        SpecialPerson.ExcalmatoryGo.SetActive(false);

        Vector3 queuePoint = Singleton<GamingRoom>.Instance.Counter.CustomerQueuePoint.position;
        SpecialPerson.Agent.SetDestination(queuePoint, isReached => 
        {
            if (isReached)
            {
                // The list is built before walking home so that Patrol and the leave state can
                // read it; role 4 never builds one.
                if (SpecialPerson.RoleData.Id != 4)
                {
                    SetPatrolPos(SpecialPerson.RoleData.Id);
                }


                Vector2 curPos =  SpecialPerson.SpecialPersonPos;
                if (SpecialPerson.RoleData.Id == 4)
                {
                    curPos = SpecialPerson.MysteryManPos;
                }

                SpecialPerson.Agent.SetDestination(curPos, isEnd =>
                {
                    if (!isEnd)
                    {
                        return;
                    }

                    // Reset before the loop starts; Patrol calls GetPatrolIndex before every move
                    // to pick its entry.
                    SpecialPerson.PatrolIndex = -1;

                    SpecialPerson.Col2d.enabled = true;

                    SpecialPerson.ExcalmatoryGo.SetActive(true);

                    if (SpecialPerson.RoleData.Id == 3)
                    {
                        // Role 3 also clears the customer flag and announces itself with a
                        // GossipEnterRoom event and a type 5 bubble.
                        SystemManager.CustomerSystem.IsCustomerCustomer = false;
                        GameEntry.EventModule.Dispatch("GossipEnterRoom");
                        SystemManager.BubbleSystem.GetSpecialPersonBubble(SpecialPerson.ExcalmatoryGo.transform, 5);
                    }

                    if (SpecialPerson.RoleData.Id != 4)
                    {
                        Patrol();
                    }
                    else
                    {
                        SpecialPerson.Anim.AnimationName = "daiji";
                    }
                });
            }
        });
    }   

    public override void Exit()
    {
        base.Exit();
        GameEntry.EventModule.RemoveListener("LeaveTheRoom", LeaveTheRoom);
    }

    private void LeaveTheRoom()
    {
        if (SpecialPerson.RoleData.Id == 4)
        {
            return;
        }
        // The index is stepped back by one before the switch; the leave state's Patrol calls
        // GetPatrolIndex again before its first move.
        SpecialPerson.PatrolIndex--;
        SpecialPerson.Agent.Stop();
        // Killing the tweens without completing them stops the three-second pause from reaching
        // OnComplete and restarting Patrol after the state has changed.
        SpecialPerson.transform.DOKill();
        CutState("SpecialPersonLeave");
    }

    /// <summary>
    /// Copies this role's counter points into a new array one slot longer and puts the person's own
    /// spot in the last slot; three points give four entries, with index 3 as home. Positions are
    /// stored as Vector2, so z is dropped.
    /// </summary>
    private void SetPatrolPos(int roleId)
    {
        Transform[] posTranArray = Singleton<GamingRoom>.Instance.Counter.SpecialPersonPatrolPosDic[roleId];
        int len = posTranArray.Length;
        SpecialPerson.SpecialPersonPatrolPosList = new Vector2[len + 1];
        for (int i = 0; i < len; i++)
        {
            SpecialPerson.SpecialPersonPatrolPosList[i] = posTranArray[i].position;
        }
        SpecialPerson.SpecialPersonPatrolPosList[len] = SpecialPerson.SpecialPersonPos;
    }

    private void Patrol()
    {
        SpecialPerson.Anim.AnimationName = "zoulu";
        SpecialPerson.GetPatrolIndex();
        int len = SpecialPerson.SpecialPersonPatrolPosList.Length;
        SpecialPerson.Agent.SetDestination(SpecialPerson.SpecialPersonPatrolPosList[SpecialPerson.PatrolIndex], isEnd =>
        {

            // Arrival ignores isEnd. At the last index, the person's own spot, it idles three
            // seconds using a scale tween as a timer; at any other index it moves on at once.
            if (SpecialPerson.PatrolIndex == (len - 1))
            {
                SpecialPerson.Anim.AnimationName = "daiji";
                SpecialPerson.transform.DOScale(Vector3.one, 3).OnComplete(() =>
                {
                    Patrol();
                });
            }
            else
            {
                Patrol();
            }
        });
    }

    private void IdleLoseMoney()
    {
        // After one second it loads a money point for role 1 or a red-packet point for other
        // roles, at the person's position. It skips role 3 and any person that already has a
        // point; the leave state clears and pools it.
        SpecialPerson.transform.DOScale(Vector3.one, 1).OnComplete(() => {

            if (SpecialPerson.RoleData.Id == 3 || SpecialPerson.MakePointGo != null)
            {
                return;
            }

            string pointResName = SpecialPerson.RoleData.Id == 1 ? "MakeMoneyPoint" : "MakeRedpackPoint";
            GameEntry.ResourceModule.GetABAsset<GameObject>(ResourcesEnum.Prefab,pointResName  ,(o) => {
                SpecialPerson.MakePointGo = GameEntry.PoolModule.GetPool(o);
               
                SpecialPerson.MakeMoney = SpecialPerson.MakePointGo.GetComponent<MakeMoney>();
                SpecialPerson.MakeMoney.SetRoleData(SpecialPerson.RoleData);

                SpecialPerson.MakePointGo.transform.position = SpecialPerson.transform.position;
            });
        });
    }
}
