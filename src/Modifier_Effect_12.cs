/// <summary>
/// Modifies the target's lifeSteal attribute by an amount that GetFinalValue computes from
/// lifeSteal's role value plus its equipment value and the skill level. A skill adds to skillValue,
/// a buff adds to buffValue, and removing the buff subtracts the recomputed amount from buffValue,
/// with commit after each change.
/// </summary>
public class Modifier_Effect_12 : BaseEffect
{
    public override void ExecuteSkill(BaseEntity source,BaseEntity target,SkillInfo skill, EffectConfig effect)
    {
        if(!ValidTarget(source,target,effect))
        {
            return;
        }
        var attr = target.GetComponent<AttributeComponent>();
        var value = GetFinalValue(attr.lifeSteal.roleValue + attr.lifeSteal.equipValue,effect,skill.level);
        attr.lifeSteal.skillValue += value;
        attr.lifeSteal.commit();
    }

    public override void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if(!ValidTarget(source,target,effect))
        {
            return;
        }
        var attr = target.GetComponent<AttributeComponent>();
        var value = GetFinalValue(attr.lifeSteal.roleValue + attr.lifeSteal.equipValue,effect,skill.level);
        // Only buffValue changes here, so the skill contribution and the buff contribution can be
        // added and taken away independently.
        attr.lifeSteal.buffValue += value;
        attr.lifeSteal.commit();
    }

    public override void RemoveBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        var attr = target.GetComponent<AttributeComponent>();
        // This must match the value ExecuteBuff added, which holds only if the base sum and the
        // level have not changed since then.
        var value = GetFinalValue(attr.lifeSteal.roleValue + attr.lifeSteal.equipValue,effect,skill.level);
        attr.lifeSteal.buffValue -= value;
        attr.lifeSteal.commit();
    }
}
