/*
 * A bullet cast entity whose interrupt simply calls die. Its OnDie, reached through CastEntity.die
 * at most once, takes the bullet out of the shared BulletComponent and, when the projectile type
 * has the warn bit, out of the WarnComponent. IsDisappearType tests the configured disappear
 * flags.
 */
using UnityEngine;

/// <summary>
/// 子弹: 击中角色/宝箱/障碍时按配置消失
/// </summary>
public class BulletEntity : CastEntity
{
    public const string EXPLODE = "explode";

    public BulletEntity(BaseEntity source, SkillInfo skill, EffectConfig effect) : base(source, skill, effect)
    {
    }

    public void Explode(string fx, Vector3 forward, Vector3 pos)
    {
        changeProperty(EXPLODE, fx, forward, pos);
    }

    public void interrupt()
    {
        die();
    }

    /// <summary>
    /// 配置的消失方式(位标记)是否包含 type
    /// </summary>
    public bool IsDisappearType(int type)
    {
        // Example: flags 5 (HitRole | HitBarrier) checked against HitChest (2) gives 5 & 2 = 0, so
        // false.
        return (config.BulletDisappearType & type) != 0;
    }

    protected override void OnDie()
    {
        BulletComponent bulletComponent = GetComponent<BulletComponent>();
        if (bulletComponent != null)
        {
            bulletComponent.removeBullet(this);
            bulletComponent.commit();
        }
        // Bit test on ProjectileType, so the warn bit counts even when other bits are set too.
        if ((config.ProjectileType & ProjectileType.warn) > 0)
        {
            WarnComponent warnComponent = GetComponent<WarnComponent>();
            if (warnComponent != null)
            {
                warnComponent.removeCastNoProperty(this);
                warnComponent.commit();
            }
        }
    }
}
