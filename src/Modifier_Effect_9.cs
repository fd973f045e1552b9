/// <summary>
/// Raises the target's dodge attribute by an amount that GetFinalValue derives from dodge's role
/// value plus its equipment value and the skill level. A skill adds to skillValue and a buff adds
/// to buffValue. Removing the buff subtracts a recomputed amount from buffValue, and commit runs
/// after each write.
/// </summary>
public class Modifier_Effect_9 : BaseEffect
{
    public override void ExecuteSkill(BaseEntity source,BaseEntity target,SkillInfo skill, EffectConfig effect)
    {
        if(!ValidTarget(source,target,effect))
        {
            return;
        }
        var attr = target.GetComponent<AttributeComponent>();
        // Only the role and equipment values form the base, so existing bonuses do not scale this
        // one.
        var value = GetFinalValue(attr.dodge.roleValue + attr.dodge.equipValue,effect,skill.level);
        attr.dodge.skillValue += value;
        attr.dodge.commit();
    }

    public override void ExecuteBuff(BaseEntity source, BaseEntity target,  SkillInfo skill, EffectConfig effect)
    {
        if(!ValidTarget(source,target,effect))
        {
            return;
        }
        var attr = target.GetComponent<AttributeComponent>();
        var value = GetFinalValue(attr.dodge.roleValue + attr.dodge.equipValue,effect,skill.level);
        attr.dodge.buffValue += value;
        attr.dodge.commit();
    }

    public override void RemoveBuff(BaseEntity source, BaseEntity target,SkillInfo skill,  EffectConfig effect)
    {
        var attr = target.GetComponent<AttributeComponent>();
        // The amount cancels the earlier buff only if the base values and the level are unchanged.
        var value = GetFinalValue(attr.dodge.roleValue + attr.dodge.equipValue,effect,skill.level);
        attr.dodge.buffValue -= value;
        attr.dodge.commit();
    }
}
