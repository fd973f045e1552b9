/*
 * Binds the buffs listed on an effect to a target through the base GetBuffByEffect, after
 * ValidTarget passes. This happens both on direct skill use and when a buff runs. When a bullet
 * triggers the buff, its owning entity is recorded as the source, so the buffs are attributed to
 * the shooter rather than the projectile.
 */
using UnityEngine;

/// <summary>
/// 修改器特效
/// </summary>
public class Modifier_Effect_1000:BaseEffect
{
    /// <summary>
    /// 自己释放技能
    /// </summary>
    public override void ExecuteSkill(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }
        //通过外界传入的bufferInfo来引用buff
        GetBuffByEffect(source, target, skill, effect);
    }

    /// <summary>
    /// buff作用的执行
    /// </summary>
    /// <param name="source"></param>
    /// <param name="target"></param>
    /// <param name="skill"></param>
    /// <param name="effect"></param>
    public override void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }
        if (source is BulletEntity)
        {
            BaseEntity realsource = ((BulletEntity)source).source;
            //通过外界传入的bufferInfo来引用buff
            GetBuffByEffect(realsource, target, skill, effect);
        }
        else
        {
            //通过外界传入的bufferInfo来引用buff
            GetBuffByEffect(source, target, skill, effect);
        }
    }
}
