/*
 * Runs a special person's departure. On entry it disables the collider, hides the marker and
 * returns any money point to the pool, then runs a payout by role. Roles 1 and 2 walk patrol
 * stops, pay a share of a computed total at each one and drain the countdown image. Only after the
 * last stop do they walk to the exit point and then the end point, where GamingRoomSystem
 * reinitialises the object. Roles 3 and 4 skip the payout, and OnUpdate keeps the countdown UI
 * over the marker each frame.
 */
using DG.Tweening;
using Framework;
using Spine.Unity;
using System;
using UnityEngine;
using UnityEngine.UI;

public class SpecialPersonLeaveState: SpecialPersonStateBase
{
    public SpecialPersonLeaveState(SpecialPerson specialPerson) : base(specialPerson)
    {
    }

    public override string StateName => "SpecialPersonLeave";

    protected override bool IsUpdate => true;

    private int richmancount;

    private int red;

    /// <summary>
    /// Count is the number of stops left and drops after each payout; allCount keeps the starting
    /// value so Count / allCount can drive the countdown fill.
    /// </summary>
    private int Count;

    private int allCount;

    public override void Enter(object param)
    {
        base.Enter(param);

        SpecialPerson.Col2d.enabled = false;

        SpecialPerson.ExcalmatoryGo.SetActive(false);

        if (SpecialPerson.MakePointGo != null)
        {
            // Clears the point's role data and hands the object to the pool, undoing what the
            // patrol state set up when it created the point.
            SpecialPerson.MakeMoney.SetRoleData(null);
            GameEntry.PoolModule.InitPool(SpecialPerson.MakePointGo);
        }

        // The exit walk starts only once the payout finishes; role 3 is excluded from zoulu
        // because StartThrowMoney sets its animation after this callback runs.
        StartThrowMoney(() => 
        {
            if (SpecialPerson.RoleData.Id != 3)
            {
                SpecialPerson.Anim.AnimationName = "zoulu";
            }


            SpecialPerson.Agent.SetDestination(Singleton<GamingRoom>.Instance.Counter.CustomerExitPoint.position, (isExit) =>
            {
                if (isExit)
                {
                    // The second leg starts only if the exit point was reached; the flag passed to
                    // InitSpecialPerson is true only for role 4.
                    SpecialPerson.Agent.SetDestination(Singleton<GamingRoom>.Instance.Counter.CustomerEndPoint.position, (isEnd) => 
                    {
                        SystemManager.GamingRoomSystem.InitSpecialPerson(SpecialPerson.gameObject, SpecialPerson.RoleData.Id == 4);
                    });
                }
            });
        });

    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        Vector2 screenPoint = Camera.main.WorldToScreenPoint(SpecialPerson.ExcalmatoryGo.transform.position);
        SpecialPerson.CustomerItem.transform.position = screenPoint;

    }

    private void StartThrowMoney(Action callback)
    {
        if (SpecialPerson.RoleData.Id == 3)
        {
            // The callback runs first and beida is set afterwards, so this role walks out with
            // beida rather than zoulu.
            callback?.Invoke();
            SpecialPerson.Anim.AnimationName = "beida";
            return;
        }

        if (SpecialPerson.RoleData.Id == 4)
        {
            callback?.Invoke();
            return;
        }

        SpecialPerson.CustomerItem.Tran_CDBg.gameObject.SetActive(true);
        
        switch (SpecialPerson.RoleData.Id)
        {
            case 1://大富翁
                Richmancount(callback);
                break;
            case 2://大土豪
                NetRed(callback);
                break;
        }
            

    }

    /// <summary>
    /// The total is the single recharge amount times the Richmancount setting, split over
    /// Richmanwalk stops with integer division; 60 × 5 = 300 over 4 stops pays 75 each, while 7
    /// stops pays 42 each, 294 in all.
    /// </summary>
    private void Richmancount(Action callback)
    {
        richmancount = SystemManager.DWCManagerSystem.GetOneRechargeAmount();
        richmancount *= SystemString.GetSystem("Richmancount").Item1;
        Count = SystemString.GetSystem("Richmanwalk").Item1;
        allCount = Count;
        richmancount = richmancount / Count;
        Patrol(() => 
        {
            SystemManager.BubbleSystem.GetSpecialPersonBubble(SpecialPerson.ExcalmatoryGo.transform, 3);
        }, () =>
        {
            Vector3 screenPoint = Camera.main.WorldToScreenPoint(SpecialPerson.transform.position);
            SystemManager.UITipsSystem.MoneyAnim(richmancount, screenPoint);
        }, () =>
        {
            callback?.Invoke();
        });
    }

    private void NetRed(Action callback)
    {
        red = SystemManager.BaseSystem.GetRed();

        int redDivisor = SystemString.GetSystem("Livemancount").Item1;
        int redLowest = SystemString.GetSystem("Livemanlowcount").Item1;

        // The floor is applied before the per-stop split, so each stop can pay less than
        // Livemanlowcount; 1000 / 10 = 100, a floor of 50 keeps 100, and 4 stops pay 25 each.
        red = red / redDivisor;
        if (red < redLowest)
        {
            red = redLowest;
        }

        Count = SystemString.GetSystem("Livemanwalk").Item1;
        allCount = Count;
        red = red / Count;
        Patrol(() =>
        {
            SystemManager.BubbleSystem.GetSpecialPersonBubble(SpecialPerson.ExcalmatoryGo.transform, 4);
        }, () =>
        {
            Vector3 screenPoint = Camera.main.WorldToScreenPoint(SpecialPerson.transform.position);
            SystemManager.UITipsSystem.RedAnim(red, screenPoint);
        }, () =>
        {
            callback?.Invoke();
        });

    }

    private void Patrol(Action beforeExecution, Action callback, Action endCallBack)
    {
        SpecialPerson.GetPatrolIndex();

        SpecialPerson.Anim.AnimationName = "zoulu";

        SpecialPerson.Agent.SetDestination(SpecialPerson.SpecialPersonPatrolPosList[SpecialPerson.PatrolIndex], (isEnd) =>
        {
            // Runs on arrival whether or not the target was reached: it plays the paying animation
            // and shows the bubble, then waits one second through a scale tween to Vector3.one
            // before paying.
            SpecialPerson.Anim.AnimationName = (SpecialPerson.RoleData.Id == 1) ? "saqian" : "paizao";
            beforeExecution?.Invoke();
            SpecialPerson.transform.DOScale(Vector3.one, 1).OnComplete(() => 
            {
                callback?.Invoke();
                // The count drops after the payout, so the last stop pays too; with allCount 4 the
                // fill goes 0.75, 0.5, 0.25, and the fourth stop hides the countdown and ends the
                // walk.
                Count--;

                if (Count == 0)
                {
                    SpecialPerson.CustomerItem.Tran_CDBg.gameObject.SetActive(false);
                    endCallBack?.Invoke();
                }
                else
                {
                    SpecialPerson.CustomerItem.Img_CD.fillAmount = Count * 1f / allCount; ;
                    Patrol(beforeExecution, callback, endCallBack);
                }

            });
        });
    }
}
