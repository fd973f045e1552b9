/*
 * Holds a cast entity in place and only counts down its time, killing it when the timer first
 * reaches zero or when the action is interrupted.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class CastKeepPosAction : InterruptAction
{
    CastEntity target;
    public CastKeepPosAction(CastEntity entity)
    {
        this.target = entity;
    }

    public override void frameUpdate(float delta)
    {
        if (target.time > 0)
        {
            target.time -= delta;
            if(target.time<=0){
                removeCast();
            }
        }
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
