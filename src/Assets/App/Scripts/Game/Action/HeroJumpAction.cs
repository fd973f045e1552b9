/*
 * Vertical hop that moves the entity up at a decelerating speed and restores its starting height
 * when finished or interrupted.
 */
using UnityEngine;
using UnityEngine.AI;

/// <summary>
///英雄跳跃，往上跳后下落action
/// </summary>
public class HeroJumpAction : InterruptDurationUpdateAction
{
    BaseEntity target;
    MoveComponent moveComponent;
    float speed;
    float startY;
    float speedChange;

    public HeroJumpAction(BaseEntity entity, float startSpeed)
    {
        target = entity;
        speed = startSpeed;
        moveComponent = entity.GetComponent<MoveComponent>();
        startY = moveComponent.pos.y;

    }

    public override void execute()
    {
        if (speedChange == 0)
        {
            // Deceleration is chosen so speed hits zero at half the duration and then turns
            // negative for the fall; e.g. startSpeed 4 and duration 1 give a change of 8 per
            // second, reaching zero after 0.5 seconds.
            speedChange = speed / (duration / 2);
        }
        float mSpeed = speedChange * Time.deltaTime;
        speed -= mSpeed;
        Vector3 pos = moveComponent.pos + Vector3.up * speed * Time.deltaTime;
        moveComponent.pos = pos;
        moveComponent.commit();
    }
    protected override void complete()
    {
        resetHero();
    }
    public override void Interrupt()
    {
        base.Interrupt();
        resetHero();
    }
    public void resetHero()
    {
        Vector3 pos = moveComponent.pos;
        pos.y = startY;
        moveComponent.pos = pos;
        moveComponent.commit();
    }
}
