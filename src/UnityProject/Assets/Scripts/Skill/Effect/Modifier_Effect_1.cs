/*
 * Raises a target's attack by an amount that GetFinalValue derives from the sum of the target's
 * role and equipment attack. A direct skill adds the amount into the skill part, and a buff adds
 * it into the buff part, each followed by commit. RemoveBuff subtracts a recomputed amount from
 * the buff part again.
 */
using UnityEngine;

/// <summary>
/// 修改器特效-攻击
/// </summary>
public class Modifier_Effect_1:BaseEffect
{
    public override void ExecuteSkill(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }

        AttributeComponent targetAttribute;
        targetAttribute = target.GetComponent<AttributeComponent>();
        // Skill and buff bonuses are not part of the base. Only roleValue plus equipValue, for
        // example 80 + 20 = 100, is passed to GetFinalValue.
        float _addValue = GetFinalValue(targetAttribute.attack.roleValue + targetAttribute.attack.equipValue, effect, skill.level);
        targetAttribute.attack.skillValue += _addValue;
        targetAttribute.attack.commit();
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
        float _addValue = GetFinalValue(targetAttribute.attack.roleValue + targetAttribute.attack.equipValue, effect, skill.level);
        targetAttribute.attack.buffValue += _addValue;
        targetAttribute.attack.commit();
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
        // The amount is recomputed rather than stored. It cancels the earlier ExecuteBuff exactly
        // only when role attack, equipment attack and skill level are unchanged since then.
        float _addValue = GetFinalValue(targetAttribute.attack.roleValue + targetAttribute.attack.equipValue, effect, skill.level);
        targetAttribute.attack.buffValue -= _addValue;
        targetAttribute.attack.commit();
    }
}
