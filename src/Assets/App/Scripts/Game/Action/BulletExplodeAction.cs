/*
 * Detonates a bullet and detaches it from the entity that fired it, all in one frame. It plays the
 * explode effect at the bullet's position and heading, then removes the bullet from the source's
 * BulletComponent. For warning projectiles it also removes it from the source's WarnComponent,
 * then marks itself complete.
 */
using UnityEngine.SceneManagement;
using UnityEngine;


public class BulletExplodeAction : BaseAction
{


    public const string BULLET_EXPLODE_FX = "Battle/Prefabs/Fx/fx_explode";

    BulletEntity target;
    public BulletExplodeAction(BulletEntity entity)
    {
        target = entity;
    }

    public override void frameUpdate(float delta)
    {
        MoveComponent moveComponent = target.GetComponent<MoveComponent>();
        target.Explode(BULLET_EXPLODE_FX, moveComponent.forward, moveComponent.pos);
        target.commit();

        BulletComponent bulletComponent = target.source.GetComponent<BulletComponent>();
        bulletComponent.removeBullet(target);
        bulletComponent.commit();

        if ((target.config.ProjectileType & ProjectileType.warn) > 0)
        {
            WarnComponent warnComponent = target.source.GetComponent<WarnComponent>();
            warnComponent.removeCastNoProperty(target);
            warnComponent.commit();
        }

        isComplete = true;
    }
}
