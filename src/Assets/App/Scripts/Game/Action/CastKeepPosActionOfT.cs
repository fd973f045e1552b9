/*
 * Generic variant for warning entities that counts down target.time. On expiry or interrupt it
 * removes the entity from its source's TComponent and commits, instead of killing it. The type
 * parameters pick the exact WarnEntity and WarnComponent subclasses.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class CastKeepPosAction<TEntity, TComponent> : InterruptAction
    where TEntity : WarnEntity
    where TComponent : WarnComponent
{
    TEntity target;

    public CastKeepPosAction(TEntity entity)
    {
        this.target = entity;
    }

    public override void frameUpdate(float delta)
    {
        if (target.time > 0)
        {
            target.time -= delta;
            if (target.time <= 0)
            {
                removeCast();
            }
        }
    }

    void removeCast()
    {
        TComponent warnComponent = target.source.GetComponent<TComponent>();
        warnComponent.removeCast(target);
        warnComponent.commit();
    }

    public override void Interrupt()
    {
        base.Interrupt();
        removeCast();
    }
}
