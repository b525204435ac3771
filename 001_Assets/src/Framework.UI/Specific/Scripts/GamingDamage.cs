/*
 * Counts down customer departures until a console breaks, then shows its damage overlay and lets a
 * click open repair. RoleLeave decrements DamageRoleCount and asks GamingRoomSystem whether the
 * seat is truly damaged; repair and InitState re-roll the count and hide or restore the overlay.
 */
using Framework;
using System;
using UnityEngine;

public class GamingDamage : Framework.MonoBase
{
    public int DamageRoleCount;

    public int GamingIndex { get; set; }

    public Transform DamageTran { get; private set; }

    private GamingRoomSystem gamingRoomSystem;

    protected override void Awake()
    {
        base.Awake();

        gamingRoomSystem = SystemManager.GamingRoomSystem;

        DamageTran = transform.GetChild(0);
        
        InitDamageRoleCount(0);
    }


    /// <summary>
    /// Unity calls this when a press and release land on this collider; clicks are ignored unless
    /// the overlay is showing.
    /// </summary>
    private void OnMouseUpAsButton()
    {
        if (Tools.IsPointerOverGameObject())
            return;

        if (!DamageTran.gameObject.activeSelf)
        {
            return;
        }

        GameEntry.UIModule.ShowPanel<RepairPanel>((panel) =>
        {
            panel.SetRepairAction(() => 
            {
                Repair();
                gamingRoomSystem.SeatRepair(GamingIndex);
                SystemManager.CustomerSystem.StartPlayGame();
                SystemManager.DWCManagerSystem.GamingDamage(GamingIndex, false);
            });
        });

    }

    public void InitDamageRoleCount(int damageRoleCount = 0)
    {
        if (damageRoleCount != 0)
        {
            DamageRoleCount = damageRoleCount;
            return;
        }

        (int, int) count = SystemString.GetSystem("Producktrashtick");

        // The int overload of Random.Range excludes its max, so the +1 makes it inclusive, e.g.
        // (3, 5) yields 3, 4 or 5.
        DamageRoleCount = UnityEngine.Random.Range(count.Item1, count.Item2 + 1);
    }

    public void RoleLeave()
    {
        DamageRoleCount--;

        if (DamageRoleCount > 0)
        {
            return;
        }

        // The count is not reset here; only Repair and InitState draw a new one.
        gamingRoomSystem.SeatDamage(GamingIndex);

        if (gamingRoomSystem.FindSeatRealDamage(GamingIndex))
        {
            Singleton<GamingRoom>.Instance.Counter.ShowWaiterBubble(4);
            DamageTran.gameObject.SetActive(true);
            SystemManager.DWCManagerSystem.GamingDamage(GamingIndex, true);
        }
        else
        {
            DamageTran.gameObject.SetActive(false);
        }
    }

    private void Repair()
    {
        InitDamageRoleCount(0);
        DamageTran.gameObject.SetActive(false);
    }

    public void InitState()
    {
        Repair();
        DamageTran.gameObject.SetActive(gamingRoomSystem.FindSeatDamage(GamingIndex));
    }
}
