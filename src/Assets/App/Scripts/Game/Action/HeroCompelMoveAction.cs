/*
 * Forced horizontal push along a fixed direction. The constructor flattens and normalizes the
 * direction and raises the role's spasticity counter, and each execute steps the position along
 * the NavMesh. Complete or Interrupt lowers the counter again, keeping the increment and decrement
 * paired.
 */
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// 英雄强制移动action
/// </summary>
public class HeroCompelMoveAction : InterruptDurationUpdateAction
{
    BaseEntity target;
    MoveComponent moveComponent;
    float speed;
    Vector3 direction;

    /// <summary>
    /// 移动距离
    /// </summary>
    float distance;
    public HeroCompelMoveAction(BaseEntity entity, Vector3 direction, float distance)
    {
        canInterrupt = false;
        target = entity;
        this.distance = distance;
        this.direction = direction;
        this.direction.y = 0;
        this.direction = this.direction.normalized;
        target.GetComponent<RoleStatusComponent>().spasticity++;
        moveComponent = entity.GetComponent<MoveComponent>();
    }

    public override void execute()
    {
        if (speed == 0)
        {
            // Speed is derived on the first execute, once duration is known; e.g. distance 3 over
            // duration 0.5 gives 6 units per second.
            speed = distance / duration;
        }
        NavMeshHit navmeshHit;
        // A step is taken only if a NavMesh point lies within 0.1 of the target; otherwise the
        // entity stays put this frame.
        if (NavMesh.SamplePosition(moveComponent.pos + direction * Time.deltaTime * speed, out navmeshHit, 0.1f, NavMesh.AllAreas))
        {
            moveComponent.pos = navmeshHit.position;
            moveComponent.commit();
        }
        else
        {
            if (canInterrupt)
            {
                (target as BattleEntity).CleanAction();
            }
        }
    }
    protected override void complete()
    {
        this.resetRole();
    }
    public override void Interrupt()
    {
        base.Interrupt();
        resetRole();
    }

    public void resetRole()
    {
        target.GetComponent<RoleStatusComponent>().spasticity--;
    }
}
