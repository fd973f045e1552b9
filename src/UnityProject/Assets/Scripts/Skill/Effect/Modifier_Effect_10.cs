/*
 * Raises a target's critical value by an amount that GetFinalValue derives from the target's role
 * plus equipment critical. Direct skill use adds into skillValue, which RemoveBuff never touches.
 * A buff adds into buffValue, and RemoveBuff takes a recomputed amount back out. Every change ends
 * with commit.
 */
using UnityEngine;

/// <summary>
/// 修改器特效-暴击
/// </summary>
public class Modifier_Effect_10:BaseEffect
{
    public override void ExecuteSkill(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }

        AttributeComponent targetAttribute;
        targetAttribute = target.GetComponent<AttributeComponent>();
        // The skill path writes into skillValue, so this increase has no counterpart in RemoveBuff
        // below.
        float _addValue = GetFinalValue(targetAttribute.critical.roleValue + targetAttribute.critical.equipValue, effect, skill.level);
        targetAttribute.critical.skillValue += _addValue;
        targetAttribute.critical.commit();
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

        AttributeComponent targetAttribute;
        targetAttribute = target.GetComponent<AttributeComponent>();
        float _addValue = GetFinalValue(targetAttribute.critical.roleValue + targetAttribute.critical.equipValue, effect, skill.level);
        targetAttribute.critical.buffValue += _addValue;
        targetAttribute.critical.commit();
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
        AttributeComponent targetAttribute;
        targetAttribute = target.GetComponent<AttributeComponent>();
        // The amount is recomputed from the current role and equipment critical. The removal
        // therefore matches the addition only if those values and the skill level have not changed
        // while the buff was active.
        float _addValue = GetFinalValue(targetAttribute.critical.roleValue + targetAttribute.critical.equipValue, effect, skill.level);
        targetAttribute.critical.buffValue -= _addValue;
        targetAttribute.critical.commit();
    }
}
