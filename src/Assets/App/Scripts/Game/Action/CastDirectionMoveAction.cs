/*
 * Drives a cast entity for its remaining lifetime. Each frame it moves LINE-type casts along their
 * forward vector and counts target.time down, and it kills the entity when time runs out or the
 * action is interrupted. Casts of other move types stay where they are.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class CastDirectionMoveAction : InterruptAction
{
    CastEntity target;
    MoveComponent moveComponent;
    AttributeComponent attributeComponent;

    public CastDirectionMoveAction(CastEntity entity)
    {
        this.target = entity;
        this.moveComponent = target.GetComponent<MoveComponent>();
        this.attributeComponent = target.GetComponent<AttributeComponent>();
    }

    public override void frameUpdate(float delta)
    {
        if (target.time > 0)
        {
            Move();
            target.time -= delta;
            if (target.time <= 0)
            {
                isComplete = true;

                removeCast();
            }
        }
    }
    void removeCast()
    {
        target.die();
    }

    void Move()
    {
        if (target.config.Type == MoveType.LINE)
        {
            // Each step uses Time.deltaTime, not the frame's delta argument, and the length of
            // forward sets the speed in units per second.
            moveComponent.pos = moveComponent.pos + moveComponent.forward * Time.deltaTime;
            moveComponent.commit();
        }
        else
        {
            return;
        }
    }
    public override void Interrupt()
    {
        base.Interrupt();
        removeCast();
    }



}
