/*
 * Marks an entity as hit for the action's duration. The first execute, guarded by isStart,
 * increments spasticity and isHited once, and complete decrements both, so the counters return to
 * their prior values.
 */
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// 英雄受击action
/// </summary>
public class HeroHitedAction : InterruptDurationUpdateAction
{
    BaseEntity target;
    RoleStatusComponent statusComponent;


    public HeroHitedAction(BaseEntity entity)
    {
        canInterrupt = false;
        target = entity;
        statusComponent = target.GetComponent<RoleStatusComponent>();
    }

    public override void execute()
    {
        if (!isStart)
        {
            isStart = true;
            statusComponent.spasticity++;
            statusComponent.isHited++;
        }
    }
    protected override void complete()
    {
        this.resetRole();
    }

    public void resetRole()
    {
        statusComponent.isHited--;
        statusComponent.spasticity--;
    }
}
