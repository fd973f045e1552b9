/*
 * Stuns a target by raising the stun counter in its RoleStatusComponent, committing it and
 * clearing the target's current actions. RemoveBuff lowers the counter again. Overlapping stuns
 * stack as a count, so the counter returns to zero only after every applied stun has been removed.
 */
using UnityEngine;

/// <summary>
/// 修改器特效-眩晕
/// </summary>
public class Modifier_Effect_102:BaseEffect
{
    public override void ExecuteSkill(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }

        RoleStatusComponent targetStatus;
        targetStatus = target.GetComponent<RoleStatusComponent>();
        targetStatus.stun++;
        targetStatus.commit();
        // Clearing actions after the commit stops whatever the target was doing when the stun
        // lands.
        target.CleanAction();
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

        RoleStatusComponent targetStatus;
        targetStatus = target.GetComponent<RoleStatusComponent>();
        targetStatus.stun++;
        targetStatus.commit();

        target.CleanAction();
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
        // This check keeps the counter from dropping below zero if removal runs more often than
        // application.
        if (targetStatus.stun > 0) {
            targetStatus.stun--;
            targetStatus.commit();
        }
    }
}
