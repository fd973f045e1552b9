/*
 * Grants immunity to interruption by raising the immuneInterrupt counter in the target's
 * RoleStatusComponent, on both direct skill use and buff application. RemoveBuff lowers the
 * counter again. Each change is committed, and overlapping grants stack as a count.
 */
using UnityEngine;

/// <summary>
/// 修改器特效-免控
/// </summary>
public class Modifier_Effect_103:BaseEffect
{
    public override void ExecuteSkill(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }
        //目前BOSS buff免打断了
        if(target as BattleEntity !=null)
        {
            RoleStatusComponent targetStatus = target.GetComponent<RoleStatusComponent>();
            targetStatus.immuneInterrupt++;
            targetStatus.commit();
        }
    }

    /// <summary>
    /// 执行buff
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
        if (target as BattleEntity != null)
        {
            RoleStatusComponent targetStatus = target.GetComponent<RoleStatusComponent>();
            targetStatus.immuneInterrupt++;
            targetStatus.commit();
        }
    }

    /// <summary>
    /// 删除buff
    /// </summary>
    /// <param name="source"></param>
    /// <param name="target"></param>
    /// <param name="skill"></param>
    /// <param name="effect"></param>
    public override void RemoveBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        RoleStatusComponent targetStatus;
        targetStatus = target.GetComponent<RoleStatusComponent>();
        // The decrement has no type check or lower bound, so it must pair with an earlier
        // increment on the same battle entity.
        targetStatus.immuneInterrupt--;
        targetStatus.commit();
    }
}
