/*
 * Pins a cast entity to another entity's position while its timer runs. Each frame it decrements
 * target.time and copies the source MoveComponent's pos. The cast is killed, and the action
 * completes, once time reaches zero or on interrupt.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class CastFollowMoveAction : InterruptDurationUpdateAction
{
    MoveComponent sourceMovecomponent;
    CastEntity target;
    MoveComponent moveComponent;
    AttributeComponent attributeComponent;

    


    public CastFollowMoveAction( CastEntity entity)
    {
        this.target = entity;
        this.moveComponent = target.GetComponent<MoveComponent>();
        this.attributeComponent = target.GetComponent<AttributeComponent>();
    }

    public override void frameUpdate(float delta)
    {
        if (target.time > 0)
        {
            target.time -= delta;
            this.moveComponent.pos =this.sourceMovecomponent.pos ;
            this.moveComponent.commit();
            if (target.time <= 0)
            {
                removeCast();
                isComplete = true;
            }
            
        }
    }

    protected override void complete()
    {
        base.complete();
    }

    /// <summary>
    /// Must be called before the first frameUpdate, because frameUpdate reads the source position
    /// without checking it.
    /// </summary>
    public void setSourceMovecomponent(MoveComponent sourceMovecomponent)
    {
        this.sourceMovecomponent = sourceMovecomponent;
    }

    void removeCast()
    {
        target.die();
    }

    public override void Interrupt()
    {
        base.Interrupt();
        removeCast();
    }



}
